/*
 * Builds the hub scene: a GameUIControler holding a top bar, four tab buttons and the four panels
 * they switch between. Quest, wanted-list quest, daily award and guide popups sit on the UI root.
 * The shop is built first because the top bar, the quest popups and the slot machine link to it.
 * The quest popups come before the map because the map takes both. Popups are filled and then made
 * inactive, while the tab panels stay active. QuestInfo and Guide are also called by the battle
 * scene, so their child names serve both scenes.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	/// <summary>The hub: map and TJL streets, quests, daily sign-in, medals, gifts, slot machine, shop and guide.</summary>
	static void Level()
	{
		Transform root = UIRoot();
		GameUIControler game = Node<GameUIControler>(root, "Main");
		Transform main = game.transform;
		ShopUIControler shop = Shop(root);
		shop.m_Main = main.gameObject;
		// The shop and Main point at each other: the shop keeps Main's GameObject, and Main keeps
		// the shop.
		game.m_ShopUIControler = shop;

		Transform top = Node(main, "Top").transform;
		game.m_GoldSize = Label(top, "Gold");
		game.m_GemSize = Label(top, "Gem");
		game.m_Day = Label(top, "Day");
		game.m_Back = Button(top, "Back", game, "Invoke_LevelBack").gameObject;
		// The Prompt label sits inside ShopButton, on the transform of the button that Button
		// returns.
		game.m_ShopPrompt = Label(Button(top, "ShopButton", shop, "InvokeOpenShop").transform, "Prompt");
		Button(top, "BuyButton", shop, "InvokeOpenShopBuy");

		// Tab i and panel i must stay in the same order. Both m_Buttons and m_PanelMap run Map,
		// Medal, Gift, Slot from index 0, and each tab's ButtonID equals its index.
		string[] tabs = { "MapTab", "MedalTab", "GiftTab", "SlotTab" };
		Transform buttons = Node(main, "Tabs").transform;
		game.m_Buttons = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			MainButton tab = Node<MainButton>(buttons, tabs[i]);
			tab.Group = 0;
			tab.ButtonID = i;
			// Only the map tab, index 0, starts active.
			tab.startsActive = i == 0;
			game.m_Buttons[i] = tab.transform;
		}
		// Prompts go on tabs 1 to 3; the map tab has none.
		game.m_MedalPrompt = Label(game.m_Buttons[1], "Prompt");
		game.m_GiftPrompt = Label(game.m_Buttons[2], "Prompt");
		game.m_SoltPrompt = Label(game.m_Buttons[3], "Prompt");
		shop.slotButton = game.m_Buttons[3].GetComponent<MainButton>();

		Transform panels = Node(main, "Panels").transform;
		// Both quest popups hang on the UI root, not under Panels.
		QuestUIControler quest = Quest(root, shop);
		QuestTJLUIControler questTJL = QuestTJL(root, shop);
		shop.m_QuestUIControler = quest;
		shop.m_QuestTJLUIControler = questTJL;
		game.m_PanelMap = new Transform[]
		{
			Map(panels, quest, questTJL).transform,
			Medal(panels).transform,
			GiftPage(panels).transform,
			SlotMachine(panels, shop).transform
		};
		// Each panel gets a disabled TweenPosition that stays idle until enabled.
		foreach (Transform panel in game.m_PanelMap)
			panel.gameObject.AddComponent<TweenPosition>().enabled = false;

		game.m_PanelDailyAwards = DailyAwards(root).gameObject;
		game.m_PanelGuide = Guide(root).gameObject;
		Services(root);
	}

	static MapUIControler Map(Transform parent, QuestUIControler quest, QuestTJLUIControler questTJL)
	{
		MapUIControler map = Node<MapUIControler>(parent, "Map");
		Transform m = map.transform;
		map.m_QuestUIControler = quest;
		map.m_QuestTJLUIControler = questTJL;
		map.BG = Node(m, "BG").transform;
		map.StreetRoot = Node(m, "Streets").transform;
		map.MapOnlyRoot = Node(m, "MapOnly").transform;
		// Labels returns the TJLOnly node itself, so TJLOnlyRoot holds its five labels and also
		// the TJLTips made below.
		map.TJLOnlyRoot = Labels(Node(m, "TJLOnly").transform, "StarsSize", "TJLSize", "LockTip", "Title", "Title2");
		map.Tips = Node(map.MapOnlyRoot, "Tips").transform;
		map.TJLTips = Node(map.TJLOnlyRoot, "TJLTips").transform;
		// Zones 1 to 4 make labels named 1 to 4, with texts such as Zone 1 and Wanted list 1.
		for (int zone = 1; zone <= 4; zone++)
		{
			Label(map.Tips, zone.ToString(), "Zone " + zone);
			Label(map.TJLTips, zone.ToString(), "Wanted list " + zone);
		}
		map.leftButton = Button(m, "Left", map, "LeftOnClick").gameObject;
		map.rightButton = Button(m, "Right", map, "RightOnClick").gameObject;
		UIButton tjl = Button(m, "TJLButton", map, "OnClickChangeTJL");
		// Lock and Point hang under the TJL button, not under the map.
		map.Lock = Node(tjl.transform, "Lock");
		map.ponit = Label(tjl.transform, "Point");
		return map;
	}

	/// <summary>
	/// Builds the QuestUI shared by both quest popups and the battle's pause panel, so a child
	/// renamed here changes all three.
	/// </summary>
	static QuestUI QuestInfo(Transform parent)
	{
		QuestUI ui = Node<QuestUI>(parent, "QuestUI");
		Transform q = ui.transform;
		ui.m_GoldText = Label(q, "Gold");
		ui.m_GemText = Label(q, "Gem");
		Node(ui.m_GemText.transform, "ISGET");
		ui.m_Title = Label(q, "Title");
		ui.m_Quest_Objective_Target = Label(q, "Target");
		ui.m_ThumbParent = Node(q, "Thumb").transform;
		ui.m_BossParent = Node(q, "Boss").transform;
		ui.m_HP = Label(q, "HP");
		ui.m_HIT = Label(q, "HIT");
		ui.m_TIME = Label(q, "TIME");
		ui.m_TJLSize = Label(q, "TJLSize");
		ui.m_TJLTargetTip = Label(q, "TargetTip");
		// Unlike the win panel's fragments, these also carry a Text label.
		ui.HeroFragment = Labels(Node(q, "HeroFragment").transform, "Root", "Text", "DNA", "Lock");
		ui.WeaponFragment = Labels(Node(q, "WeaponFragment").transform, "Root", "Text", "Lock", "Sprite:1,2,3,4");
		return ui;
	}

	/// <summary>
	/// Makes three buttons, Recommend1 to Recommend3, that call OnClickRecommendWeapon1 to
	/// OnClickRecommendWeapon3 on target, so the target needs methods with those names. GiftFlag1
	/// to GiftFlag3 are siblings of the buttons, not their children.
	/// </summary>
	static void Recommends(Transform parent, MonoBehaviour target, out Transform[] recommend, out GameObject[] giftFlag)
	{
		recommend = new Transform[3];
		giftFlag = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// i + 1 makes the names 1-based while the arrays stay 0-based.
			recommend[i] = Button(parent, "Recommend" + (i + 1), target, "OnClickRecommendWeapon" + (i + 1)).transform;
			Node(recommend[i], "bg");
			giftFlag[i] = Node(parent, "GiftFlag" + (i + 1));
		}
	}

	static QuestUIControler Quest(Transform root, ShopUIControler shop)
	{
		QuestUIControler quest = Node<QuestUIControler>(root, "Quest");
		Transform q = quest.transform;
		quest.m_ShopUIControler = shop;
		quest._questUI = QuestInfo(q);
		// The out arguments write straight into the controller's fields.
		Recommends(q, quest, out quest.m_Recommend, out quest.m_GiftFlag);
		quest.m_Tips = Label(q, "Tips");
		BuyItem medkit = Node<BuyItem>(q, "BuyMedkit");
		// Ids 1 for the medkit and 2 for the grenade match the battle's item buttons. Here BuyItem
		// is the node's only component, not one added to an axis button.
		medkit.m_ItemID = 1;
		quest._MedicalCount = Label(medkit.transform, "Count");
		BuyItem grenade = Node<BuyItem>(q, "BuyGrenade");
		grenade.m_ItemID = 2;
		quest._GrenadesCount = Label(grenade.transform, "Count");
		Button(q, "Accept", quest, "Invoke_AcceptTask");
		Button(q, "Close", quest, "Invoke_QuestClose");
		// The popup is hidden after all its children exist, and GetComponent fetches the
		// controller back from the returned GameObject.
		return Inactive(quest.gameObject).GetComponent<QuestUIControler>();
	}

	static QuestTJLUIControler QuestTJL(Transform root, ShopUIControler shop)
	{
		QuestTJLUIControler quest = Node<QuestTJLUIControler>(root, "QuestTJL");
		Transform q = quest.transform;
		quest.m_ShopUIControler = shop;
		quest._questUI = QuestInfo(q);
		Recommends(q, quest, out quest.m_Recommend, out quest.m_GiftFlag);
		Transform degrees = Node(q, "Degrees").transform;
		quest.mbs = new MainButton[3];
		for (int i = 0; i < 3; i++)
		{
			// Degree buttons use group 4 and ids 1 to 3, unlike the hub tabs, whose ids start at
			// 0.
			quest.mbs[i] = Node<MainButton>(degrees, "Degree" + (i + 1));
			quest.mbs[i].Group = 4;
			quest.mbs[i].ButtonID = i + 1;
		}
		Button(q, "Accept", quest, "Invoke_AcceptTask");
		Button(q, "Close", quest, "Invoke_QuestClose");
		return Inactive(quest.gameObject).GetComponent<QuestTJLUIControler>();
	}

	static DailyAwardsUIControler DailyAwards(Transform root)
	{
		DailyAwardsUIControler daily = Node<DailyAwardsUIControler>(root, "DailyAwards");
		Transform d = daily.transform;
		daily.currDay = Resources.Load<Sprite>("Sprites/CurrDay");
		// Days run 1 to 7 inclusive, and each day's number is both in its name and in Day.
		for (int day = 1; day <= 7; day++)
		{
			DailyAwardsUI ui = Node<DailyAwardsUI>(d, "Day" + day);
			ui.gameObject.AddComponent<UI2DSprite>();
			ui.Day = day;
			ui.AwardsText = Label(ui.transform, "Text");
		}
		// ReceiveButton keeps the Text label inside the button, not the button itself. Close calls
		// the same OnDailyReceiveClick.
		daily.ReceiveButton = Label(Button(d, "Receive", daily, "OnDailyReceiveClick").transform, "Text");
		daily.CloseButton = Button(d, "Close", daily, "OnDailyReceiveClick").gameObject;
		return Inactive(daily.gameObject).GetComponent<DailyAwardsUIControler>();
	}

	/// <summary>The guide; the buttons its steps copy (Guide.csv CopyButton) are found under it. What a step shows hangs
	/// under the Mask, which takes the tap.</summary>
	static GuideUIControler Guide(Transform root)
	{
		GuideUIControler guide = Node<GuideUIControler>(root, "Guide");
		// The Mask is a UIButton whose click goes to the guide's OnClick, and CopyButton, Arrow
		// and GirlSay all sit under it.
		UIButton mask = Node<UIButton>(guide.transform, "Mask");
		mask.onClick.Add(new EventDelegate(guide, "OnClick"));
		guide.Mask = mask.gameObject;
		Transform g = mask.transform;
		guide.CopyButton = Node(g, "CopyButton").transform;
		guide.Arrow = Node(g, "Arrow").transform;
		Node(guide.Arrow, "FingerAnim");
		Node(guide.Arrow, "ArrowChild");
		guide.GirlSay = Labels(Node(g, "GirlSay").transform, "GirlText", "GirlaNme").gameObject;
		return Inactive(guide.gameObject).GetComponent<GuideUIControler>();
	}

	static MedalUIControler Medal(Transform parent)
	{
		MedalUIControler medal = Node<MedalUIControler>(parent, "Medal");
		Transform m = medal.transform;
		Transform tabs = Node(m, "Tabs").transform;
		string[] names = { "Achievement", "Daily" };
		// Two tabs in group 1 with ids 0 and 1. GetChild below relies on them being the only
		// children of Tabs, in this order.
		for (int i = 0; i < 2; i++)
		{
			MainButton tab = Node<MainButton>(tabs, names[i] + "Tab");
			tab.Group = 1;
			tab.ButtonID = i;
		}
		medal.m_Button1Point = Label(tabs.GetChild(0), "Prompt");
		medal.m_Button2Point = Label(tabs.GetChild(1), "Prompt");
		medal.m_Panel1 = Node<UIPanel>(m, "AchievementPanel");
		medal.UIAchievementGridparent = Node(medal.m_Panel1.transform, "Grid");
		medal.m_Panel2 = Node<UIPanel>(m, "DailyPanel");
		medal.UIGridDailyparent = Node(medal.m_Panel2.transform, "Grid");
		// EmptyTip is the only label in the medal panel given a text; its GameObject is kept.
		medal.DailyEmptyTip = Label(medal.m_Panel2.transform, "EmptyTip", "No daily task left").gameObject;
		// Loads the path that Prefabs.cs registers for AchievementItemPrefab.
		medal._AchievementsItemPrefab = Resources.Load<GameObject>("Prefab/UI/AchievementItem");
		Button(m, "Help", medal, "Invoke_ShowMedal");
		return medal;
	}

	static GiftUIControler GiftPage(Transform parent)
	{
		GiftUIControler gift = Node<GiftUIControler>(parent, "GiftPage");
		Transform g = gift.transform;
		gift.GiftRoot = Node(g, "Gifts").transform;
		gift.Tips = Node(g, "Tips").transform;
		for (int zone = 1; zone <= 3; zone++)
			Label(gift.Tips, zone.ToString());
		// Pages 1 and 3 are gift panels, hidden by GiftPanel because they have a parent. Page 2 is
		// a plain node with a List child and stays active.
		GiftPanel(gift.GiftRoot, "1", "DAOJV");
		gift.ChaoZhiRoot = Node(Node(gift.GiftRoot, "2").transform, "List").transform;
		GiftPanel(gift.GiftRoot, "3", "HUANGJIN");
		gift.leftButton = Button(g, "Left", gift, "LeftOnClick").gameObject;
		gift.rightButton = Button(g, "Right", gift, "RightOnClick").gameObject;
		return gift;
	}

	static SlotUIControler SlotMachine(Transform parent, ShopUIControler shop)
	{
		SlotUIControler slots = Node<SlotUIControler>(parent, "Slot");
		Transform s = slots.transform;
		slots.m_ShopUIControler = shop;
		slots.GoldParticleSystem = Node<ParticleSystem>(s, "GoldParticles");
		slots.GemParticleSystem = Node<ParticleSystem>(s, "GemParticles");
		// One DayItem transform is loaded once and shared by all three slots.
		Transform item = Resources.Load<GameObject>("Prefab/Effect/DayItem").transform;
		for (int i = 0; i < 3; i++)
		{
			// Each Slot and its SlotButton are siblings under the machine, and they point at each
			// other through _slot and _slotButton.
			Slot slot = Node<Slot>(s, "Slot" + i);
			slot.SlotID = i;
			slot.item_Space = 100;
			slot.item_Transform = item;
			slot.Slot_Root = Node(slot.transform, "Root").transform;
			slot.Front = Node(slot.transform, "Front");
			slot.Laohuji_Animation = Node(slot.transform, "Laohuji_Animation");
			SlotButton button = Node<SlotButton>(s, "SlotButton" + i);
			// Only the third button, i == 2, gets flag 1; the first two get 0.
			button.flag = i == 2 ? 1 : 0;
			button._slot = slot;
			button.Free = Label(button.transform, "Free", "Free").gameObject;
			button.Cash = Label(button.transform, "Cash").gameObject;
			button.icon = Node<UI2DSprite>(button.transform, "Icon");
			button.select = Resources.Load<Sprite>("Sprites/SlotSelect");
			button.unSelect = Resources.Load<Sprite>("Sprites/SlotUnselect");
			slot._slotButton = button;
		}
		Button(s, "BuyButton", slots, "OpenShopBuy");
		return slots;
	}
}
