/*
 * Shows and closes game screens as a stack whose index 0 is the top. Each screen is built from the
 * prefab path in the database entry the first time it is needed, and then kept in a created list
 * for reuse. Show pushes a screen unless it is already on top. Closing hides the top screen or a
 * named one, shows the next one again, and destroys screens not flagged pool-on-load, after their
 * tween ends if there is one. Init finds the canvas that pushed screens are parented under.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Linq;

public class ViewManager : MonoSingleton<ViewManager> {

	// Gets filled with a transform that the UI will parent under
	[SerializeField]
	Transform _Parrent;

    // poped Handler
    private LTDescr _Handler;

	private UIDatabase _Database;

    /// <summary>
    /// the used widgets
    /// </summary>
    [SerializeField]
    private List<UIBehaviour> _Stack = new List<UIBehaviour>();

    /// <summary>
    /// the created widgets
    /// </summary>
    [SerializeField]
    private List<UIBehaviour> _PooledUIList = new List<UIBehaviour>();

    /// <summary>
    /// Loads the asset from Resources at Config/UIDatabase on first access and caches it;
    /// Resources.Load gives null if it is absent, so the load is tried again on the next access.
    /// </summary>
    private UIDatabase Database {
        get {
            if(_Database == null) {
                _Database = Resources.Load<UIDatabase>("Config/UIDatabase");
            }

            return _Database;
        }
    }

    // Use this for initialization
    public override void Init()
    {
        // GameObject.Find matches by name and only finds active objects.
        GameObject canvas = GameObject.Find("@ViewCanvas");
        _Parrent = canvas != null ? canvas.transform : null;

		if(_Parrent == null) {
			Debug.LogError("There is no ViewCanvas");
		}
    }


    /// <summary>
    /// Close Current Top of the stack and Show the Previous item
    /// </summary>
    private void Pop(bool isPlayShowTween = true)
    {
        // An empty stack has nothing to close, so the call only logs.
        if(_Stack.Count < 1) {
            Debug.Log("there is no more item in stack");
            return;
        }

        
        // The screen below the top is shown again before the top is hidden.
        if (_Stack.Count > 1) {
            _Stack[1].Show(isPlayShowTween);
        }

        UIBehaviour top = _Stack[0];
        top.Hide(true);

        // Pool-on-load screens stay alive for the next Show; all others are destroyed and dropped
        // from the created list, so the next Show builds them again from the prefab.
        if (!top.IsPoolOnLoad) {
            _Handler = null;
            if (top.Tweens != null) {
                // A screen with tweens lets its hide animation finish before it is destroyed;
                // without a handler it is destroyed at once.
                _Handler = top.Tweens.GetTweenHandler();
            }

            if (_Handler != null) {
                _Handler.setOnComplete(() => {
                    _PooledUIList.Remove(top);
                    Destroy(top.gameObject);
                });
            }
            else {
                _PooledUIList.Remove(top);
                Destroy(top.gameObject);
            }
        }
        
     
        // The stack entry is removed right away, even while destruction waits on the tween.
        _Stack.RemoveAt(0);
        
    }

    /// <summary>
    /// Close a specific widget
    /// </summary>
    /// <param name="id"></param>
    private void Pop(UIView id, bool isPlayShowTween = true)
    {
        if (_Stack.Count < 1)
        {
            Debug.Log("there is no more item in stack");
            return;
        }


        // Looks up the screen by id anywhere in the stack, not only at the top.
        UIBehaviour top = GetUI(id);

        if (top == null)
        {
            Debug.Log ("There is no Active Widget by this Id");
			return;
        } 

        if (_Stack.Count > 1)
        {
            _Stack[1].Show(isPlayShowTween);
        }
        
        top.Hide(true);


        if (!top.IsPoolOnLoad)
        {
            _Handler = null;
            if (top.Tweens != null)
            {
                _Handler = top.Tweens.GetTweenHandler();
            }

            if (_Handler != null)
            {
                _Handler.setOnComplete(() =>
                {
                    _PooledUIList.Remove(top);
                    Destroy(top.gameObject);
                });
            }
            else
            {
                _PooledUIList.Remove(top);
                Destroy(top.gameObject);
            }
        }


        _Stack.Remove(top);

    }

    /// <summary>
    /// Push new Widget on the top of the stack
    /// </summary>
    /// <param name="id"></param>
    private void Push(UIView id, bool hidePrevious = false, bool isPlayHideTween = true, bool firstChild = false)
    {
        // The current top is hidden only when hidePrevious is set; otherwise it stays visible
        // under the new screen.
        if (_Stack.Count >= 1 && hidePrevious) {
            _Stack [0].Hide (isPlayHideTween);
		}

		// Reuses the first created screen with this id if one exists.
		UIBehaviour ui = GetPooledUIByName (id);

        // if the UI element is not pooled instantiate it and add to the pooledList
        if (ui == null) {
			UIData widget = Database.GetDatabase ().Find(data => data.Id == id);
			GameObject newUI = Instantiate (Resources.Load (widget.perfabPath)) as GameObject;

			ui = newUI.GetComponent<UIBehaviour> ();
            // Copies the pool flag and id onto the instance so Pop and the id lookups can use
            // them.
            ui.IsPoolOnLoad = widget.PoolOnLoad;
			ui.Id = id;
			_PooledUIList.Add (ui);
            
		}
        
		// Passing false keeps the prefab's local layout values under the canvas instead of
		// preserving its world position.
		ui.transform.SetParent (_Parrent, false); 

        // First sibling draws the screen behind the other canvas children; last sibling draws it
        // in front.
        if (firstChild)
        {
            ui.transform.SetAsFirstSibling();
        }
        else
        {
            ui.transform.SetAsLastSibling();
        }

        ui.Show(true);
		// Inserting at index 0 makes this screen the new top.
		_Stack.Insert (0, ui);
    }

    /// <summary>
    /// ========= Public Access Methods ==========
    /// </summary>
    public void Show(UIView id, bool hidePrevious = false, bool isPlayHideTween = true, bool firstChild = false)
    {
        // Asking for the screen that is already on top does nothing, so it is not pushed twice in
        // a row.
        if (_Stack.Count >= 1 && _Stack[0].Id == id)
        {
            return;
        }

        Push(id, hidePrevious, isPlayHideTween, firstChild);
    }

    /// <summary>
    /// Close Current Widget
    /// </summary>
    public void CloseCurTopUI(bool isPlayShowTween = true)
    {
        Pop(isPlayShowTween);
    }

    public void Close(UIView id, bool isPlayShowTween = true)
    {
        Pop(id, isPlayShowTween);
    }


    /// <summary>
    /// Destroy all pooled widget perfabs and Clear the stack
    /// </summary>
    public void ClearStack()
    {
        // Destroys every created screen, whether it is pooled or currently on the stack.
        for (int i = 0; i < _PooledUIList.Count; i++ )
        {
            Destroy(_PooledUIList[i].gameObject);
        }

        _PooledUIList.Clear();
        _Stack.Clear();
    }


    /// <summary>
    /// Update on the binded view
    /// </summary>
    /// <param name="name"></param>
    public void UpdateUI(UIView name)
    {
        // Only screens on the stack are refreshed; a created screen that has been closed is
        // skipped.
        var ui = GetUI(name);

        // Unity's bool conversion also treats a destroyed object as null.
        if(ui) {
            ui.UpdateUI();
        }
    }

    private UIBehaviour GetUI (UIView name)
	{
		  return _Stack.Find (ui => ui.Id == name);
	}

	private UIBehaviour GetPooledUIByName(UIView name)
	{
		return _PooledUIList.Find (widget => widget.Id == name);
	}
}
