/*
 * Holds an ordered, serialized list of screen entries that can be added to, removed from, counted,
 * read by position and sorted. The screen manager loads this asset and searches the list for the
 * entry whose Id matches a requested view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIDatabase : ScriptableObject
{
    [SerializeField]
    private List<UIData> _Database = new List<UIData>();


    public void Add(UIData data)
    {
        _Database.Add(data);
    }

    public void Remove(UIData data)
    {
        _Database.Remove(data);
    }

    public void RemoveAt(int index)
    {
        _Database.RemoveAt(index);
    }

    public int COUNT { get { return _Database.Count; } }

    /// <summary>
    /// Any index at or beyond COUNT returns null instead of an entry.
    /// </summary>
    public UIData GameUI(int index)
    {
        if (index < _Database.Count)
        {
            return _Database[index];
        }

        return null;
    }

    /// <summary>
    /// this method will sort the entries alphabetically by their Id
    /// </summary>
    public void SortAlphabeticallyAtoZ()
    {

        // Orders entries by the text of each Id, not by any underlying numeric value.
        _Database.Sort((x, y) => string.Compare(x.Id.ToString(), y.Id.ToString()));
    }


    #region System Methods

    private static System.Comparison<UIData> kv;

    #endregion

    public List<UIData> GetDatabase()
    {
        return _Database;
    }


}
