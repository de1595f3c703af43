/*
 * Each time the object is enabled, returns it to EffectPool after TimeOut seconds.
 */
using UnityEngine;

public class TimeEffectRecovery : MonoBehaviour {

    public float TimeOut = 1.0f;

    public void OnEnable()
    {
        Invoke("RecoveryNow", TimeOut);
    }


    void RecoveryNow()
    {
        EffectPool.Instance.ReleaseGameObject(gameObject);
    }
}
