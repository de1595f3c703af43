/*
 * The show and hide tweens of a screen, held by its UITween: showing scales it up from nothing,
 * hiding scales it down and then calls back. GetTweenHandler hands out the tween running.
 */
using System;
using UnityEngine;

[Serializable]
public class Tweens
{
    public float ShowTime = 0.3f;
    public float HideTime = 0.3f;

    private LTDescr _Handler;

    public void PerformOnShowTweens(GameObject target)
    {
        target.transform.localScale = Vector3.zero;
        _Handler = LeanTween.scale(target, Vector3.one, ShowTime);
    }

    public void PerformOnHideTweens(GameObject target, Action done)
    {
        _Handler = LeanTween.scale(target, Vector3.zero, HideTime).setOnComplete(done);
    }

    public LTDescr GetTweenHandler()
    {
        return _Handler;
    }
}
