/*
 * Generic base giving a MonoBehaviour one instance per type that is created on demand and kept
 * across scene loads.
 */
using UnityEngine;

/// <summary>
/// 游戏基于mono的单例,单例模式是非常有用的,你不止可以使用这一个单例基类来帮助你实现单例
/// Mono类型的单例模式比较特别,需要创建出一个Mono物体
/// 如果你要写Mono的单例  可以通过继承于这个类来实现  他会帮助你自动生成一个实例
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;
    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                if (_Instance == null)
                {
                    // AddComponent runs Awake at once on this active object, which sets _Instance
                    // before the getter returns.
                    GameObject go = new GameObject("@" + typeof(T).Name);

                    go.AddComponent<T>();
                }
            }

            return _Instance;
        }
    }

    public virtual void Init()
    {
    }


    void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this as T;
            DontDestroyOnLoad(gameObject);
            Init();

        }
        else
        {
            // Any later copy, such as one placed in a loaded scene, destroys its whole GameObject.
            if (this != _Instance)
                GameObject.Destroy(this.gameObject);
        }

    }
}
