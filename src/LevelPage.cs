/*
 * Shows one page of the level map: twelve MapItem slots taken from the page's "Levels" child get a
 * run of level indices, and an "End" marker is shown when the page reaches past the last level.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelPage 
{
    //首页的关卡数目
    public const int Max_Level_One_Page = 12;
    //关卡父物体
    private GameObject _LevelParent;
    private List<MapItem> Levels = new List<MapItem>();
    private GameObject _Coming;

    private int _PageIndex;

    public LevelPage(GameObject parent)
    {
        //查找父物体,创建关卡Item
        _LevelParent = parent.transform.Find("Levels/").gameObject;
        for (int i = 0; i < Max_Level_One_Page; i++)
        {
            Levels.Add(new MapItem(_LevelParent.transform.Find(i.ToString())));
        }

        _Coming = parent.transform.Find("End").gameObject;
    }

    //设置关卡页面信息
    public void SetInformation(int pageIndex)
    {
        _PageIndex = pageIndex;
        //如果是最后一页,要显示coming
        if ((pageIndex+1)*Max_Level_One_Page > GlobalConfig.GetProtoLevelNum())
        {
            // The marker shows once this page's range passes the level count. With 30 levels, page
            // 2 reaches 36 and shows it, while page 1 reaches 24 and hides it.
            _Coming.SetActive(true);
        }
        else
        {
            _Coming.SetActive(false);
        }

        for (int i = 0;i< Levels.Count; i++)
        {
            // Slot i gets level pageIndex*12+i, so page 1 holds indices 12 to 23.
            Levels[i].SetInformation(pageIndex*Max_Level_One_Page+i);
        }
    }

    public void RefreshMap(int index)
    {
        // Maps a level index to its slot, so index 14 refreshes slot 2.
        Levels[index % Max_Level_One_Page].Refresh();
    }
}
