/*
 * Builds the shop's object tree with the SceneKit helpers and binds most buttons to a method on
 * their panel by name as a string. Shop creates the tab row, then calls WeaponPanel, HeroPanel and
 * BuyPanel. The weapon and hero panels each nest an upgrade panel and a part dialog of their own,
 * and share BuyButtons and UpgradeButtons, which fill the panel's fields through out parameters.
 * Each builder ends by passing its object through Inactive and handing back the component (or, for
 * BuyPanel, the object) for the parent's field.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	/// <summary>The shop of the Level scene: heroes, weapons with their upgrades, currency packs.</summary>
	static ShopUIControler Shop(Transform root)
	{
		ShopUIControler shop = Node<ShopUIControler>(root, "Shop");
		Transform s = shop.transform;
		shop.m_GoldSize = Label(s, "Gold");
		shop.m_GemSize = Label(s, "Gem");
		Button(s, "Back", shop, "Invoke_ShopBack");
		Transform tabs = Node(s, "Tabs").transform;
		shop.mbs = new MainButton[3];
		// Tabs pair by index, names[i] with ids[i], so the third tab, BuyTab, gets ButtonID 4, not
		// 3; all three share Group 3.
		int[] ids = { 1, 2, 4 };
		string[] names = { "HeroTab", "WeaponTab", "BuyTab" };
		for (int i = 0; i < 3; i++)
		{
			shop.mbs[i] = Node<MainButton>(tabs, names[i]);
			shop.mbs[i].Group = 3;
			shop.mbs[i].ButtonID = ids[i];
		}
		// Each prompt label hangs under its tab, and the field's number is that tab's ButtonID, so
		// mbs[2] feeds m_Button4Point.
		shop.m_Button1Point = Label(shop.mbs[0].transform, "Prompt");
		shop.m_Button2Point = Label(shop.mbs[1].transform, "Prompt");
		shop.m_Button4Point = Label(shop.mbs[2].transform, "Prompt");
		// Each panel builder returns only after its own sub-panels are built, so the weapon panel
		// already holds its upgrade panel and part dialog when it is stored here.
		shop.m_PanelWeapon = WeaponPanel(s);
		shop.m_PanelZhiwawa = HeroPanel(s);
		shop.m_PanelBuy = BuyPanel(s);
		Node<UISprite>(s, "WeaponAD").gameObject.AddComponent<WeaponADControler>();
		// The ShopUIControler is fetched again from the GameObject that Inactive returns rather
		// than reusing shop, so the caller gets the component on that object.
		return Inactive(shop.gameObject).GetComponent<ShopUIControler>();
	}

	/// <summary>The price, buy and upgrade buttons both shop panels have.</summary>
	static void BuyButtons(Transform parent, MonoBehaviour panel, out Transform price, out GameObject buy, out GameObject upgrade)
	{
		// Labels hands back a Transform, so each line both builds the children and yields the node
		// to store; the out parameters let WeaponPanel and HeroPanel write straight into their own
		// m_Price, m_Button_Buy and m_Button_Upgrade fields.
		price = Labels(Node(parent, "Price").transform, "Money", "Gem", "Gold");
		// Clicks are bound by method name as a string, so renaming OnBuyClick or OnUpgradeClick on
		// either panel class breaks the binding without a compile error.
		buy = Labels(Button(parent, "BuyButton", panel, "OnBuyClick").transform, "Prompt", "Tips", "Sprite").gameObject;
		upgrade = Labels(Button(parent, "UpgradeButton", panel, "OnUpgradeClick").transform, "Prompt").gameObject;
	}

	/// <summary>The part (DNA) dialog: the ways to get a missing part, and building it.</summary>
	static Transform PartDialog(Transform parent)
	{
		// Built once for the weapon panel and once for the hero panel, each copy under its own
		// panel.
		Transform dna = Labels(Node(parent, "DNADialog").transform, "Title", "Text1", "Text2", "Price:Gold,Gem,Money", "HeadRoot");
		// Each way becomes a label holding a Go button and a NOTOPEN node; Go, Build and
		// CloseButton get a null target and method, so this builder binds no click for them.
		foreach (string way in new[] { "Slot", "EndSlot", "Map", "TJL" })
		{
			Transform t = Label(dna, way).transform;
			Button(t, "Go", null, null);
			Node(t, "NOTOPEN");
		}
		Button(dna, "Build", null, null);
		Button(dna, "CloseButton", null, null);
		return dna;
	}

	static PanelWeaponControler WeaponPanel(Transform shop)
	{
		PanelWeaponControler panel = Node<PanelWeaponControler>(shop, "WeaponPanel");
		Transform p = panel.transform;
		UIPanel list = Node<UIPanel>(p, "ScrollView");
		// Only vertical scrolling is allowed; AddComponent's result is used up by the first
		// assignment, so the second flag is set through GetComponent on the same object.
		list.gameObject.AddComponent<UIScrollView>().canMoveHorizontally = false;
		list.GetComponent<UIScrollView>().canMoveVertically = true;
		Node(list.transform, "UIGrid");
		panel.weaponItemPrefab = Resources.Load<GameObject>("Prefab/UI/WeaponItem");
		panel.m_rateText = Node<UI2DSprite>(p, "Rate");
		panel.m_rangeText = Node<UI2DSprite>(p, "Range");
		panel.m_attackText = Node<UI2DSprite>(p, "Attack");
		panel.m_OverallText = Label(p, "Overall");
		panel.m_nameText = Label(p, "Name");
		panel.m_Tip = Label(p, "Tip");
		panel.OrdinaryBossArmorBig = new Transform[4];
		// Four armor rows, Armor1 to Armor4 (i counts from zero, hence i + 1), each with the five
		// labels DOWN2 to UP2.
		for (int i = 0; i < 4; i++)
			panel.OrdinaryBossArmorBig[i] = Labels(Node(p, "Armor" + (i + 1)).transform, "DOWN2", "DOWN", "EQUAL", "UP", "UP2");
		BuyButtons(p, panel, out panel.m_Price, out panel.m_Button_Buy, out panel.m_Button_Upgrade);
		panel.m_Button_Equip = Button(p, "EquipButton", panel, "OnEquipClick").gameObject;
		panel.m_Button_Remove = Button(p, "RemoveButton", panel, "OnRemoveClick").gameObject;
		panel.m_Weapon_Equip = new GameObject[3];
		// Equipped1 to Equipped3, again numbered from 1.
		for (int i = 0; i < 3; i++)
			panel.m_Weapon_Equip[i] = Node(p, "Equipped" + (i + 1));
		panel.UnLock = Node(p, "UnLock");
		panel.Lock = Node(p, "Lock");
		panel.lockTip = Label(panel.Lock.transform, "Tip");
		panel.weaponRoot = Node(panel.UnLock.transform, "WeaponRoot").transform;
		// The level display sits under UnLock, beside WeaponRoot and AmmoUnlimited, not directly
		// under the panel.
		panel._level = WeaponLevelNode(panel.UnLock.transform, "Level");
		panel.ammoLim = Node(panel.UnLock.transform, "AmmoUnlimited");
		panel.FragmentRoot = Node(p, "Fragments");
		panel.Fragment = new Transform[4];
		// Fragment buttons are named 0 to 3, unlike the Armor and Equipped nodes, which start at
		// 1.
		for (int i = 0; i < 4; i++)
		{
			UIButton part = Button(panel.FragmentRoot.transform, i.ToString(), null, null);
			// All four fragments route to the same DNABuild method; the argument array holds the
			// clicked button's own GameObject, fixed when the delegate is built, so the handler
			// can tell the parts apart.
			part.onClick.Add(new EventDelegate(panel, "DNABuild") { arguments = new object[] { part.gameObject } });
			Node(part.transform, "light");
			Node(part.transform, "dark");
			panel.Fragment[i] = part.transform;
		}
		panel.dnaDialog = PartDialog(p);
		// The upgrade panel is built as a child of the weapon panel, not of the shop.
		panel.m_PanelWeaponUpgradesControler = WeaponUpgradePanel(p);
		return Inactive(panel.gameObject).GetComponent<PanelWeaponControler>();
	}

	/// <summary>
	/// Used for the unlocked view's level and for the upgrade panel's FromLevel, ToLevel and
	/// FullLevel: a Max node and a Level label under one WeaponLevel.
	/// </summary>
	static WeaponLevel WeaponLevelNode(Transform parent, string name)
	{
		WeaponLevel level = Node<WeaponLevel>(parent, name);
		level.maxFlag = Node(level.transform, "Max");
		level.level = Label(level.transform, "Level");
		return level;
	}

	/// <summary>What both upgrade panels have: one step, one key, the three level-up animations and a close button.</summary>
	static void UpgradeButtons(MonoBehaviour up, out GameObject upgrade, out GameObject oneKey, out Animation levelUp1, out Animation levelUp2, out Animation levelUp3)
	{
		Transform u = up.transform;
		upgrade = Labels(Button(u, "UpgradeButton", up, "OnUpgradeClick").transform, "Tips", "Sprite").gameObject;
		oneKey = Button(u, "OneKeyButton", up, "OnOneKeyFullClick").gameObject;
		// playAutomatically is cleared so none of the three level-up animations plays by itself.
		Animation[] levelUps = new Animation[3];
		for (int i = 0; i < 3; i++)
		{
			levelUps[i] = Node<Animation>(u, "Level_Up" + (i + 1));
			levelUps[i].playAutomatically = false;
		}
		levelUp1 = levelUps[0];
		levelUp2 = levelUps[1];
		levelUp3 = levelUps[2];
		// Close is bound with a lambda rather than a method name; it captures up and only
		// deactivates that panel's GameObject.
		Button(u, "Close", null, null).onClick.Add(new EventDelegate(() => up.gameObject.SetActive(false)));
	}

	static PanelWeaponUpgradesControler WeaponUpgradePanel(Transform parent)
	{
		PanelWeaponUpgradesControler up = Node<PanelWeaponUpgradesControler>(parent, "WeaponUpgrade");
		Transform u = up.transform;
		up.m_rateText = Node<UI2DSprite>(u, "Rate");
		up.m_rangeText = Node<UI2DSprite>(u, "Range");
		up.m_attackText = Node<UI2DSprite>(u, "Attack");
		up.m_OverallText = Label(u, "Overall");
		up.f_rateText = Node<UI2DSprite>(u, "NextRate");
		up.f_rangeText = Node<UI2DSprite>(u, "NextRange");
		up.f_attackText = Node<UI2DSprite>(u, "NextAttack");
		up.F_OverallText = Label(u, "NextOverall");
		up.m_nameText = Label(u, "Name");
		// From and To each sit one level deeper, under FromRoot and ToRoot.
		up.from = Node(Node(u, "FromRoot").transform, "From").transform;
		up.to = Node(Node(u, "ToRoot").transform, "To").transform;
		up.m_one = Node(u, "One").transform;
		up.m_fromLevel = WeaponLevelNode(u, "FromLevel");
		up.m_toLevel = WeaponLevelNode(u, "ToLevel");
		up.m_FullLevel = WeaponLevelNode(u, "FullLevel");
		up.ammoLim = Node(u, "AmmoUnlimited");
		up.m_Gold = Label(u, "Gold");
		up.m_Gem = Label(u, "Gem");
		up.m_OneKeyText = Label(u, "OneKeyText");
		// The one-key button from UpgradeButtons lands in f_Button_Upgrade, the one-step button in
		// m_Button_Upgrade.
		UpgradeButtons(up, out up.m_Button_Upgrade, out up.f_Button_Upgrade, out up.Level_Up1, out up.Level_Up2, out up.Level_Up3);
		return Inactive(up.gameObject).GetComponent<PanelWeaponUpgradesControler>();
	}

	static PanelZhiwawaControler HeroPanel(Transform shop)
	{
		PanelZhiwawaControler panel = Node<PanelZhiwawaControler>(shop, "HeroPanel");
		Transform p = panel.transform;
		// ZhiwawaUIGrid is made directly under the panel, outside CharactorView; only
		// CharactorUIGrid sits in the scroll view and gets UICenterOnChild.
		Node(p, "ZhiwawaUIGrid");
		UIPanel view = Node<UIPanel>(p, "CharactorView");
		view.gameObject.AddComponent<UIScrollView>();
		Node(view.transform, "CharactorUIGrid").AddComponent<UICenterOnChild>();
		panel.characterItemPrefab = Resources.Load<GameObject>("Prefab/UI/HeroItem");
		panel.juesePrefab = Resources.Load<GameObject>("Prefab/UI/HeroModel");
		panel.m_healthText = Node<UI2DSprite>(p, "Health");
		panel.m_speedText = Node<UI2DSprite>(p, "Speed");
		panel.m_armorText = Node<UI2DSprite>(p, "Armor");
		panel.m_OverallText = Label(p, "Overall");
		panel.m_Level = Label(p, "Level");
		panel.m_TalentName = Label(p, "TalentName");
		panel.m_TalentText = Label(p, "TalentText");
		panel.m_FavoriteWeapon = Button(p, "FavoriteWeapon", panel, "OnClickFavoriteWeapon").transform;
		panel.m_FavoriteWeaponText = Label(p, "FavoriteWeaponText");
		panel.lockTip = Label(p, "LockTip");
		// These fields keep the labels, not their parents: the Count label under DNA, and below,
		// the Text label inside DNAButton rather than the button.
		panel.m_DNACount = Label(Node(p, "DNA").transform, "Count");
		panel.m_DNAButton = Label(Button(p, "DNAButton", panel, "DNABuild").transform, "Text");
		BuyButtons(p, panel, out panel.m_Price, out panel.m_Button_Buy, out panel.m_Button_Upgrade);
		// UpgradeMax is a plain node with no click binding, though its field sits among the
		// buttons.
		panel.m_Button_UpgradeMax = Node(p, "UpgradeMax");
		panel.m_Button_Equip = Button(p, "EquipButton", panel, "OnEquipClick").gameObject;
		Button(p, "Next", panel, "OnNextClick");
		Button(p, "Previous", panel, "OnPreClick");
		panel.dnaDialog = PartDialog(p);
		panel.m_PanelHeroUpgradesControler = HeroUpgradePanel(p);
		return Inactive(panel.gameObject).GetComponent<PanelZhiwawaControler>();
	}

	static PanelHeroUpgradesControler HeroUpgradePanel(Transform parent)
	{
		PanelHeroUpgradesControler up = Node<PanelHeroUpgradesControler>(parent, "HeroUpgrade");
		Transform u = up.transform;
		up.m_healthText = Node<UI2DSprite>(u, "Health");
		up.m_sperdText = Node<UI2DSprite>(u, "Speed");
		up.m_armorText = Node<UI2DSprite>(u, "Armor");
		up.m_OverallText = Label(u, "Overall");
		up.F_healthText = Node<UI2DSprite>(u, "NextHealth");
		up.F_sperdText = Node<UI2DSprite>(u, "NextSpeed");
		up.F_armorText = Node<UI2DSprite>(u, "NextArmor");
		up.F_OverallText = Label(u, "NextOverall");
		up.m_nameText = Label(u, "Name");
		up.m_Description = Label(u, "Description");
		up.from = Node(u, "From").transform;
		up.m_fromText = Label(u, "FromText");
		up.m_OneKeyText = Label(u, "OneKeyText");
		up.m_Gold = Label(u, "Gold");
		up.m_Gem = Label(u, "Gem");
		UpgradeButtons(up, out up.m_Button_Upgrade, out up.f_Button_Upgrade, out up.Level_Up1, out up.Level_Up2, out up.Level_Up3);
		return Inactive(up.gameObject).GetComponent<PanelHeroUpgradesControler>();
	}

	/// <summary>
	/// Unlike the other builders, this returns the GameObject, not the component; Shop stores it as
	/// m_PanelBuy.
	/// </summary>
	static GameObject BuyPanel(Transform shop)
	{
		PaneBuyControler panel = Node<PaneBuyControler>(shop, "BuyPanel");
		panel.m_GeneralBox = Node(panel.transform, "Box").transform;
		panel.buyBoxPrefab = Resources.Load<GameObject>("Prefab/UI/BuyBox");
		panel.buyBoxBigPrefab = Resources.Load<GameObject>("Prefab/UI/BuyBoxBig");
		return Inactive(panel.gameObject);
	}
}
