/*
 * Runs the shop screen: it swaps between the character tab (1), the weapon tab (2) and the buy
 * panel (4), keeps the gold, gem and badge labels current, and handles leaving the shop. Entry
 * points hide m_Main, start the shop music, activate this object and then open a tab by simulating
 * a press on the matching group-3 button. Tab presses reach OnButtonClick while the object is
 * enabled, and ShowPanel keeps only one panel visible. FromWhichToBuy records where the buy panel
 * was opened from, so Invoke_ShopBack knows whether to return to a tab or to the main menu.
 */
using UnityEngine;

public class ShopUIControler : MonoBehaviour {
	public static ShopUIControler m_pIns;

	public GameObject m_Main;
	public QuestUIControler m_QuestUIControler;
	public QuestTJLUIControler m_QuestTJLUIControler;
	public MainButton slotButton;
	public PanelZhiwawaControler m_PanelZhiwawa;
	public PanelWeaponControler m_PanelWeapon;
	public GameObject m_PanelBuy;

	public UILabel m_GoldSize;
	public UILabel m_GemSize;

	public UILabel m_Button1Point;
	public UILabel m_Button2Point;
	public UILabel m_Button4Point;

	/// <summary>
	/// Tab currently shown. It is -1 after Awake, so the first ShowPanel has nothing to hide.
	/// </summary>
	private int CurrPanel;
	/// <summary>
	/// Origin of the buy panel. -1 means no origin, 5 means go back to the main menu, and any other
	/// value is a tab to reopen on Back.
	/// </summary>
	private int FromWhichToBuy;

	public MainButton[] mbs;
	#region
	void Awake(){
		m_pIns = this;
		CurrPanel = -1;
	}

	void OnEnable(){
		RefreshGoldAndGem();
		MainButton.OnGroupButtonClick +=new MainButton.EventGroupButton(OnButtonClick);
	}

	public void RefreshGoldAndGem(){
		m_GoldSize.text = GameRunningData.Instance.GoldSize.ToString ();
		m_GemSize.text = GameRunningData.Instance.GemSize.ToString ();
		// Refreshing the labels also saves the running data.
		GameRunningData.Save ();
		RefreshPromptSystem();
	}

	
	/// <summary>
	/// Each badge is shown only when its panel reports a positive count; for example, 0 hides badge
	/// 1. The buy tab's badge is always hidden.
	/// </summary>
	private void RefreshPromptSystem(){
		int num1 = m_PanelZhiwawa.GetPromptCount ();
		m_Button1Point.gameObject.SetActive (num1>0);
		m_Button1Point.text = num1.ToString ();

		int num2 = m_PanelWeapon.GetPromptCount ();
		m_Button2Point.gameObject.SetActive (num2>0);
		m_Button2Point.text = num2.ToString ();

		m_Button4Point.gameObject.SetActive (false);
	}
	
	void OnDisable(){
		MainButton.OnGroupButtonClick -=new MainButton.EventGroupButton(OnButtonClick);
	}
	#endregion
	
	public void OnButtonClick(int Group,int which){
		// Only group 3 buttons belong to this shop. Tabs 1 and 2 clear the buy origin, but tab 4
		// keeps it, so a value set by Invoke_ShopBuy survives the press of that tab.
		if (Group != 3) return;
		switch(which){
		case 1:
			FromWhichToBuy = -1;
			ShowPanel(1);
			break;
		case 2:
			FromWhichToBuy = -1;
			ShowPanel(2);
			break;
		case 4:
			ShowPanel(4);
			break;
		}
	}
	
	public void Invoke_ShopBack(){
		// The buy panel with a recorded origin returns to that origin. Every other case selects
		// tab 2 first, so the shop reopens on weapons, then leaves to the main menu.
		if (CurrPanel == 4 && FromWhichToBuy != -1) {
			if(FromWhichToBuy == 5){
				gameObject.SetActive(false);
				m_Main.SetActive(true);
				AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath,0f);
			}else{
				OpenNotByClick(FromWhichToBuy);
			}
		} else {
			OpenNotByClick(2);
			gameObject.SetActive(false);
			m_Main.SetActive(true);
			AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath,0f);
		}
	}
	
	/// <summary>
	/// Hides the old panel before showing the new one. A flag other than 1, 2 or 4 hides the
	/// current panel, shows nothing and is still stored.
	/// </summary>
	private void ShowPanel(int flag){
		if (CurrPanel == flag){
			return;
		}
		switch (CurrPanel) {
		case 1:
			m_PanelZhiwawa.gameObject.SetActive(false);
			break;
		case 2:
			m_PanelWeapon.gameObject.SetActive(false);
			break;
		case 4:
			m_PanelBuy.SetActive(false);
			break;
		}
		
		switch (flag) {
		case 1:
			m_PanelZhiwawa.gameObject.SetActive(true);
			break;
		case 2:
			m_PanelWeapon.gameObject.SetActive(true);
			break;
		case 4:
			m_PanelBuy.SetActive(true);
			break;
		}
		CurrPanel = flag;
	}

	/// <summary>
	/// Only the first group-3 button with that ID is pressed. If no button matches, nothing
	/// happens.
	/// </summary>
	public void OpenNotByClick(int flag){
		foreach (MainButton button in mbs) {
			if (button.Group == 3  && button.ButtonID == flag) {
				button.startsActive = true;
				button.OnClick();
				break;
			}
		}
	}
	
	public void InvokeOpenShopToWeapon(int WeaponID){
		PanelWeaponControler.SelectWeapon = WeaponID;
		InvokeOpenShop ();
	}

	public void InvokeOpenShop(){
		FromWhichToBuy = -1;
		if (!gameObject.activeSelf) {
			m_Main.SetActive(false);
			AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath,0f);
			gameObject.SetActive(true);
		}
		OpenNotByClick(2);
	}

	public void InvokeOpenShopBuy(){
		Invoke_ShopBuy (-1);
	}

	/// <summary>
	/// The origin is stored before tab 4 is opened, so it is set by the time Back is pressed.
	/// </summary>
	public void Invoke_ShopBuy(int From)
	{
		if (!gameObject.activeSelf) {
			m_Main.SetActive(false);
			AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath,0f);
			gameObject.SetActive(true);
		}
		FromWhichToBuy = From;
		OpenNotByClick(4);
	}
}
