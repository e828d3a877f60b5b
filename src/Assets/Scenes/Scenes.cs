using UnityEngine;
using static SceneKit;

/// <summary>
/// The game's scenes and prefabs (the Unity project's Logo, MainMenu, Level and Battle scenes and its Resources
/// prefabs), in their plainest working form, and their registration in the build order.
/// </summary>
public static partial class Scenes
{
	/// <summary>Unity's build settings: the scenes in order (the first is loaded at start) and the prefabs.</summary>
	public static void Register()
	{
		Host.RegisterScene("Logo", Logo);
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("Level", Level);
		Host.RegisterScene("Battle", Battle);
		RegisterPrefabs();
		// the project's layer collision matrix: bullets pass through their own side
		Physics2D.IgnoreLayerCollision(HeroLayer, HeroBulletLayer);
		Physics2D.IgnoreLayerCollision(HeroBulletLayer, HeroBulletLayer);
		Physics2D.IgnoreLayerCollision(HeroBulletLayer, EnemyBulletLayer);
		Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyBulletLayer);
		Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyBulletLayer);
	}

	const int HeroLayer = 8, EnemyLayer = 9, HeroBulletLayer = 10, EnemyBulletLayer = 11;

	static partial void RegisterPrefabs();

	static void Logo()
	{
		LogoGUI logo = Node<LogoGUI>(null, "Logo");
		logo.logos = new Texture[] { Resources.Load<Texture>("Textures/Logo") };
		logo.nextSceneName = "MainMenu";
	}

	/// <summary>NGUI's root: one UI unit a pixel of a 720 pixel high screen, seen by the UI camera.</summary>
	static Transform UIRoot()
	{
		Transform root = Node(null, "UI Root").transform;
		root.localScale = Vector3.one * (2f / 720);
		Camera camera = Node<Camera>(root, "Camera");
		camera.orthographicSize = 1;
		camera.gameObject.AddComponent<UICamera>();
		return root;
	}

	static void MainMenu()
	{
		Transform root = UIRoot();
		MainmenuUIControler menu = Node<MainmenuUIControler>(root, "MainMenu");
		Transform m = menu.transform;
		Button(m, "Start", menu, "Invoke_StartGame");
		UIButton gift = Button(m, "Gift", menu, "OnClick_Gift");
		gift.gameObject.AddComponent<UILabel>();
		menu.Gift = gift.gameObject;
		Button(m, "ExitButton", menu, "Invoke_Exit");
		Button(m, "QuitButton", menu, "NewExit");
		Button(m, "MoreApps", menu, "OpenURL");
		menu.TousuButton = Button(m, "TousuButton", menu, "Invoke_Tousu").gameObject;

		SetUIControler setting = Node<SetUIControler>(root, "Setting");
		Button(m, "SettingButton", setting, "Init_Setting");
		Transform s = setting.transform;
		setting.MusicCtrl = Button(s, "MusicCtrl", setting, "OnMusicClick").transform;
		Node(setting.MusicCtrl, "MON");
		Node(setting.MusicCtrl, "MOFF");
		setting.SoundCtrl = Button(s, "SoundCtrl", setting, "OnSoundClick").transform;
		Node(setting.SoundCtrl, "SON");
		Node(setting.SoundCtrl, "SOFF");
		setting.aboutButton = Button(s, "AboutButton", setting, "Invoke_OpenAbout").gameObject;
		setting.aboutPanel = Node(s, "About");
		Button(setting.aboutPanel.transform, "Close", setting, "Invoke_CloseAbout");
		Button(s, "Back", setting, "Invoke_Setting_Back");
		menu.Setting = setting.gameObject;

		ExitUIControler exit = Node<ExitUIControler>(root, "Exit");
		Button(exit.transform, "Ok", exit, "Exit");
		Button(exit.transform, "Back", exit, "Invoke_Exit_Back");
		menu.Exit = exit.gameObject;

		menu.Tousu = Labels(Node(root, "Tousu").transform, "Text1", "Text2", "Text3", "Text4").gameObject;
		Button(menu.Tousu.transform, "Back", menu, "Invoke_Tousu_Back");

		Services(root);
		Managers();
	}

	/// <summary>The persistent managers; their duplicate guards keep one when MainMenu is entered again.</summary>
	static void Managers()
	{
		PGIAPManager iap = Node<PGIAPManager>(null, "PGIAPManager");
		iap.payChannel = PAY_CHANNEL.PC_MM_WEAK;
		Node<CollectInfoManager>(null, "CollectInfoManager");
		Node<ServerTime>(null, "ServerTime");
	}

}
