/*
 * Marks a UI GameObject for binding and works out from its components what kind of widget it is,
 * which binder kind it needs and which way data flows. Detect runs the steps in order: DoProbeType
 * picks the widget type, and DoProbeBindType gives a first binder kind. A name check then rejects
 * names not starting with a letter, '@' or '_'. SetDefaultSyncAndBindType then sets the final sync
 * direction and binder kind. NeedBindProperty afterwards tells callers whether the widget takes a
 * bound property at all.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum WidgetType
{
	Unknown,
	Canvas,
	View,
	Button,
	Text,
	Text_Number,
	InputField,
	Image,
	Dropdown,
	Toggle,
	ToggleGroup,
	Slider,
	ScrollRect
}

public enum DataSyncType
{
	None,
	ModelToView,
	TwoWay,
}

public enum BinderType
{
	Bind_None,
	Bind_Text,
	Bind_InputField,
	Bind_Sprite,
	Bind_Boolean,
	Bind_List,
	Bind_Dropdown,
	Bind_Slider,
}

public class DataContext : MonoBehaviour
{
	[SerializeField, HideInInspector]
	public WidgetType Type = WidgetType.Unknown;

	[HideInInspector]
	public DataSyncType SyncType = DataSyncType.None;

	[HideInInspector]
	public BinderType BindType = BinderType.Bind_None;

	[SerializeField]
	public Type ModelType = null;

	[SerializeField, HideInInspector]
	public string ModelName = string.Empty;

	[SerializeField, HideInInspector]
	public string ModelField = string.Empty;

	[SerializeField]
	public int FieldIndex;

	public DataContext()
	{
	}

	public void Detect()
	{
		// Order matters: the name check runs after probing, so a rejected object still has
		// BindType overwritten before it is marked Unknown and returns without SyncType being set.
		this.Type = DoProbeType(gameObject);
		this.BindType = DoProbeBindType(Type);

		if (!CheckName(gameObject.name))
		{
			this.Type = WidgetType.Unknown;
			Debug.LogError(string.Format("UIProber: 对象名包含非法字符(不能以数字开头), 生成代码会导致错误, {0} ", gameObject.name));
			return;
		}

		SetDefaultSyncAndBindType();
	}

	public static bool CheckName(string name)
	{
		char c = name[0];
		return char.IsLetter(c) || c == '@' || c == '_';
	}

	/// <summary>
	/// This switch changes some probe results. ScrollRect gets Bind_List though probing gave
	/// Bind_None. Toggle only gets TwoWay sync and keeps its probed Bind_Boolean. Dropdown, Canvas,
	/// View and Unknown keep whatever SyncType they already had.
	/// </summary>
	private void SetDefaultSyncAndBindType()
	{
		switch (Type)
		{
		case WidgetType.Button:
			SyncType = DataSyncType.None;
			BindType = BinderType.Bind_None;
			break;
		case WidgetType.Text:
			SyncType = DataSyncType.ModelToView;
			BindType = BinderType.Bind_Text;
			break;
		case WidgetType.InputField:
			SyncType = DataSyncType.TwoWay;
			BindType = BinderType.Bind_InputField;
			break;
		case WidgetType.Image:
			SyncType = DataSyncType.ModelToView;
			BindType = BinderType.Bind_Sprite;
			break;
		case WidgetType.Toggle:
			SyncType = DataSyncType.TwoWay;
			break;
		case WidgetType.ScrollRect:
			SyncType = DataSyncType.ModelToView;
			BindType = BinderType.Bind_List;
			break;
		case WidgetType.Slider:
			SyncType = DataSyncType.ModelToView;
			BindType = BinderType.Bind_Slider;
			break;
		}
	}

	public bool NeedBindProperty()
	{
		if (Type == WidgetType.Button ||
			Type == WidgetType.Unknown ||
			Type == WidgetType.Canvas ||
			Type == WidgetType.View) 
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks run top to bottom and the first hit wins, so a GameObject with both a Button and an
	/// Image becomes Button; Image is tested last.
	/// </summary>
	private WidgetType DoProbeType(GameObject go)
	{
		// 是不是Canvas?
		if (go.GetComponent<Canvas>() != null &&
			go.GetComponent<CanvasScaler>() != null &&
			go.GetComponent<GraphicRaycaster>() != null)
		{
			return WidgetType.Canvas;
		}

		// 是不是View?
		if (go.transform.parent != null &&
			go.transform.parent.GetComponent<Canvas>())
		{
			// A View must sit directly under a Canvas and have a name ending in View or Item:
			// ShopView under a Canvas is View, but ShopPanel falls through to the component
			// checks.
			if (go.name.EndsWith("View") || 
				go.name.EndsWith("Item"))
			{
				return WidgetType.View;
			}
		}

		if (null != go.GetComponent<Button>()) {
			return WidgetType.Button;
		}

		if (null != go.GetComponent<Text>()) {
			return WidgetType.Text;
		}

		if (null != go.GetComponent<InputField>()) {
			return WidgetType.InputField;
		}

		if (null != go.GetComponent<Dropdown>()) {
			return WidgetType.Dropdown;
		}

		if (null != go.GetComponent<Toggle>()) {
			return WidgetType.Toggle;
		}

		if (null != go.GetComponent<Slider>()) {
			return WidgetType.Slider;
		}

		if (null != go.GetComponent<ScrollRect>()) {
			return WidgetType.ScrollRect;
		}

		if (null != go.GetComponent<Image>()) {
			return WidgetType.Image;
		}

		return WidgetType.Unknown;
	}

	private BinderType DoProbeBindType(WidgetType widgetType)
	{
		switch (widgetType)
		{
		case WidgetType.Text:
			return BinderType.Bind_Text;
		case WidgetType.InputField:
			return BinderType.Bind_InputField;
		case WidgetType.Image:
			return BinderType.Bind_Sprite;
		case WidgetType.Slider:
			return BinderType.Bind_Slider;
		case WidgetType.Toggle:
			return BinderType.Bind_Boolean;
		case WidgetType.Dropdown:
			return BinderType.Bind_Dropdown;
		}

		return BinderType.Bind_None;
	}
}
