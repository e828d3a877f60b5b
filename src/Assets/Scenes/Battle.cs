/*
 * Builds the battle scene in code: a camera that follows and shakes, a root for enemies, the
 * street, and a UI root whose BattleScene component is linked field by field to each HUD widget as
 * it is made. Controls adds the joystick and buttons, and StatsPanels and EndSlot build the hidden
 * after-battle panels. Guide and Services, from the other scene files, finish the UI. Each popup
 * gets all its children first and is made inactive last, so it starts hidden with its whole layout
 * in place. Both the battle and the joystick look up the UI root's child named Camera.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	/// <summary>A street to fight through: the hero, the spawners' zombies, the HUD and the after-battle panels.</summary>
	static void Battle()
	{
		GameObject cameraObject = Node(null, "Main Camera");
		cameraObject.tag = "MainCamera";
		// An orthographic size of 2.4 is half the visible height, so the view spans 4.8 world
		// units from top to bottom.
		cameraObject.AddComponent<Camera>().orthographicSize = 2.4f;
		cameraObject.AddComponent<CameraFollower>().rangeY = new Vector2(0, 0);
		cameraObject.AddComponent<CameraShakeZoom>();
		// Enemies is made before BattleScene exists and is handed to it once the component is
		// added.
		Transform enemies = Node(null, "Enemies").transform;
		Node<StreetControl>(null, "Street");

		Transform root = UIRoot();
		BattleScene battle = Node<BattleScene>(null, "BattleScene");
		battle.enemiesRoot = enemies;
		// Transform.Find looks only at direct children by name, so the UI root needs a child named
		// Camera for GetComponent to have an object to run on.
		battle.uiCamera = root.Find("Camera").GetComponent<Camera>();
		Transform damaged = Node(root, "Effect_Damaged").transform;
		for (int i = 0; i < 4; i++)
			Node(damaged, "Blood" + i);

		Transform hud = Node(root, "HUD").transform;
		// The bar is a UI2DSprite inside LifeBarBg, but BattleScene keeps its GameObject rather
		// than the sprite.
		battle.lifeBar = Node<UI2DSprite>(Node(hud, "LifeBarBg").transform, "LifeBar").gameObject;
		battle.avatar = Node(hud, "Avatar").transform;
		battle.priceIcon = Node<PriceIcon>(hud, "PriceIcon");
		battle.priceIcon.goldLabel = Label(battle.priceIcon.transform, "Gold");
		battle.priceIcon.gemLabel = Label(battle.priceIcon.transform, "Gem");
		// Node<QuestInfo> adds the QuestInfo component type, and hud.Find gets that same node back
		// by name to give it a Text label. The pause panel instead calls the static QuestInfo
		// builder, which makes a QuestUI.
		Node<QuestInfo>(hud, "QuestInfo")._labels = Label(hud.Find("QuestInfo"), "Text");
		battle.AmmoText = Label(hud, "AmmoText");
		battle.combo = Node<Combo>(hud, "Combo");
		battle.combo.Bg = Node(battle.combo.transform, "Bg");
		battle.combo.Number = Label(battle.combo.transform, "Number");
		// The tween is added disabled, so it stays idle until enabled. After its 2 seconds it
		// calls OnComboTweenFinish on the Combo by that method name.
		TweenScale comboTween = battle.combo.Number.gameObject.AddComponent<TweenScale>();
		comboTween.enabled = false;
		comboTween.duration = 2;
		comboTween.onFinished.Add(new EventDelegate(battle.combo, "OnComboTweenFinish"));
		// Inactive hides BossBloodBg within the call, so the boss bar and its child start hidden.
		battle._bossBlood = Node<BossBlood>(Inactive(Node(hud, "BossBloodBg")).transform, "BossBlood");
		battle._bossBlood.gameObject.AddComponent<UI2DSprite>();
		battle._warning = Node<Warning>(hud, "Warning");
		// The warning's animator is added switched off, with one event on an unnamed clip that
		// calls WarningFinish at 1.5. The stats panel and the card draw add their events in the
		// same way.
		Animator warning = battle._warning.gameObject.AddComponent<Animator>();
		warning.enabled = false;
		warning.unscaledTime = true;
		warning.AddEvent("", 1.5f, "WarningFinish");
		battle.battleGo = Node<BattleGo>(hud, "BattleGo");

		// Controls gets the battle so it can fill its grenade, medical and ammo fields.
		Controls(hud, battle);
		Button(hud, "Pause", battle, "TogglePause");
		battle.pausePanel = Node<BattlePausePanelController>(root, "PausePanel");
		battle.pausePanel._questUI = QuestInfo(battle.pausePanel.transform);
		Button(battle.pausePanel.transform, "Resume", battle, "TogglePause");
		Button(battle.pausePanel.transform, "Back", battle, "Back");
		// The panel is hidden only after its QuestUI and buttons are under it.
		Inactive(battle.pausePanel.gameObject);
		// Unlike the panels around it, this button is not made inactive here.
		battle.missionComplete = Button(root, "MissionComplete", battle, "Complete").gameObject;
		battle.statsPanel = StatsPanels(root);
		battle.m_PanelGuide = Guide(root).gameObject;
		Services(root);
	}

	/// <summary>The joystick, the fire, item, ammo and weapon buttons.</summary>
	static void Controls(Transform hud, BattleScene battle)
	{
		VirtualJoystick joystick = Node<VirtualJoystick>(hud, "Joystick");
		joystick.transform.localPosition = new Vector3(-400, -200);
		// hud.parent is the UI root, so this is the same Camera child the battle's uiCamera comes
		// from.
		joystick.cameraObject = hud.parent.Find("Camera").gameObject;
		joystick.knob = Node(joystick.transform, "Knob");
		joystick.deadX = joystick.deadY = 0.1f;

		FireButton fire = Node<FireButton>(hud, "Fire");
		fire.gameObject.AddComponent<UI2DSprite>();
		fire.axisName = "Fire";
		fire.PressSprite = Resources.Load<Sprite>("Sprites/FirePress");
		fire.ReleaseSprite = Resources.Load<Sprite>("Sprites/FireRelease");

		// Item ids 2 for grenades and 1 for medkits match the BuyGrenade and BuyMedkit nodes of
		// the hub's quest popup.
		battle.Grenades = ItemButton(hud, "Grenade", "Grenades", 2);
		battle.Medical = ItemButton(hud, "Medkit", "Medical", 1);
		InputAxisButton buyAmmo = Node<InputAxisButton>(hud, "BuyAmmo");
		buyAmmo.axisName = "Buy Ammo";
		Node<Animator>(buyAmmo.transform, "Anim");
		battle.buy_Ammo = buyAmmo.gameObject;

		SwitchButton switchButton = Node<SwitchButton>(hud, "Switch");
		switchButton.weaponTransform = Node(switchButton.transform, "Weapon").transform;
		switchButton._WeaponLevel = WeaponLevelNode(switchButton.transform, "Level");
		switchButton.weaponBarObject = Node(switchButton.transform, "Bar");
		// Both sprites are loaded once and shared by all four slots.
		Sprite select = Resources.Load<Sprite>("Sprites/WeaponSelect"), unSelect = Resources.Load<Sprite>("Sprites/WeaponUnselect");
		// Slots 0 to 3 get values 0.5, 1.5, 2.5 and 3.5; slot 2's value of 2.5, for instance,
		// casts back to 2.
		for (int i = 0; i < 4; i++)
		{
			SelectWeaponButton slot = Node<SelectWeaponButton>(switchButton.weaponBarObject.transform, "Slot" + i);
			slot.gameObject.AddComponent<UI2DSprite>().sprite2D = unSelect;
			slot.axisName = "Change Weapon";
			slot.value = i + 0.5f; // the hero reads 0 as "no change"; both sides cast the value to the slot's number
			// Only slots 2 and 3 are optional.
			slot.optional = i > 1;
			slot.select = select;
			slot.unSelect = unSelect;
			slot.ammoInfo = Label(slot.transform, "Ammo");
			slot._weaponLevel = WeaponLevelNode(slot.transform, "Level");
			Node(slot.transform, "Weapons");
		}
	}

	/// <summary>
	/// Puts a BuyItem on the same GameObject as the axis button and returns it, so callers get the
	/// item component rather than the button. The Count label is made but not kept.
	/// </summary>
	static BuyItem ItemButton(Transform hud, string name, string axis, int item)
	{
		InputAxisButton button = Node<InputAxisButton>(hud, name);
		button.axisName = axis;
		BuyItem buy = button.gameObject.AddComponent<BuyItem>();
		buy.m_ItemID = item;
		Label(button.transform, "Count");
		return buy;
	}

	/// <summary>The after-battle panels: win with rewards and the end card draw, lose with the recommendation.</summary>
	static BattleStatsPanelController StatsPanels(Transform root)
	{
		BattleStatsPanelController stats = Node<BattleStatsPanelController>(root, "StatsPanel");
		Transform s = stats.transform;
		// Its events fire PanelDownFinish at 1 and then PanelScoreIconsDown at 1.2.
		Animator panelDown = stats.gameObject.AddComponent<Animator>();
		panelDown.unscaledTime = true;
		panelDown.AddEvent("", 1f, "PanelDownFinish");
		panelDown.AddEvent("", 1.2f, "PanelScoreIconsDown");
		stats.TouchText = Label(s, "TouchText").gameObject;
		Button(s, "Continue", stats, "OnClickContinue");

		BattleStatsPanelWin win = Node<BattleStatsPanelWin>(s, "Win");
		Transform w = win.transform;
		win.lifeLabel = Label(w, "Life");
		win.timeLabel = Label(w, "Time");
		win.hitRateLabel = Label(w, "HitRate");
		win.coinLabel = Label(w, "Coin");
		win.gemLabel = Label(w, "Gem");
		// Score children are C, B, A and S in that order, so child index 0 to 3 maps to those
		// four.
		win.scoreIcons = Labels(Node(w, "Score").transform, "C", "B", "A", "S");
		win.HeroFragment = Labels(Node(w, "HeroFragment").transform, "Root", "DNA", "Lock");
		// By the name:children form of Labels, the Sprite entry gets four children named 1 to 4.
		win.WeaponFragment = Labels(Node(w, "WeaponFragment").transform, "Root", "Lock", "Sprite:1,2,3,4");
		// The card draw hangs under the stats panel rather than under Win, and comes back already
		// hidden.
		win.endSlot = EndSlot(s);
		stats._battleStatsPanelWin = win;

		BattleStatsPanelLose lose = Node<BattleStatsPanelLose>(s, "Lose");
		lose.dead = Node(lose.transform, "Dead");
		lose.content = Label(lose.transform, "Content").gameObject;
		// Labels returns the Recommend node. Its Price and OriginalPrice children each get Money,
		// Gem and Gold children, and entries without a colon stay plain labels.
		lose.recommend = Labels(Node(lose.transform, "Recommend").transform, "WeaponTip", "WeaponBar", "HeroBar",
			"Price:Money,Gem,Gold", "OriginalPrice:Money,Gem,Gold", "limited time discount！").gameObject;
		Button(lose.transform, "BuyButton", stats, "OnBuyClick");
		stats._battleStatsPanelLose = lose;
		// Inactive returns the GameObject, so the controller is fetched from it again; hiding
		// comes only after Win and Lose are filled.
		return Inactive(stats.gameObject).GetComponent<BattleStatsPanelController>();
	}

	/// <summary>The card draw: six general and six high cards, revealed, turned back, then open to a tap.</summary>
	static BattleStatsPanelEndSlot EndSlot(Transform parent)
	{
		BattleStatsPanelEndSlot slot = Node<BattleStatsPanelEndSlot>(parent, "EndSlot");
		Animator cards = slot.gameObject.AddComponent<Animator>();
		cards.unscaledTime = true;
		// The Play clip's events run ShowAll at 0.5, ShowOver at 2.5 and Can_Click at 3, the order
		// of reveal, turn back and open to a tap.
		cards.AddEvent("Play", 0.5f, "ShowAll");
		cards.AddEvent("Play", 2.5f, "ShowOver");
		cards.AddEvent("Play", 3f, "Can_Click");
		// This is the path Prefabs.cs registers for the DayItem builder; the slot machine loads it
		// the same way.
		slot.item_Transform = Resources.Load<GameObject>("Prefab/Effect/DayItem").transform;
		slot.General = Node(slot.transform, "General").transform;
		slot.High = Node(slot.transform, "High").transform;
		// The loop runs 1 to 6 inclusive, giving General1 to General6 and High1 to High6.
		for (int i = 1; i <= 6; i++)
		{
			Node<EndSlotUI>(slot.General, "General" + i);
			Node<EndSlotUI>(slot.High, "High" + i);
		}
		slot.generalsPrice = Label(slot.transform, "GeneralPrice");
		Node(slot.generalsPrice.transform, "IconCoin");
		slot.highssPrice = Label(slot.transform, "HighPrice");
		Button(slot.transform, "Close", slot, "Close");
		return Inactive(slot.gameObject).GetComponent<BattleStatsPanelEndSlot>();
	}
}
