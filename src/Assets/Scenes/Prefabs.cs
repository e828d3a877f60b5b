/*
 * Hands builders to Host.RegisterPrefab for single paths and to Host.RegisterPrefabs for whole
 * folders, whose builders take the object's name. The builders make map and wanted-list street
 * items, the prize item, a gift panel, list items, buy boxes and plain sprite pictures.
 * BattlePrefabs registers the battle's set last.
 */
using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	/// <summary>
	/// Prefab is a short form of Host.RegisterPrefab for a builder that takes no arguments.
	/// </summary>
	static void Prefab(string path, System.Func<GameObject> build) { Host.RegisterPrefab(path, build); }

	static partial void RegisterPrefabs()
	{
		Prefab("Prefab/Scene/Map/Map_TargetEffect", () => StreetPrefab(false));
		Prefab("Prefab/Scene/Map/TJL_TargetEffect", () => StreetPrefab(true));
		Prefab("Prefab/Effect/DayItem", DayItem);
		// With a null parent, GiftPanel leaves the panel active at the scene root; it gets the
		// CHAOZHI layout under the name Gift.
		Prefab("Prefab/UI/Gift", () => GiftPanel(null, "Gift", "CHAOZHI"));
		Prefab("Prefab/UI/AchievementItem", AchievementItemPrefab);
		Prefab("Prefab/UI/WeaponItem", WeaponItemPrefab);
		Prefab("Prefab/UI/HeroItem", HeroItemPrefab);
		Prefab("Prefab/UI/HeroModel", HeroModelPrefab);
		Prefab("Prefab/UI/BuyBox", () => BuyBoxPrefab("BuyBox"));
		Prefab("Prefab/UI/BuyBoxBig", () => BuyBoxPrefab("BuyBoxBig"));
		// The three folders share one builder, which makes a sprite named after the requested name
		// with a Sprite child.
		Host.RegisterPrefabs("Prefab/Scene/", name => Sprites(name));
		Host.RegisterPrefabs("Prefab/Heroes/Head/", name => Sprites(name));
		Host.RegisterPrefabs("Prefab/Weapons/UI/", name => Sprites(name));
		BattlePrefabs();
	}

	/// <summary>A picture made of sprites: one on the root and one under it (art is blank).</summary>
	static GameObject Sprites(string name)
	{
		GameObject go = Node<UI2DSprite>(null, name).gameObject;
		Node<UI2DSprite>(go.transform, "Sprite");
		return go;
	}

	/// <summary>A street of the map (quest type and grade) or of the wanted list (stars of its degrees and its number).</summary>
	static GameObject StreetPrefab(bool wanted)
	{
		// The UIButton and the StreetItem share one GameObject.
		UIButton button = Node<UIButton>(null, "Street");
		StreetItem street = button.gameObject.AddComponent<StreetItem>();
		Transform s = street.transform;
		// Only map streets get the Type labels; wanted streets get the Id label instead.
		if (!wanted)
			Labels(Node(s, "Type").transform, "Escape", "Survive", "Defense", "Boss", "Money", "Endless", "Kill");
		street.scoreIcons = Node(s, "Score").transform;
		// Wanted streets get three star icons under Score, and map streets get the four grades C,
		// B, A and S.
		foreach (string icon in wanted ? new[] { "Star1light", "Star2light", "Star3light" } : new[] { "C", "B", "A", "S" })
			Node(street.scoreIcons, icon);
		street.passFlag = Node(s, "Pass");
		// The lock starts hidden, while the pass and new flags start shown.
		street.LockFlag = Inactive(Node(s, "Lock"));
		street.newFlag = Node(s, "New");
		if (wanted)
			street.id = Label(s, "Id");
		return street.gameObject;
	}

	/// <summary>A prize of the sign-in, the slot machine and the end card draw: one labelled child per item type.</summary>
	static GameObject DayItem()
	{
		Transform item = Node(null, "DayItem").transform;
		// Seven types get Root and Text children. The weapon fragment also has Which between them,
		// and Which is then found by path to get children 1 to 4.
		foreach (string name in new[] { "SlotGold", "SlotGem", "SlotCharacterFragment", "SlotMedical", "SlotGrenade", "SlotCharacter", "SlotWeapon" })
			Labels(item, name + ":Root,Text");
		Labels(item, "SlotWeaponFragment:Root,Which,Text");
		Labels(item.Find("SlotWeaponFragment/Which"), "1", "2", "3", "4");
		return item.gameObject;
	}

	static GameObject AchievementItemPrefab()
	{
		AchievementItem item = Node<AchievementItem>(null, "AchievementItem");
		Transform a = item.transform;
		// The BoxCollider2D is added with its default size.
		item.gameObject.AddComponent<BoxCollider2D>();
		item._Title = Label(a, "Title");
		item._Explain = Label(a, "Explain");
		// Receive calls OnReceive on the item itself.
		item._ReceiveButton = Button(a, "Receive", item, "OnReceive").gameObject;
		item._ProgressGameObject = Labels(Node(a, "Progress").transform, "Target", "Text").gameObject;
		item._Price = Labels(Node(a, "Price").transform, "Gold", "Gem").gameObject;
		return item.gameObject;
	}

	static GameObject WeaponItemPrefab()
	{
		WeaponItemScript item = Node<WeaponItemScript>(null, "WeaponItem");
		Transform w = item.transform;
		item.m_Own = Node(w, "Own");
		item.m_Equip = Node(w, "Equip");
		item.m_Select = Node(w, "Select");
		item.m_Lock = Node(w, "Lock");
		item.m_Weapon = Node(w, "Weapon");
		item.m_Prompt = Node(w, "Prompt");
		return item.gameObject;
	}

	static GameObject HeroItemPrefab()
	{
		ZhiwawaItemScript item = Node<ZhiwawaItemScript>(null, "HeroItem");
		Transform h = item.transform;
		item.m_Select = Node(h, "Select");
		item.m_Character_Head = Node(h, "Head").transform;
		item.m_Equip = Node(h, "Equip");
		item.m_Lock = Node(h, "Lock");
		item.m_Prompt = Node(h, "Prompt");
		return item.gameObject;
	}

	static GameObject HeroModelPrefab()
	{
		JueseItemScript item = Node<JueseItemScript>(null, "HeroModel");
		item.hero_name = Label(item.transform, "Name");
		item.hero_root = Node(item.transform, "Root").transform;
		return item.gameObject;
	}

	static GameObject BuyBoxPrefab(string name)
	{
		ShopBuyItem box = Node<ShopBuyItem>(null, name);
		// Both buy box names get the same five labels.
		Labels(box.transform, "Gold", "Gem", "Price", "AdFree", "Tip");
		return box.gameObject;
	}
}
