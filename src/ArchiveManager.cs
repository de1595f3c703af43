/*
 * Keeps one in-memory Archive in a singleton and mirrors it to a single protobuf file under
 * Application.persistentDataPath, named after the product. InitArchiveSystem must run before any
 * other call, since every accessor dereferences CurArchive_. It loads the file when present, and
 * otherwise creates and saves a fresh archive stamped with the device identifier. Adding, updating
 * and clearing entries each write the whole archive back to disk at once.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf;
using ProtoBuf.Meta;
using ArchiveDef;

/// <summary>
/// 存档管理器
/// </summary>
public class ArchiveManager
{
    /// <summary>
    /// 当前存档
    /// </summary>
    private Archive CurArchive_;

    /// <summary>
    /// 存档路径
    /// 使用应用沙盒是因为有很大限制，玩家无法通过文件浏览器直接浏览。
    /// </summary>
    private readonly string ArchiveFileName_ = Path.Combine(Application.persistentDataPath, Application.productName + ".sav");

    /// <summary>
    /// A private constructor, so the static Instance below is the only ArchiveManager.
    /// </summary>
    private ArchiveManager()
    {

    }

    public static readonly ArchiveManager Instance = new ArchiveManager();

    /// <summary>
    /// 初始化存档
    /// </summary>
    public void InitArchiveSystem()
    {
        if (File.Exists(ArchiveFileName_))
        {
            LoadArchive();
        }
        else
        {
            InitDefaultArchive();
        }
    }

    /// <summary>
    /// 初始化默认存档
    /// </summary>
    public void InitDefaultArchive()
    {
        CurArchive_ = new Archive();
        // The identifier stamped here is what LoadArchive compares against on each later load.
        CurArchive_.UniqueKey = SystemInfo.deviceUniqueIdentifier;
        SaveArchive();
    }

    /// <summary>
    /// 重新加载存档
    /// </summary>
    public void ReloadArchive()
    {
        LoadArchive();
    }

    /// <summary>
    /// 加载存档
    /// </summary>
    private void LoadArchive()
    {
        // The whole file is read into memory first; this read sits before the try below, so an
        // error here is not caught by it.
        byte[] arr = File.ReadAllBytes(ArchiveFileName_);
        MemoryStream ms = new MemoryStream(arr);

        try
        {
            CurArchive_ = Serializer.Deserialize<Archive>(ms);

            // A key that differs from this device's identifier empties DataList, which also
            // rewrites the file, and then the current identifier is adopted in memory; the new key
            // reaches disk with the next SaveArchive.
            if (CurArchive_.UniqueKey != SystemInfo.deviceUniqueIdentifier)
            {
                //如果存档密匙与该设备密匙不符合，则直接清空存档
                ClearAllArchiveData();
                CurArchive_.UniqueKey = SystemInfo.deviceUniqueIdentifier;
            }
        }
        catch
        {
            // 重新创建一份新的存档
            Debug.LogError("Deserizalize Archive Error, Rebuild!");
            //如果存档坏掉从新创建一份新的存档
            InitDefaultArchive();
        }

        ms.Close();
    }

    /// <summary>
    /// 写入当前的存档
    /// </summary>
    public void SaveArchive()
    {
        // Serializes into memory first, so the file is opened only once the full byte array
        // exists. FileMode.Create creates or truncates the file, so the old contents are replaced
        // rather than appended to.
        MemoryStream ms = new MemoryStream();
        RuntimeTypeModel.Default.Serialize(ms, CurArchive_);

        //器皿里面存储序列化后的二进制的字节数组
        byte[] arr = ms.ToArray();
        //将二进制数据写入硬盘本地的数据文件中
        using (FileStream fs = File.Open(ArchiveFileName_, FileMode.Create))
        {
            //先定位到流对象的起始位置
            fs.Position = 0;
            //写入硬盘
            fs.Write(arr, 0, arr.Length);
        }

        //释放
        ms.Close();
    }

    /// <summary>
    /// 获取存档数据数量
    /// </summary>
    /// <returns>存档数据数量</returns>
    public int GetArchiveDataCount()
    {
        return CurArchive_.DataList.Count;
    }

    /// <summary>
    /// 获取存档数据
    /// </summary>
    /// <returns>存档数据</returns>
    public ArchiveData GetArchiveData(int index = 0)
    {
        //判断key合法性
        if (index < CurArchive_.DataList.Count)
        {
            // Only an index at or past Count yields null; with the default index 0, the result is
            // null while DataList is empty.
            return CurArchive_.DataList[index];
        }

        return null;
    }
	
	/// <summary>
	/// 保存当前存档数据
	/// </summary>
	/// <param name="data">存档数据</param>
    public void AddArchiveData(ArchiveData data)
    {
        // The object is stored by reference, so later changes to it show in memory but reach disk
        // only with the next save.
        CurArchive_.DataList.Add(data);
		SaveArchive();
    }

    /// <summary>
    /// 更新存档数据
    /// </summary>
    /// <param name="data">存档数据</param>
    public void UpdateArchiveData(ArchiveData data, int index = 0)
    {
        // Replaces an existing slot, so the index must already lie within DataList; this never
        // appends, and AddArchiveData is how the list grows.
        CurArchive_.DataList[index] = data;
        SaveArchive();
    }
	
    /// <summary>
    /// 清理存档数据
    /// </summary>
    public void ClearAllArchiveData()
    {
        CurArchive_.DataList.Clear();
        SaveArchive();
    }
}
