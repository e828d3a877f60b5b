/*
 * A lazily created AudioManager survives scene loads and owns two AudioSources: a looping one for
 * music and one for one-shot sounds. Their volumes are read from GameRunningData in Awake and
 * written back there on each volume change. The static PlaySound overloads reach the sources
 * through Instance, and the throttled overload keeps the last play time of each path. PlayMusic
 * stops the current track, loads the new clip, and starts it at once or after a delay through
 * Invoke; StopMusic also cancels a start that is still pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Assigned only by the Instance getter, on first access.
	/// </summary>
	private static AudioManager _instance;

	public static string LogoBgMusicFilePath 		= "Sounds/Music/Logo";
	public static string MenuBgMusicFilePath 		= "Sounds/Music/Menu";
	public static string ShopBgMusicFilePath 		= "Sounds/Music/Shop";
	public static string SlotBgMusicFilePath 		= "Sounds/Music/Slot";
	public static string BossFilePath 				= "Sounds/Music/Boss";
	public static string[] BattleBgMusicFilePath 	= { "Sounds/Music/Battle1", "Sounds/Music/Battle2", "Sounds/Music/Battle3" };
	public static string[] ComboFilePath 			= { "Sounds/Combo/Combo0", "Sounds/Combo/Combo1", "Sounds/Combo/Combo2",
														"Sounds/Combo/Combo3", "Sounds/Combo/Combo4", "Sounds/Combo/Combo5" };
	public static string BackFilePath 				= "Sounds/UI/Back";
	public static string SelectFilePath 			= "Sounds/UI/Select";
	public static string PlayFilePath 				= "Sounds/UI/Play";
	public static string LogoFilePath 				= "Sounds/UI/Logo";
	public static string CloseDoorFilePath 			= "Sounds/UI/CloseDoor";
	public static string BuyWeaponFilePath 			= "Sounds/UI/BuyWeapon";
	public static string EquipRoleFilePath 			= "Sounds/UI/EquipRole";
	public static string EvoultionSuccessFilePath 	= "Sounds/UI/EvoultionSuccess";
	public static string GongXiFilePath 			= "Sounds/UI/GongXi";
	public static string WuXianFilePath 			= "Sounds/UI/WuXian";
	public static string GainGoldFilePath 			= "Sounds/UI/GainGold";
	public static string GainGemsFilePath 			= "Sounds/UI/GainGems";
	public static string GoldAddFilePath 			= "Sounds/UI/GoldAdd";
	public static string SpendGoldFilePath 			= "Sounds/UI/SpendGold";
	public static string EndSlotFilePath 			= "Sounds/UI/EndSlot";
	public static string BossDropGoldFilePath 		= "Sounds/UI/BossDropGold";
	public static string YouAreGreatFilePath 		= "Sounds/UI/YouAreGreat";
	public static string GameWinFilePath 			= "Sounds/Battle/GameWin";
	public static string GameLoseFilePath 			= "Sounds/Battle/GameLose";
	public static string GoFilePath 				= "Sounds/Battle/Go";
	public static string MissionStartFilePath 		= "Sounds/Battle/MissionStart";
	public static string MissionCompleteFilePath 	= "Sounds/Battle/MissionComplete";
	public static string warningFilePath 			= "Sounds/Battle/Warning";
	public static string boomFilePath 				= "Sounds/Battle/Boom";
	public static string ExplosionFilePath 			= "Sounds/Battle/Explosion";
	public static string healFilePath 				= "Sounds/Battle/Heal";
	public static string ResurrectionFilePath 		= "Sounds/Battle/Resurrection";
	public static string ZhenZuoFilePath 			= "Sounds/Battle/ZhenZuo";
	public static string ChongHuoFilePath 			= "Sounds/Battle/ChongHuo";
	public static string PickUpAmmoBoxFilePath 		= "Sounds/Battle/PickUpAmmoBox";
	public static string WeaponSwitchFilePath 		= "Sounds/Weapons/WeaponSwitch";

	private AudioSource music;
	private AudioSource sound;
	/// <summary>
	/// Maps each path to the Time.time of its last accepted throttled play; entries are never
	/// removed, so there is one per distinct path.
	/// </summary>
	private Dictionary<string, float> lastPlayed = new Dictionary<string, float>();

	public static AudioManager Instance
	{
		get{
			if(_instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				// AddComponent runs Awake before it returns, so both sources exist by the time the
				// getter hands out the instance.
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AudioManager>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		// Awake needs GameRunningData.Instance to be usable, since it seeds both volumes from it.
		music.volume = GameRunningData.Instance.musicVolume;
		sound = gameObject.AddComponent<AudioSource>();
		sound.volume = GameRunningData.Instance.soundVolume;
	}

	public static void PlaySound(string path)
	{
		// A missing resource loads as null, and the clip overload then plays nothing.
		if(!string.IsNullOrEmpty(path))
			PlaySound(Resources.Load<AudioClip>(path));
	}

	//the same sound is not played again within minInterval seconds
	public static void PlaySound(string path, float minInterval)
	{
		if(string.IsNullOrEmpty(path))
			return;
		float last;
		// With minInterval 0.1, a play at 2.00 followed by a call at 2.05 is skipped (0.05 < 0.1)
		// and leaves the stamp at 2.00; a call at 2.12 plays and records 2.12. The stamp is
		// written before the clip loads.
		if(Instance.lastPlayed.TryGetValue(path, out last) && Time.time - last < minInterval)
			return;
		Instance.lastPlayed[path] = Time.time;
		PlaySound(path);
	}

	public static void PlaySound(AudioClip clip)
	{
		// A sound volume of 0 mutes by skipping the call entirely; the music volume has no effect
		// here.
		if(clip != null && Instance.sound.volume > 0)
			Instance.sound.PlayOneShot(clip);
	}

	public void PlayMusic(string path)
	{
		PlayMusic(path, 0);
	}

	//the music starts after delay seconds
	public void PlayMusic(string path, float delay)
	{
		// Stopping first cancels any pending StartMusic, so a delayed start left from an earlier
		// call cannot start this clip early.
		StopMusic();
		music.clip = Resources.Load<AudioClip>(path);
		if(delay > 0)
			Invoke("StartMusic", delay);
		else
			StartMusic();
	}

	void StartMusic()
	{
		// The guard keeps a clip that is already playing from restarting, and does nothing when
		// the load gave null.
		if(music.clip != null && !music.isPlaying)
			music.Play();
	}

	//also cancels a delayed start still pending
	public void StopMusic()
	{
		CancelInvoke("StartMusic");
		music.Stop();
	}

	public void UpdateMusicVolume(float volume)
	{
		GameRunningData.Instance.musicVolume = volume;
		music.volume = volume;
	}

	public void UpdateSoundVolum(float volume)
	{
		GameRunningData.Instance.soundVolume = volume;
		sound.volume = volume;
	}
}
