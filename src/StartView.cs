/*
 * On Awake, finds the money label and the screen's buttons by child path, binds the player's money
 * to the label and gives each button a click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartView : BaseView {
	private Text _Number;
	private Button _ViewOK;

	private Button _Play;
	private Button _Shop;
	private Button _Skin;
	private Button _Setting;

	private Button _Share;
	
	
	public override void Bind()
	{
		var content = transform;
		// Paths are relative to this object; Find returns null for a missing child, so
		// GetComponent throws and no later lookup runs.
		_Number = content.Find("Money/Number").GetComponent<Text>();
		_ViewOK = content.Find("ViewOK").GetComponent<Button>();
		_Play = content.Find("Play_Button/Play").GetComponent<Button>();
		_Shop = content.Find("Shop_Button/Shop").GetComponent<Button>();
		_Skin = content.Find("Skin_Button/Skin").GetComponent<Button>();
		_Setting = content.Find("Setting_Button/Setting").GetComponent<Button>();
		_Share = content.Find("Share_Button/Share").GetComponent<Button>();


		var playerModel = ModelManager.Instance.Get<PlayerModel>();
		playerModel.Money.AddBinder(new TextBinder(_Number));
		_ViewOK.onClick.AddListener(Cmd_ViewOK);

		_Play.onClick.AddListener(Cmd_Play);
		_Shop.onClick.AddListener(Cmd_Shop);
		_Skin.onClick.AddListener(Cmd_Skin);
		_Setting.onClick.AddListener(Cmd_Setting);

		_Share.onClick.AddListener(Cmd_Share);
	}

	protected override void Awake()
	{
		base.Awake();
		// Bind is public, and each call makes a new TextBinder and adds another listener to every
		// button, so this single call keeps one of each.
		Bind();
	}
	
	
	
	void Cmd_ViewOK()
	{
		
	}



    void Cmd_Play()
    {
		
    }

    void Cmd_Shop()
    {
    }

    void Cmd_Skin()
    {
    }

    void Cmd_Setting()
    {
    }

    void Cmd_Share()
    {

    }
}
