/*
 * Base for screens that show and hide, optionally animated by the TweenData of a UITween on the
 * same GameObject. Show and Hide raise OnShow or OnHide first, then change the GameObject's active
 * state and IsActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBehaviour : MonoBehaviour , IUIBase{
	private UIView _ID;
	private bool _IsActive;
	private bool _IsPool;
	private Tweens _Tween;

	public UIEvent OnShow;
	public UIEvent OnHide;
	
	public UIView Id
	{
		get { return _ID; }
		set { _ID = value; }
	}

	public bool IsActive
	{
		get { return _IsActive; }
		set { _IsActive = value; }
	}

	public bool IsPoolOnLoad
	{
		get { return _IsPool; }
		set { _IsPool = value; }
	}

	public Tweens Tweens
	{
		get 
		{
			// Fetched lazily, so the tweens are found even when this property is read before Awake
			// has run.
			if(_Tween == null)
			{
				UITween t = this.GetComponent<UITween>();
				if(t!=null)
					_Tween = t.TweenData;
			}
			return _Tween;
		}
		set { _Tween = value; }
	}

	// Use this for initialization
	protected virtual void Awake () {
		UITween t = this.GetComponent<UITween>();
		if(t!=null)
			this.Tweens = t.TweenData;
	}

	public virtual void UpdateUI()
	{
	}
	
	public virtual void DestroyUI()
	{
		Destroy(this.gameObject);
	}
	
	public void Show(bool IsPlayTween = true)
	{
		if (OnShow != null) {
			OnShow.Invoke();
		}

		this.gameObject.SetActive(true);
		if (IsPlayTween && Tweens != null) {
			Tweens.PerformOnShowTweens(this.gameObject);
		}

		this.IsActive = true;
	}

	public void Hide(bool IsPlayTween = true)
	{
		if (OnHide != null) {
			OnHide.Invoke();
		}

		if (IsPlayTween && null != Tweens) {
			// With a tween, only the callback passed to PerformOnHideTweens deactivates the
			// GameObject, while IsActive turns false right away.
			Tweens.PerformOnHideTweens(this.gameObject, () =>
			{
				this.gameObject.SetActive(false);
			});
		} else {
			this.gameObject.SetActive (false);
		}

		this.IsActive = false;
	}
}
