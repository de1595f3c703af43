/*
 * Finds sprites by name across every SpritePackage under Resources/Prefabs/SpritePackage, loaded
 * once on first Instance access.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;

using UnityEngine;

public class SpriteManager
{
    public static SpriteManager _Instance;
    private List<SpritePackage> _SpritePackageList = new List<SpritePackage>();

    public static SpriteManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new SpriteManager();
                _Instance.Init();
            }
            return _Instance;
        }
    }

    void Init()
    {
        SpritePackage[] arr = Resources.LoadAll<SpritePackage>("Prefabs/SpritePackage");
        for (int i = 0; i < arr.Length; i++)
        {
            _SpritePackageList.Add(arr[i]);
        }


    }

    public Sprite GetSprite(string name)
    {
        for (int i = 0; i < _SpritePackageList.Count; i++)
        {
            // Packages are searched in load order; the first package that holds the name wins, and
            // null means none has it.
            Sprite s = _SpritePackageList[i].GetSprite(name);
            if (s != null)
                return s;
        }
        return null;

    }
}
