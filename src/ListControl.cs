/*
 * Manages item views under Content. Add instantiates ItemPrefab, attaches a new ViewType component
 * and binds the model. Get, Remove and Clear search Content for ViewType components and match on
 * ItemKey.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ListControl : MonoBehaviour {
	[SerializeField]
	public GameObject Content;

	[SerializeField]
	public GameObject ItemPrefab;

	[SerializeField]
	public string ItemModelName;

	public ListControl ()
	{
	}

	public void Add<ViewType, ModelType>(object key, ModelType value)
		where ViewType : BaseItemView
		where ModelType : BaseModel
	{
		GameObject go = GameObject.Instantiate(ItemPrefab);
		// Passing false keeps the prefab's local position and scale relative to Content instead of
		// its world placement.
		go.transform.SetParent(Content.transform, false);

		ViewType itemView = go.gameObject.AddComponent<ViewType>();
		itemView.ItemKey = key;
		itemView.Bind(value);
	}

	public ViewType Get<ViewType>(object key)
		where ViewType : BaseItemView
	{
		ViewType[] viewArray = Content.GetComponentsInChildren<ViewType>();
		for (int i=0; i<viewArray.Length; ++i) {
			if (viewArray[i].ItemKey.Equals(key)) {
				return viewArray[i];
			}
		}
		return null;
	}

	public void Remove<ViewType>(object key)
		where ViewType : BaseItemView
	{
		ViewType[] viewArray = Content.GetComponentsInChildren<ViewType>();
		for (int i=0; i<viewArray.Length; ++i) {
			if (viewArray[i].ItemKey.Equals(key)) {
				// Destroy takes effect at the end of the frame, so a removed item is still found
				// by Get until then; only the first matching item is removed.
				GameObject.Destroy(viewArray[i].gameObject);
				break;
			}
		}
	}

	public void Clear<ViewType>()
		where ViewType : BaseItemView
	{
		ViewType[] viewArray = Content.GetComponentsInChildren<ViewType>();
		for (int i=0; i<viewArray.Length; ++i) {
			GameObject.Destroy(viewArray[i].gameObject);
		}
	}
}
