/*
 * Holds the player's whole progress as one process-wide object and keeps it between sessions. The
 * first Instance access builds a default profile unless Load ran earlier. Load reads the
 * PlayerPrefs string, decrypts it with PGText.DecryptDES, Base64-decodes it and rebuilds the
 * object with BinaryFormatter. Save runs the same chain in reverse under the same key.
 * BinaryFormatter stores fields, so the auto-property backing fields are saved, while the two
 * volume properties live in their own PlayerPrefs keys outside this blob.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One equipped weapon slot, made of the weapon id and its remaining ammo; GameRunningData.Weapons
/// holds four of these, and empty slots are null.
/// </summary>
[System.Serializable]
public class BattleWeapon 
{
    public int _weaponId;
    [SerializeField]
    public int WeaponId
    {
        get { return _weaponId; }
        set { _weaponId = value; }
    }
    [SerializeField] 
    public int Ammo; 
}

[System.Serializable]
public class GameRunningData
{
    private static GameRunningData m_pIns = null;
    /// <summary>
    /// Creates a default-filled object on first access, so Load must run before anything touches
    /// Instance or the stored data is ignored.
    /// </summary>
    public static GameRunningData Instance
    {
        get
        {
            if (m_pIns == null)
            {
                if (m_pIns == null)
                {
                    m_pIns = new GameRunningData();
                }
            }
            return GameRunningData.m_pIns;
        }
    }

    /// <summary>
    /// Writes the static field rather than Instance, so call it after Load or an Instance access
    /// has set it up. If serialization fails, Serialize returns an empty string and that value is
    /// encrypted and stored in place of the previous save.
    /// </summary>
    public static void Save()
    {
        /*序列化成Binary，在Base64编码为字符串*/
        string str = Serialize<GameRunningData>(m_pIns);
        PlayerPrefs.SetString("GameRunningData", PGText.EncryptDES(str, "SAVE_KEY_PLACEHOLDER"));
    }

    public static void Load()
    {
        // Only fills an empty slot; once Instance has created or loaded an object, later calls do
        // nothing.
        if (m_pIns != null)
        {
            return;
        }
        string serializeString = PGText.DecryptDES(PlayerPrefs.GetString("GameRunningData"), "SAVE_KEY_PLACEHOLDER");
        // If the stored text is missing or unreadable, Desrialize returns null because it resets
        // obj to default before reading, and the next Instance access then creates a fresh default
        // object.
        m_pIns = Desrialize<GameRunningData>(m_pIns, serializeString);
        // A save that lists guide zone 2 as finished but not zone 3 is replaced with the result of
        // deserializing an empty payload; when that result is null, Instance falls back to
        // defaults.
        if (Instance.FinishedGuideZoneID.Contains(2) && !Instance.FinishedGuideZoneID.Contains(3))
        {
            m_pIns = Desrialize<GameRunningData>(m_pIns, string.Empty);
        }
    }

    /// <summary>
    /// 序列化对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>    
    private static string Serialize<T>(T obj)
    {
        try
        {
            IFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, obj);
            // Rewinds the stream after writing so the Read below copies the serialized bytes from
            // the start; without this, Read would begin at the end and copy nothing.
            stream.Position = 0;
            byte[] bs = new byte[stream.Length];
            stream.Read(bs, 0, bs.Length);
            stream.Flush();
            stream.Close();
            return Convert.ToBase64String(bs);
        }
        catch (Exception ex)
        {
            Debug.LogError("Load失败,原因:" + ex.Message);
            return string.Empty;
        }//序列化  
    }
    /// <summary>
    /// 反序列化对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="buf"></param>
    /// <returns></returns>
    private static T Desrialize<T>(T obj, string str)
    {
        try
        {
            // The incoming obj is overwritten at once, so the caller's value is never returned;
            // any exception leaves default(T), which is null for GameRunningData.
            obj = default(T);
            IFormatter formatter = new BinaryFormatter();
            byte[] bs = Convert.FromBase64String(str);
            MemoryStream stream = new MemoryStream(bs);
            obj = (T)formatter.Deserialize(stream);
            stream.Flush();
            stream.Close();
        }
        catch (Exception ex)
        {
            Debug.LogError("反序列化失败,原因:" + ex.Message);
        }
        return obj;//反序列化  
    }

    private int _GoldSize = 0;
    private int _GemSize = 0;
    private int _TJLSize = 0;

    /// <summary>
    /// Builds the starting profile. Hero 1 is owned and selected, and weapons 1 and 2 are owned and
    /// loaded into the first two of four slots with 100 ammo each, weapon 2 first. CurrLevel starts
    /// at -1, which GameUIControler treats as the first guide step. The three zero SlotTime entries
    /// are counted by its badge as three available spins.
    /// </summary>
    public GameRunningData()
    {
        LevelScore = new Dictionary<int, int>();
        ReceivedAchievement = new List<int>();
        DailyTask = new Dictionary<int, int>();
        ReceivedDaily = new List<int>();
        AchievementKill = 0;
        AchievementBoss = 0;
        AchievementPlayTime = 0;
        AchievementWeaponOwn = 0;
        AchievementWeaponUpgrades = 0;
        AchievementHeroUpgrades = 0;
        HeroId = 1;
        MedicalCount = 0;
        GrenadesCount = 0;
        NewWeaponUnlockedShow = new List<int>();
        NewHeroUnlockedShow = new List<int>();

        WeaponsBuyFlag = new List<int>();
        WeaponsBuyFlag.Add(1);
        WeaponsBuyFlag.Add(2);

        WeaponsUpgradesFlag = new Dictionary<int, int>();
        CharactersBuyFlag = new List<int>();
        CharactersBuyFlag.Add(1);
        HerosUpgradesFlag = new Dictionary<int, int>();
        GoldSize = 0;
        GemSize = 0;
        CurrLevel = -1;
        TJLScore = new List<int>();
        TJLSize = 0;
        ShowDailyAwards = 0;
        Last_Award_Which = 0;
        Weapons = new BattleWeapon[4]
        {
            new BattleWeapon(){WeaponId=2,Ammo=100},
            new BattleWeapon(){WeaponId=1,Ammo=100},
            null,
            null
        };
        SlotTime = new int[3];
        isGuide = true;
        
        FinishedGuideZoneID = new List<int>();

        LuckyGiftIsBuy = false;
        EffectiveUser = false;
        UniquePayingUser = false;
        // Stamps the local clock as text in month/day/year 24-hour form.
        m_ServerTime = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        WeaponFragments = new Dictionary<int, Fragment>();
        HeroFragments = new Dictionary<int, Fragment>();
        ADIsBuy = true;
    }

    /// <summary>
    /// Caps only the upper end: setting 150000000 stores 99999999, while negative values pass
    /// through unchanged.
    /// </summary>
    public int GoldSize
    {
        get { return _GoldSize; }
        set{
            if (value > 99999999)
            {
                value = 99999999;
            }
            _GoldSize = value;
        }
    }

    /// <summary>
    /// Same upper-only cap at 999999; for example 1200000 becomes 999999, and negatives are kept.
    /// </summary>
    public int GemSize
    {
        get { return _GemSize; }
        set{
            if (value > 999999)
            {
                value = 999999;
            }
            _GemSize = value;
        }
    }

    public int CurrLevel { get; set; }

    public List<int> TJLScore { get; set; }
    /// <summary>
    /// Capped at 5, so adding to a full count (5 + 10) still stores 5.
    /// </summary>
    public int TJLSize
    {
        get { return _TJLSize; }
        set
        {
            if (value > 5)
            {
                value = 5;
            }
            _TJLSize = value;
        }
    }

    public int ShowDailyAwards { get; set; }
    public bool DailyAwardsHasReceived { get; set; }
    public int Last_Award_Which { get; set; }

    /// <summary>
    /// 已领取List
    /// </summary>
    public List<int> ReceivedAchievement { get; set; }

    public int AchievementKill { get; set; }
    public int AchievementBoss { get; set; }
    public float AchievementPlayTime { get; set; }
    public int AchievementWeaponOwn { get; set; }
    public int AchievementWeaponUpgrades { get; set; }
    public int AchievementHeroUpgrades { get; set; }

    public Dictionary<int, int> DailyTask { get; set; }

    /// <summary>
    /// 转盘使用情况
    /// </summary>
    public int[] SlotTime { get;set;}

    /// <summary>
    /// 已领取List
    /// </summary>
    public List<int> ReceivedDaily { get; set; }

    /// <summary>
    /// Stored directly in PlayerPrefs under its own key with a default of 1, outside the serialized
    /// save; the setter writes only when the value differs from the stored one.
    /// </summary>
    public float musicVolume
    {
        get { return PlayerPrefs.GetFloat("Music", 1); }
        set
        {
            if (musicVolume != value)
            {
                PlayerPrefs.SetFloat("Music", value);
            }
        }
    }
    /// <summary>
    /// Same scheme as musicVolume, under the Sound key.
    /// </summary>
    public float soundVolume
    {
        get{return PlayerPrefs.GetFloat("Sound",1);}
        set
        {
            if (soundVolume != value)
            {
                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }

    /// <summary>
    /// 选择关卡页面各关卡所得分数，包括Normal和Elite
    /// </summary>
    public Dictionary<int, int> LevelScore { get; set; }

    /// <summary>
    /// 已展示武器图鉴列表
    /// </summary>
    public List<int> NewWeaponUnlockedShow { get; set; }
    public List<int> NewHeroUnlockedShow { get; set; }

    public List<int> WeaponsBuyFlag { get; set; }
    public Dictionary<int, int> WeaponsUpgradesFlag { get; set; }
    public Dictionary<int, int> HerosUpgradesFlag { get; set; }
    public List<int> CharactersBuyFlag { get; set; }


    public int StreetId { get; set; }
    public int LevelId { get; set; }

    public int HeroId { get; set; }
    public int HeroLevel { get; set; }

    public BattleWeapon[] Weapons { get; set; }

    public int GrenadesCount { get; set; }
    public int MedicalCount { get; set; }

    //是否开启引导
    public bool isGuide { get; set; }

    public List<int> FinishedGuideZoneID { get; set; }

    /// <summary>
    /// 是否购买了幻影武器礼包
    /// </summary>
    public bool LuckyGiftIsBuy { get; set; }
    public bool ADIsBuy { get; set; }

    /// <summary>
    /// 是否是有效付费用户（已经知道是付费用户了）
    /// </summary>
    public bool EffectiveUser { get; set; }
    /// <summary>
    /// 是否是唯一付费用户
    /// </summary>
    public bool UniquePayingUser { get; set; }

    /// <summary>
    /// 上次关卡游戏结果，True为胜利
    /// </summary>
    public bool LastResult { get; set; }
    public int BuyWeaponID { get; set; }

    public int BuyHeroID { get; set; }
    public Dictionary<int, Fragment> HeroFragments { get; set; }
    public Dictionary<int, Fragment> WeaponFragments { get; set; }

    public string m_ServerTime { get; set; }
}
