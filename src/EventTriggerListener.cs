/*
 * Turns EventSystem pointer and selection callbacks into parameterless actions. Get attaches or
 * reuses one listener per GameObject, callers assign the public Action fields, and each override
 * invokes its field only when it is set. Event data is dropped, so handlers cannot see pointer
 * position or button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{
    /// <summary>
    /// Each field holds a delegate: assigning with = replaces any earlier handler, while += adds to
    /// it.
    /// </summary>
    public System.Action onClick;
    public System.Action onDown;
    public System.Action onEnter;
    public System.Action onExit;
    public System.Action onUp;
    public System.Action onSelect;
    public System.Action onUpdateSelect;
    public System.Action onDrag;
    public System.Action onEndDrag;


    static public EventTriggerListener Get(GameObject go)
    {
        // Reuses an existing listener, so repeated Get calls on one object share the same fields.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Unset actions are skipped, so unhandled events do nothing.
        if (onClick != null)
        {
            onClick();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter();
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit();
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag();
        }
    }


    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp();
        }
    }
    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
        {
            onSelect();
        }
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null)
        {
            onUpdateSelect();
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if(onEndDrag!=null)
        {
            onEndDrag();
        }
    }
}
