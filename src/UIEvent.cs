/*
 * A serializable UnityEvent with no parameters, used by UIBehaviour for its show and hide events.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[Serializable]
public class UIEvent : UnityEvent
{
    public UIEvent()
    {
    }
}
