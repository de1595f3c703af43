/*
 * Holds a serialized sprite list and answers name lookups from a dictionary built on first use.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 精灵包
/// 精灵包 一定要放在resources目录下面
/// </summary>
public class SpritePackage : MonoBehaviour
{
    [SerializeField]
    public List<Sprite> IconPackage = new List<Sprite>();

    private Dictionary<string, Sprite> IconDic_ = new Dictionary<string, Sprite>();

    void Rebuild()
    {
        for (int i = 0; i < IconPackage.Count; i++)
        {
            Sprite s = IconPackage[i];
            // An empty slot holds no sprite to look up.
            if (s == null)
            {
                continue;
            }
            try
            {
                // A duplicate name throws inside Add; the first sprite is kept and later ones are
                // only logged.
                IconDic_.Add(s.name, s);
            }
            catch 
            {
                Debug.Log("Icon 名称冲突，存在同名" + s.name);
            }
        }
    }

    public Sprite GetSprite(string name)
    {
        // An empty dictionary triggers a rebuild, so with an empty list this runs on every call.
        if (IconDic_.Count == 0)
        {
            Rebuild();
        }
        Sprite ans = null;
        IconDic_.TryGetValue(name, out ans);
        return ans;
    }



}
