/*
 * Pools GameObjects per prefab through a lazily created singleton. GetGameObject reuses an
 * inactive instance of the prefab or instantiates and records a new one, and ReleaseGameObject
 * only deactivates an instance so it can be handed out again. DestroyAll destroys everything and
 * forgets every pool, and lists are keyed by the prefab's instance ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameObjectPool
{
    private static GameObjectPool Instance_;

    public static GameObjectPool Instance
    {
        get
        {
            if (Instance_ == null)
            {
                Instance_ = new GameObjectPool();
                return Instance_;
            }
            else
            {
                return Instance_;
            }
        }
    }

    private Dictionary<int, List<GameObject>> GameObjectPoolList = new Dictionary<int, List<GameObject>>();

    public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }

        // Each prefab gets its own list, created on first request.
        int pid = prefab.GetInstanceID();
        if (!GameObjectPoolList.ContainsKey(pid))
        {
            GameObjectPoolList.Add(pid, new List<GameObject>());
        }

        List<GameObject> list = GameObjectPoolList[pid];
        GameObject go = null;
        // Scanning from the end lets destroyed entries be removed during the loop; the first
        // inactive instance found is moved, rotated and returned.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            go = list[i];
            if (go == null)
            {
                list.Remove(go);
            }
            else if (!go.activeSelf)
            {
                Transform t = go.transform;
                t.position = new Vector3(position.x, position.y, position.z);
                t.rotation = rotation;
                go.SetActive(true);
                return go;
            }
        }

        go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        list.Add(go);
        return go;
    }

    /// <summary>
    /// Deactivating is the whole release; the object stays in its list for reuse.
    /// </summary>
    public void ReleaseGameObject(GameObject go)
    {
        go.SetActive(false);
    }

    public void Destroy(GameObject go)
    {
        int pid = go.GetInstanceID();
        if (GameObjectPoolList.ContainsKey(pid))
        {
            List<GameObject> list = GameObjectPoolList[pid];
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] != null)
                {
                    UnityEngine.Object.Destroy(list[i]);
                }
                list.RemoveAt(i);
            }
        }
    }

    public void DestroyAll()
    {
        foreach (var i in GameObjectPoolList)
        {
            for (int j = i.Value.Count - 1; j >= 0; j--)
            {
                if (i.Value[j] != null)
                {
                    UnityEngine.Object.Destroy(i.Value[j]);
                }
            }
        }
        GameObjectPoolList.Clear();
    }
}
