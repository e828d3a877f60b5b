/*
 * Sets up and runs one battle. Awake spawns the hero from the selected HeroData and calls
 * LoadLevel, which fills the hero's four weapon slots, picks the music, builds a Quest with one
 * objective and adds one CharacterSpawner per spawner row. Start then caches scene objects,
 * subscribes the objectives and OnKillZombie to the shared EventBus, and starts a guide zone. The
 * static Instance, set in Awake, is how bullets and enemies reach the hero, the enemy list and the
 * camera effects. Back, Complete and a failed resurrection each call Clear before the stats panel
 * or a scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//这是游戏战斗场景控制脚本

public class BattleScene : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the BattleScene that wakes last is the one Instance returns.
	/// </summary>
	private static BattleScene _instance;
	public static BattleScene Instance { get {return _instance;} }
	public Camera uiCamera;
	/// <summary>
	/// Seconds since the kill window last reset. Update zeroes this and _slowEffectCounter each
	/// time it passes slowEffectTimeLimit.
	/// </summary>
	private float _slowEffectTimer;
	private int _slowEffectCounter;
	
	/// <summary>
	/// With these values, 5 kills inside one 0.2 s window trigger SlowAndZoomIn. The window runs on
	/// Update's fixed clock and is not restarted by each kill.
	/// </summary>
	private float slowEffectTimeLimit = .2f;
	private int slowEffectKillNum = 5;
	CameraShakeZoom _cameraShakeZoom;
	/// <summary>
	/// Saved by TogglePause on pausing, so a slow-motion scale that was running comes back on
	/// resume.
	/// </summary>
	private float _timeScale;
	private EventBus _eventBus = new EventBus();
	public EventBus EventBus { get { return _eventBus; } }
	
	public  Quest quest;
	public Transform enemiesRoot;
	
	public  Transform weaponBar;
	public Transform avatar; //主角头像
	public PriceIcon priceIcon; //金币宝石显示icon
	public GameObject lifeBar; //生命条预设
	public BossBlood _bossBlood; // boos 血条
	public GameObject buy_Ammo; // 购买子弹
	public GameObject missionComplete; // 任务完成 载具炸弹
	public BattlePausePanelController pausePanel; //暂停面板控制脚本
	public GameObject defenceIconPrefab; // 僵尸头顶信息图标
	/// <summary>
	/// Found by path in Start, and GetEnemies reads it, so GetEnemies must not be called before
	/// Start.
	/// </summary>
	private GameObject _enemies;
	public Hero hero; //主角
	public LevelData levelData; //所属关卡信息
	
	public bool isComplete; //是否 完成
	/// <summary>
	/// Lets ShowPlane place the mission-complete object only once.
	/// </summary>
	private bool isShowing; // 是否显示
	public BattleGo battleGo;// 战斗开始界面
	public Combo combo; //连击数
	
	private GameObject _damageEffect;
	private float _uiCanvasWidth;
	private float _uiCanvasHeight;
	public UILabel AmmoText; //弹药数量显示
	public BuyItem Medical; //购买医疗包
	public BuyItem Grenades; //购买手雷
	public Warning _warning; //血量警示

	/// <summary>
	/// -1 means no loot weapon, and GameOver then goes straight to the resurrection offer.
	/// </summary>
	public int LootWeaponID = -1; //战利品武器
	
	/// <summary>
	/// KillAllenemies sets this and isComplete before killing, so the deaths it causes feed no slow
	/// motion, combo or achievements.
	/// </summary>
	private bool KillAllenemiesFlag = false; //杀死所有敌人
	public BattleStatsPanelController statsPanel;
	public GameObject m_PanelGuide;
	
	void Awake()
	{
		_instance = this;
		isComplete = false;
		KillAllenemiesFlag = false;
		
		// create objects
		int heroID = GameRunningData.Instance.HeroId;
		HeroData heroData = DataManager.Heroes.GetObject(heroID);
		GameObject go = (GameObject)Instantiate(heroData.Prefab);
		go.SetActive(true);
		hero = go.GetComponent<Hero>();
		hero.lifeBar = lifeBar;
		hero.Init(null);
	   
		// Drag 100 stops the body almost at once when nothing pushes it, and zero gravity with a
		// fixed angle keeps the hero from falling or rotating.
		Rigidbody2D rigidBody = go.AddMissingComponent<Rigidbody2D>();
		rigidBody.drag = 100;
		rigidBody.fixedAngle = true;
		rigidBody.gravityScale = 0;
		
		Transform ava = ((GameObject)Instantiate(heroData.HeadPrefab)).transform;
		avatar.AttachChild(ava, true);
		foreach (UI2DSprite sprite in ava.GetComponentsInChildren<UI2DSprite>())
		{
			sprite.depth += 3;//必须大于3...
		}
		// Falls back to a scene search when the inspector field is empty. The hero is assigned
		// either way.
		if (statsPanel == null)
		{
		    statsPanel = UnityEngine.Object.FindObjectOfType<BattleStatsPanelController>();
		}
		statsPanel.hero = hero;
		LootWeaponID = -1;
		// camera
		Camera.main.GetComponent<CameraFollower>().target = go;
		_cameraShakeZoom = Camera.main.GetComponent<CameraShakeZoom>();
		
		// Runs inside Awake so that the quest, its objective and the spawners exist before Start
		// subscribes them.
		LoadLevel();
	}
	
	void LoadLevel()
	{
		levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		FindObjectOfType<CameraFollower>().rangeX = new Vector2(0, levelData.CameraRangeX);
		hero.moveRange.width = levelData.CameraRangeX + 6;
		hero.transform.position = new Vector3(levelData.StartX, -0.5f,0);
		hero.weaponIndex = -1;
		// Non-empty entries are packed into consecutive slots with full AmmoCapacity, and the
		// first filled slot becomes the active one. For example, [null, 12, 0, 7] gives slots [12,
		// 7, null, null] with weaponIndex 0.
		hero.weapons = new BattleWeapon[4];
		int index = 0;
		for (int i = 0; i < GameRunningData.Instance.Weapons.Length; i++)
		{
			BattleWeapon weapon = GameRunningData.Instance.Weapons[i];
			if (weapon == null || weapon.WeaponId == 0)
				continue;
			hero.weapons[index] = new BattleWeapon
			{
				WeaponId = weapon.WeaponId,
				Ammo = DataManager.Weapons.GetObject(weapon.WeaponId).AmmoCapacity
			};
			if (hero.weaponIndex < 0)
			{
				hero.weaponIndex = index;
			}
			index++;
		}
		// Later rules override earlier ones: a random track, then the track indexed by StreetId if
		// that index exists, then the boss track for Tjl levels.
		string audioFile = AudioManager.BattleBgMusicFilePath[UnityEngine.Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
		if (levelData.StreetId < AudioManager.BattleBgMusicFilePath.Length)
		{
			audioFile = AudioManager.BattleBgMusicFilePath[levelData.StreetId];
		}
		if (levelData.Type == DataTables.LevelDataType.Tjl)
		{
			audioFile = AudioManager.BossFilePath;
		}
		AudioManager.Instance.PlayMusic(audioFile, 0.5f);

		quest =  gameObject.AddComponent<Quest>();
		// The component is chosen by name, "QuestObjective_" plus QuestObjectiveType, so that type
		// must match an existing class name.
		QuestObjective objective = gameObject.AddComponent("QuestObjective_" + levelData.QuestObjectiveType) as QuestObjective;
		objective.target = levelData.QuestObjectiveTarget;
		objective.statusTextFormat = levelData.QuestStatusTextFormat;
		// A Kill objective's parameter is parsed as the zombie id, and int.Parse throws on
		// anything but a whole number.
		if (objective is QuestObjective_Kill)
		{
			(objective as QuestObjective_Kill).zombieId = int.Parse(levelData.QuestObjectiveParam);
		}
		quest.objectives = new [] { objective };
		quest.onFinish.Add(new EventDelegate(OnQuestFinish));
		List<LevelSpawnerData> spawners = DataManager.GetLevelSpawners(levelData.Id).Objects;
		foreach (LevelSpawnerData spawner in spawners)
		{
			CharacterSpawner spawnComponent = gameObject.AddComponent<CharacterSpawner>();
			spawnComponent.parent = enemiesRoot;
			spawnComponent.data = spawner;
		}

	}

	void Start ()
	{
		priceIcon.UpdatePrice();
		missionComplete.SetActive(false);
		isShowing = false;
		// Found by absolute hierarchy path, so renaming these objects breaks GetEnemies and
		// ShowDamageEffect.
		_enemies = GameObject.Find("/Enemies");
		_damageEffect = GameObject.Find("/UI Root/Effect_Damaged");
		_damageEffect.SetActive(false);
		// quest event
		if (quest != null)
		{
		    foreach (QuestObjective objective in quest.objectives)
		    {
		        EventBus.listeners += objective.OnEvent;
		    }
		}
		_uiCanvasWidth = Screen.width;
		_uiCanvasHeight = Screen.height;
		buy_Ammo.SetActive(false);
		EventBus.listeners += OnKillZombie;

		//Guide
		bool guidingMission = false;
		m_PanelGuide.SetActive (true);
		// 第一关开头没有引导
		if (levelData.Id == 0)
		{
			// Removing zone 2 makes the check below fail, so level 0 always requests guide zone 2.
			GameRunningData.Instance.FinishedGuideZoneID.Remove(2);
		}
		// When zone 2 is done, the first Boss, Escape or Survive objective picks zone 7, 5 or 6.
		// Other objective types start no guide.
		if (GameRunningData.Instance.FinishedGuideZoneID.Contains(2))
		{
			//任务2需要额外再触发
			foreach (QuestObjective objective in quest.objectives)
			{
				if (objective is QuestObjective_Boss)
				{
					guidingMission = GuideUIControler.m_pIns.StartGuideZoneByID(7);
					break;
				}
				else if(objective is QuestObjective_Escape)
				{
					guidingMission = GuideUIControler.m_pIns.StartGuideZoneByID(5);
					break;
				}
				else if(objective is QuestObjective_Survive)//生存的引导需要继续
				{
					guidingMission = GuideUIControler.m_pIns.StartGuideZoneByID(6);
					break;
				}
			}
		}
		else
		{
			guidingMission = GuideUIControler.m_pIns.StartGuideZoneByID(2);
		}
		// The panel stays on only when StartGuideZoneByID reported that a guide started.
		if (!guidingMission)
		{
			m_PanelGuide.SetActive(false);
		}
		//播放 开始音效
		AudioManager.PlaySound(AudioManager.MissionStartFilePath, 0.1f);
	}

	public Character[] GetEnemies()
	{
		return _enemies.GetComponentsInChildren<Character>();	
	}
	// 击杀敌人
	private void OnKillZombie(EventBus.EventType type, object param)
	{
		if (isComplete || KillAllenemiesFlag)
		{
			return;
		}
		// This shake runs for every event type that arrives here, not only for kills.
		ShakeScreen(0.05f, 0.2f);
		if (type == EventBus.EventType.KILL_CHARACTER)
		{
			_slowEffectCounter++;
			// The fifth kill in a window slows time to 0.2 and zooms 1.5x on the victim for 2 real
			// seconds, subject to the camera's cooldown.
			if (_slowEffectCounter >= slowEffectKillNum)
			{
				_slowEffectTimer = 0;
				_slowEffectCounter = 0;
				SlowAndZoomIn(0.2f, (param as Character).transform.position, 1.5f, 2f);
			}
			// combo
			if (param is Zombie)
			{
				GameRunningData.Instance.AchievementKill++;
				// defenceType 4 also counts toward AchievementBoss.
				if ((param as Zombie).defenceType == 4)
				{
					GameRunningData.Instance.AchievementBoss++;
				}
				combo.AddCombo();
			}
		}
	}
	
	public void ShowBuyAmmo(bool show, int Gems)
	{
		buy_Ammo.SetActive(show);
	}
	public void BuyAmmoSuccess()
	{
		buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("buy");
	}

	public void BuyAmmoShake()
	{
		buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("shake");
	}

	public void ShowDamageEffect()
	{
		StartCoroutine(ShowEffect(_damageEffect, 1));
		// Each of the last four overlay children shows with chance 1 - life/lifeMax. For example,
		// at 25 of 100 life, Random.value*100 > 25 holds 75% of the time. The overlay needs at
		// least four children.
		for (int i = 0; i < 4; i++)
		{
			GameObject effect = _damageEffect.transform.GetChild(_damageEffect.transform.childCount - 1 - i).gameObject;
			if (UnityEngine.Random.value * hero.lifeMax > hero.life)
			{
				// A random spot within a screen-sized box centred on the overlay.
				effect.transform.localPosition = new Vector3(UnityEngine.Random.Range(-_uiCanvasWidth * 0.5f, _uiCanvasWidth * 0.5f), UnityEngine.Random.Range(-_uiCanvasHeight * 0.5f, _uiCanvasHeight * 0.5f));
				StartCoroutine(ShowEffect(effect, .5f));
			}
			else
			{
				effect.SetActive(false);
			}
			
		}
	}

	IEnumerator ShowEffect(GameObject effect, float duration)
	{
		effect.SetActive(true);
		yield return new WaitForSeconds(duration);
		effect.SetActive(false);
		
	}

	public void ShakeScreen(float amplitude, float duration)
	{
		_cameraShakeZoom.ShakeScreen(amplitude, duration);
	}

	public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration)
	{
		_cameraShakeZoom.SlowAndZoomIn(timeScale, center, zoom, duration);
		
	}
	
	void Update()
	{
		// Counts scaled time, so the window lasts longer in real time during slow motion.
		_slowEffectTimer += Time.deltaTime;
		if (_slowEffectTimer > slowEffectTimeLimit)
		{
			_slowEffectTimer = 0;
			_slowEffectCounter = 0;
		}
	}

	/// <summary>
	/// Shared teardown for Back, Complete and a failed resurrection. It stops the music and this
	/// component's coroutines, including pending damage-effect hides.
	/// </summary>
	void Clear()
	{
		AudioManager.Instance.StopMusic();
		StopAllCoroutines();
		// make sure last weapon not release
	   hero.weapons[hero.weapons.Length - 1] = null;
	}
	
	public void OnQuestFinish()
	{
		AudioManager.PlaySound(AudioManager.MissionCompleteFilePath, 0.1f);
		// Finishing a boss objective kills the remaining zombies and marks the battle complete.
		foreach (QuestObjective objective in quest.objectives)
		{
		    if (objective is QuestObjective_Boss)
		    {
		        KillAllenemies(true);
		        break;
		    }
		}
		// 判断是否需要引导
		if (GameRunningData.Instance.isGuide && levelData.Id == 0
			&& !GameRunningData.Instance.FinishedGuideZoneID.Contains(12))
		{
			// Guide zone 12 takes the place of the mission-complete object on the first run of
			// level 0.
			GuideUIControler.m_pIns.StartGuideZoneByID(12);
		}
		else
		{
			ShowPlane(hero.transform.position.x);
		}
	}
	public void ShowPlane(float posx)
	{
		// Later calls do nothing once the object has been shown.
		if (isShowing) return;
		isShowing = true;
		missionComplete.transform.SetX(posx);
		missionComplete.SetActive(true);
	}
	public void TogglePause()
	{
		AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
		// A time scale of 0 means paused. Resuming restores the saved scale, e.g. 0.2 if the pause
		// came mid slow motion.
		if (Time.timeScale == 0)
		{
			Time.timeScale = _timeScale;
			pausePanel.gameObject.SetActive(false);
		}
		else
		{
			_timeScale = Time.timeScale;
			Time.timeScale = 0;
			pausePanel.gameObject.SetActive(true);
		}
	}
	
	public void Back()
	{
		Clear();
		// CurrLevel -1 returns to MainMenu, and any other value returns to the Level scene.
		if (GameRunningData.Instance.CurrLevel == -1)
		{
			Loading.Instance.ApplicationLoadLevel("MainMenu");
		}
		else
		{
			Loading.Instance.ApplicationLoadLevel("Level");
		}
		
	}
	public void Complete()
	{
		Clear();
		statsPanel.Show();
	}
	//游戏失败
	public void GameOver()
	{
		if (LootWeaponID != -1)
		{
			// The gift and the loot weapon are compared by Util.GetOriginalID, and the offer is
			// skipped if that id is already in WeaponsBuyFlag.
			GiftData gift = DataManager.GiftDatas.Objects.Find(o=>o.Type == Gift_Types.WUQI && Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(LootWeaponID) );
			if (gift != null && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(LootWeaponID)))
			{
				// Closing this offer through its callback ends the battle as a failed
				// resurrection.
				GiftUIControl.Instance.ShowWUQI(gift, 0, () => {
					CallbackBuyRseurrectionFailed(null);
				});
				return;
			}
		}
		GiftUIControl.Instance.ShowFUHUO( () => {
			CallbackBuyRseurrectionFailed(null);
		});
	}
	
	// 购买复活不成功
	public void CallbackBuyRseurrectionFailed (PayItem _item)
	{
		// Hides the hero and any mission-complete object before the stats panel shows.
		hero.gameObject.SetActive(false);
		if (missionComplete.activeSelf)
		{
			missionComplete.SetActive(false);
		}
		Clear();
		statsPanel.Show();
	}
	// 购买复活成功
	public void CallbackBuyRseurrectionSuccess(PayItem _item)
	{
		// After reviving, nearby live zombies are hit by box distance. defenceType 4 within 4x3 is
		// knocked back 2 and takes scale 0.1. Others within 1.5x1 die, and others within 3x2 are
		// knocked back 2 and take scale 0.2. Knockback always points away from the hero.
		hero.Resurrection();
		ShakeScreen(.1f, .6f);
		SlowAndZoomIn(.9f, hero.transform.position, 1.3f, .6f);
		Character[] enemies = GetEnemies();
		foreach (Character character in enemies)
		{
		    if (character.Dying) continue;
		    if (!(character is Zombie)) continue;
		    Vector3 dist = character.transform.position - hero.transform.position;
		    if (character.defenceType == 4)
		    {
		        if (Mathf.Abs(dist.x) <= 4 && Mathf.Abs(dist.y) <= 3)
		        {
		            if (hero.transform.position.x > character.transform.position.x)
		            {
		                character.Knockback(-2);
		            }
		            else
		            {
		                character.Knockback(2);
		            }
		            character.TakeDamageByScale(0.1f, 0);
		        }
		    }
		    else if (Mathf.Abs(dist.x) <= 1.5f && Mathf.Abs(dist.y) <= 1 )
		    {
		        character.Die();
		    }
		    else if (Mathf.Abs(dist.x) <= 3 && Mathf.Abs(dist.y) <= 2)
		    {
		        if (hero.transform.position.x > character.transform.position.x)
		        {
		            character.Knockback(-2);
		        }
		        else
		        {
		            character.Knockback(2);
		        }
		        character.TakeDamageByScale(0.2f, 0);
		    }
		}
	}
	
	
	/// <summary>
	/// Alpha rises 0.01 per fixed step, so the screen takes about 100 physics steps to turn fully
	/// red before the current scene reloads.
	/// </summary>
	IEnumerator FadeOut()
	{
		// if guiTexture is not set in the Inspector, get it by code
		GUITexture guiTex = uiCamera.guiTexture;
		if (guiTex == null)
		{
		   guiTex = uiCamera.gameObject.AddComponent<GUITexture>();
		}
	
		// if texture in guiTexture is not set in the Inspector, create a new 1x1 pixel texture by code
		if (guiTex.texture == null)
		{
			guiTex.texture = new Texture2D(1,1);
			guiTex.pixelInset = new Rect(-Screen.width * .5f, -Screen.height * .5f, Screen.width, Screen.height);
		}
		// start from a transparent red color
		Color c = new Color(1,0,0,0);
	
		// fade to red
		while (c.a < 1f)  
		{
			c.a += 0.01f;
			guiTex.color = c;
			yield return new WaitForFixedUpdate();
		}
		// reload the current scene
		Application.LoadLevel(Application.loadedLevel);
	}
	
	//金币和宝石
	public void AddGold(int value)
	{
		// Changes the shared total, then refreshes the icon so the display matches.
		GameRunningData.Instance.GoldSize += value;
		priceIcon.UpdatePrice();
	}
	
	public void AddGem(int value)
	{
		GameRunningData.Instance.GemSize += value;
		priceIcon.UpdatePrice();
	}

	IEnumerator AddTextNum(UILabel label, int value, float duration = 0.2f)
	{
		// The label must hold an integer. The shown number rises linearly, e.g. from 100 by 50
		// over 0.2 s it reads 125 at 0.1 s, and the last line sets the exact sum.
		int num = int.Parse(label.text);
		float t = 0;
		while (t < duration)
		{
			label.text = (num + (int)(value * t / duration)).ToString();
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		}
		
		label.text = (num + value).ToString();
	}

	public void KillAllenemies(bool onlyZombie)
	{
		// Both flags are set before any Die call, so OnKillZombie ignores the kill events this
		// loop produces.
		isComplete = true;
		KillAllenemiesFlag = true;
		Character[] enemies = GetEnemies();
		foreach (Character character in enemies)
		{
			if (character.Dying) continue;
			if (onlyZombie && !(character is Zombie)) continue;
			character.Die();
		}
	}
}
