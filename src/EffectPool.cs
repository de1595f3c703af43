using System.Collections.Generic;
using UnityEngine;

public class EffectPool
{
    /// <summary>
    ///  Singleton.
    /// </summary>
    static EffectPool instance_ = null;
	
	
    /// <summary>
    /// List nhưng mà game object pool, dành để quản lí Object Pool.
    /// Những effect cùng loại (có cùng id) sẽ được đưa vào cùng 1 list.
    /// </summary>
    Dictionary<int, List<GameObject>> EffectGameObjectPoolList = new Dictionary<int, List<GameObject>>(); // Lưu trữ các EffectGameObjectPool. Mỗi 1 loại Effect có 1 Pool(List<GameObject>).


  
    /// <summary>
    /// Chỉ có 1 và chỉ 1 Manager được tồn tại bởi design pattern singleton.
    /// </summary>
    public static EffectPool Instance
    {
        get
        {
            if (instance_ == null)   // Kiểm tra instance_ existing chưa.
            {
                instance_ = new EffectPool(); // Chưa có thì new.
                return instance_;
            }
            else
                return instance_;


        }
    }

    /// <summary>
    /// Hàm để MANAGER gọi đến lấy effect khi cần dùng.
    /// </summary>
    public GameObject GetGameObject(GameObject prefab, Vector3 position){
        if (prefab == null)
        {
            return null; // Không có prefab để lấy thì return luôn.
        }

        int prefabInstanceID = prefab.GetInstanceID(); // Lấy ID của prefab (để classify Pool nào sẽ ↓).

        // KIỂM TRA XEM CÓ TỒN TẠI POOL CỦA PREFAB CÓ INSTANCE ID NÀY CHƯA.
        if (!EffectGameObjectPoolList.ContainsKey(prefabInstanceID))
        {
            // NẾU CHƯA, TẠO MỘT POOL MỚI.
            EffectGameObjectPoolList.Add(prefabInstanceID, new List<GameObject>());
        }

        List<GameObject> EffectGameObjectPool = EffectGameObjectPoolList[prefabInstanceID]; // Pool cần tìm.
        GameObject effectGameObject = null; // Khởi tạo biến đại diện cho GameObject sẽ được sử dụng.

        // SEARCH POOL để tìm GameObject available (emission đã tắt).
        for (int i = EffectGameObjectPool.Count - 1; i >= 0; i--)
        {
            effectGameObject = EffectGameObjectPool[i];
            if (effectGameObject == null)
            {
                // gameObject trở thành null do bị xoá
                // hoặc do scene không tồn tại.
                EffectGameObjectPool.Remove(effectGameObject);
            }
            else
            {
                ParticleSystem ps = effectGameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
                ParticleSystem.EmissionModule emission = ps.emission;

                // REUSE CÁI ĐÃ CÓ.
                if (emission.enabled == false)
                {
                    Transform t = effectGameObject.transform;
                    t.position = new Vector3(position.x, t.transform.position.y, position.z);
                    effectGameObject.SetActive(false);
                    effectGameObject.SetActive(true);
                    for (int j = 0; j < effectGameObject.transform.childCount; j++)
                    {
                        ParticleSystem childPs = effectGameObject.transform.GetChild(j).GetComponent<ParticleSystem>();
                        ParticleSystem.EmissionModule childEmission = childPs.emission;
                        childEmission.enabled = true;
                    }
                    return effectGameObject;
                }
            }
        }

        // KHÔNG THẤY GÌ THÌ TẠO CÁI MỚI.

        effectGameObject = GameObject.Instantiate(prefab);  // Tạo mới 1 effect.
        effectGameObject.transform.position = new Vector3(position.x, effectGameObject.transform.position.y, position.z); // Cho vào vị trí đã truyền vào hàm.
        EffectGameObjectPool.Add(effectGameObject); // Thêm Effect vừa tạo vào Pool.
        // USE GAMEOBJECT
        for (int i = 0; i < effectGameObject.transform.childCount; i++)
        {
            ParticleSystem childPs = effectGameObject.transform.GetChild(i).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule childEmission = childPs.emission;
            childEmission.enabled = true;
        }

        return effectGameObject;    //  Trả về object để hàm bên ngoài có thể tiếp tục sử dụng (VD: set position hay value...).
    }

    public void ReleaseGameObject(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            ParticleSystem childPs = go.transform.GetChild(i).GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule childEmission = childPs.emission;
            childEmission.enabled = false;
        }
    }

    public void Destroy(GameObject go)
    {
        int goInstanceID = go.GetInstanceID();
        if (EffectGameObjectPoolList.ContainsKey(goInstanceID))
        {
            for (int i = EffectGameObjectPoolList[goInstanceID].Count - 1; i >= 0; i--)
            {
                if (EffectGameObjectPoolList[goInstanceID][i] != null)
                {
                    GameObject.Destroy(EffectGameObjectPoolList[goInstanceID][i]);
                }
                EffectGameObjectPoolList[goInstanceID].RemoveAt(i);
            }
        }
    }

    public void DestroyAll()
    {
        foreach (KeyValuePair<int, List<GameObject>> pair in EffectGameObjectPoolList)
        {
            for (int i = pair.Value.Count - 1; i >= 0; i--)
            {
                if (pair.Value[i] != null)
                {
                    GameObject.Destroy(pair.Value[i]);
                }
            }
        }
        EffectGameObjectPoolList.Clear();
    }

    public int GetPoolLength(GameObject prefab)
    {
        if (prefab == null)
        {
            return 0;
        }

        int goInstanceID = prefab.GetInstanceID();
        if (EffectGameObjectPoolList.ContainsKey(goInstanceID))
        {
            return EffectGameObjectPoolList[goInstanceID].Count;
        }
        return 0;
    }
}
