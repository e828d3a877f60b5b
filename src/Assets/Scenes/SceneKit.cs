using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene and prefab setup that the Unity project keeps as assets, written as code: helpers that build
/// objects with their names, components and the links the game's classes look up.
/// </summary>
public static class SceneKit
{
	public static GameObject Node(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}

	public static T Node<T>(Transform parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static UILabel Label(Transform parent, string name, string text = "")
	{
		UILabel label = Node<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>A button whose onClick calls method on target.</summary>
	public static UIButton Button(Transform parent, string name, MonoBehaviour target, string method)
	{
		UIButton button = Node<UIButton>(parent, name);
		if (target != null)
			button.onClick.Add(new EventDelegate(target, method));
		Label(button.transform, "Label", name);
		return button;
	}

	/// <summary>Labelled children; "Name:A,B" gives Name the children A and B.</summary>
	public static Transform Labels(Transform parent, params string[] names)
	{
		foreach (string entry in names)
		{
			string[] parts = entry.Split(':');
			UILabel label = Label(parent, parts[0]);
			if (parts.Length > 1)
				Labels(label.transform, parts[1].Split(','));
		}
		return parent;
	}

	/// <summary>A popup panel as GiftUIControl, DialogUIControl and SimpleDialog show them: a TweenScale on it.</summary>
	public static T Popup<T>(Transform parent, string name) where T : Component
	{
		GameObject go = Node(parent, name);
		go.AddComponent<TweenScale>().duration = 0.2f;
		return go.AddComponent<T>();
	}

	/// <summary>The panels GiftUIControl shows, by name, with the children each Show* looks up.</summary>
	static readonly Dictionary<string, string[]> giftLayouts = new Dictionary<string, string[]>
	{
		{ "FUBEN", new[] { "Grenade", "TJL", "Price" } },
		{ "DAOJV", new[] { "Grenade", "MedKit", "Price", "Tips" } },
		{ "XINSHOU", new[] { "Grenade", "MedKit", "Price:Original_Price,Present_Price" } },
		{ "XINREN", new[] { "Grenade", "MedKit" } },
		{ "FUHUO", new[] { "Grenade", "MedKit", "Price" } },
		{ "WUQI", new[] { "Gold", "Weapon:Root", "Price" } },
		{ "CHAOZHI", new[] { "Weapon:Root", "Hero:Root", "Price", "Tips" } },
		{ "HUANGJIN", new[] { "Weapon1:Own,Root", "Weapon2:Own,Root", "Hero1:Own,Root", "Hero2:Own,Root", "Price", "Tips" } },
	};

	/// <summary>A gift panel laid out as the gift named layout, with its Ok button and texts; hidden under a parent.</summary>
	public static GameObject GiftPanel(Transform parent, string name, string layout)
	{
		Transform panel = Labels(Node(parent, name).transform, giftLayouts[layout]);
		Button(panel, "Ok", null, null);
		Labels(panel, "Text1", "Text2", "Text3", "Text4");
		if (parent != null)
			panel.gameObject.SetActive(false);
		return panel.gameObject;
	}

	/// <summary>The services every scene has: the loading screen and the gift, buy and reward popups.</summary>
	public static void Services(Transform uiRoot)
	{
		Loading loading = Node<Loading>(uiRoot, "Loading");
		loading.TipsLabel = Label(loading.transform, "Tips");

		GiftUIControl gift = Popup<GiftUIControl>(uiRoot, "GiftUI");
		gift.Tip = Label(gift.transform, "Tip");
		gift.CloseButton = Button(gift.transform, "Close", gift, "OnCloseClick").gameObject;
		gift.OtherTransform = Node(gift.transform, "Other").transform;
		foreach (string layout in giftLayouts.Keys)
			GiftPanel(gift.OtherTransform, layout, layout);

		DialogUIControl dialog = Popup<DialogUIControl>(uiRoot, "Dialog");
		dialog.OtherTransform = Node(dialog.transform, "Other").transform;
		Transform fail = Labels(Node(dialog.OtherTransform, "Buy_Fail").transform, "Title", "tip1");
		Button(fail, "Ok", dialog, "OnOkClick");
		Transform weapon = Labels(Node(dialog.OtherTransform, "weapon").transform, "Title", "Text", "WeaponName", "Root", "RootHero");
		Button(weapon, "Ok", null, null);
		Button(weapon, "Close", dialog, "OnCloseClick");
		foreach (string buy in new[] { "BuyGold", "BuyGem" })
		{
			Transform panel = Labels(Node(dialog.OtherTransform, buy).transform, "Title", "Label", "Count", "Gem", "Ammo", "Ammo2:Label2");
			Inactive(panel.Find("Ammo").gameObject);
			Inactive(panel.Find("Ammo2").gameObject);
			Button(panel, "Ok", null, null);
			Button(panel, "Close", dialog, "OnCloseClick");
		}
		Transform dna = Labels(Node(dialog.OtherTransform, "DNADUIHUAN").transform, "Title", "Text");
		Button(dna, "Ok", null, null);
		Button(dna, "Close", dialog, "OnCloseClick");
		foreach (Transform child in new[] { fail, weapon, dna, dialog.OtherTransform.Find("BuyGold"), dialog.OtherTransform.Find("BuyGem") })
			child.gameObject.SetActive(false);

		SimpleDialog simple = Popup<SimpleDialog>(uiRoot, "SimpleDialog");
		simple.bg = Node<UI2DSprite>(simple.transform, "bg");
		simple.OtherTransform = Node(simple.transform, "Other").transform;
		Labels(simple.OtherTransform, "Gold", "Gem", "Grenade", "Medical", "CharacterFragment:Root", "WeaponFragment:Root,Which,BujianText",
			"Character:Root", "Weapon:Root", "TJL", "TJLOPEN");
	}
}
