/*
 * Drives the visual states of one tile. The constructor finds the child "Plane" renderer and, from
 * that renderer's material name, loads a touch material and the collide, touch and active effect
 * prefabs from Resources. Touch and ReleaseTouchEffect share a counter, so overlapping touches
 * spawn a single pooled touch effect and release it only when the last touch ends, while UnTouch
 * restores the material on its own. Effects are parented under Game, or under EndLessGame when
 * isNormal is false.
 */
using UnityEngine;

public class Trigger
{
    public GameObject GameObjectInst;       //当前游戏物体
    public MeshRenderer MeshRenderer;       //当前游戏物体渲染组件
    public Material OriginMaterial;         //原始材质
    public Material TouchMaterial;          //触碰材质
    private GameObject _CollidePrefab;      //碰撞效果游戏物体
    private GameObject _TouchPrefab;        //触碰效果游戏物体
    private int _TouchNum;                  //触碰数量。判断是否需要删除效果
    public GameObject TouchEffect;          //当前触碰效果

    public Trigger(GameObject gameObject)
    {
        GameObjectInst = gameObject;
        MeshRenderer = GameObjectInst.transform.Find("Plane").GetComponent<MeshRenderer>();
        OriginMaterial = MeshRenderer.sharedMaterial;
        // Assets are found by name: a material called X needs
        // Effect/TouchMaterial/X_TouchMaterial, Effect/X_Particle and Effect/X_Touch.
        TouchMaterial = Resources.Load<Material>("Effect/TouchMaterial/" + OriginMaterial.name.ToString() + "_TouchMaterial");
        _CollidePrefab = Resources.Load<GameObject>("Effect/" + OriginMaterial.name.ToString() + "_Particle");
        _TouchPrefab = Resources.Load<GameObject>("Effect/" + OriginMaterial.name.ToString() + "_Touch");
    }

    /// <summary>
    /// 碰撞后触发效果
    /// </summary>
    public void Collide(bool isNormal = true)
    {
        if (isNormal)
        {
            Game.Instance.SetParent(EffectPool.Instance.GetGameObject(_CollidePrefab, GameObjectInst.transform.position));
        }
        else
        {
            EndLessGame.Instance.SetEffectParent(EffectPool.Instance.GetGameObject(_CollidePrefab, GameObjectInst.transform.position));
        }
    }

    /// <summary>
    /// 触碰后触发效果
    /// </summary>
    public void Touch()
    {
        // Only the first of overlapping touches creates the effect and swaps the material; later
        // touches only raise the count.
        if (_TouchNum < 1)
        {
            // Takes x and z from the tile and the height from the prefab's own position.
            TouchEffect = EffectPool.Instance.GetGameObject(_TouchPrefab, new Vector3(GameObjectInst.transform.position.x,
                _TouchPrefab.transform.position.y, GameObjectInst.transform.position.z));
            Utility.AddChild(GameObjectInst.transform, TouchEffect, true);
            MeshRenderer.sharedMaterial = TouchMaterial;
        }
        _TouchNum++;
    }

    /// <summary>
    /// 取消碰撞
    /// </summary>
    public void UnTouch()
    {
        MeshRenderer.sharedMaterial = OriginMaterial;
    }

    public void ReleaseTouchEffect()
    {
        _TouchNum--;
        // Releases the pooled effect once the count drops back below 1; the material is restored
        // separately by UnTouch.
        if (_TouchNum < 1)
        {
            EffectPool.Instance.ReleaseGameObject(TouchEffect);
        }
    }

    /// <summary>
    /// 启动，手指再次碰撞后，开启脉冲。
    /// </summary>
    public void Active(bool isNormal = true)
    {
        // Runs only once, because the tile is deactivated at the end and a later call finds it
        // inactive. The _Active prefab is loaded again on each call.
        if (GameObjectInst.activeSelf)
        {
            GameObject prefabActive = Resources.Load<GameObject>("Effect/" + OriginMaterial.name + "_Active");
            GameObject effectActive = EffectPool.Instance.GetGameObject(prefabActive, GameObjectInst.transform.position);
            if (isNormal)
            {
                Game.Instance.SetParent(effectActive);
            }
            else
            {
                EndLessGame.Instance.SetEffectParent(effectActive);
            }
            GameObjectInst.SetActive(false);
        }
    }

    public void Destroy()
    {
        GameObject.Destroy(GameObjectInst);
    }
}
