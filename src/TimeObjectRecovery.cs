/*
 * Each time the object is enabled, returns it to GameObjectPool after TimeOut seconds.
 */
using UnityEngine;

public class TimeObjectRecovery : MonoBehaviour {

    public float TimeOut = 1.0f;

    public void OnEnable()
    {
        Invoke("RecoveryNow", TimeOut);
    }


    void RecoveryNow()
    {
        GameObjectPool.Instance.ReleaseGameObject(gameObject);
    }
}
