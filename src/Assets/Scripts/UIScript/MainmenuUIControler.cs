/*
 * Runs the main menu. Awake loads the saved GameRunningData before Start reads it to show or hide
 * the gift offer. The buttons open the complaint texts, show gifts, play sounds or exit through
 * PGIAPManager. Starting the game runs the Sound coroutine: it shows the loading screen, resets
 * the purchase ids, and after a short delay loads Battle or Level depending on CurrLevel. ExitFlag
 * turns exit into two presses when gifts are offered.
 */
using UnityEngine;
using System.Collections;

public class MainmenuUIControler : MonoBehaviour
{
    public static MainmenuUIControler m_pIns;
    public GameObject Gift;
    public GameObject Setting;
    public GameObject Exit;
    public GameObject Tousu;
    public GameObject TousuButton;

    void Awake()
    {
        m_pIns = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        GameRunningData.Load();
    }

    // Use this for initialization
    void Start()
    {
        Gift.GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, DataManager.GetBuyDataByID(9).Price);
        // The gift offer appears only when CurrLevel is not -1 and the lucky gift has not been
        // bought.
        Gift.SetActive(GameRunningData.Instance.CurrLevel != -1 && !GameRunningData.Instance.LuckyGiftIsBuy);
        Setting.SetActive(false);
        Exit.SetActive(false);
        Tousu.SetActive(false);

        AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0);
        ExitFlag = false;

        TousuButton.SetActive(PGIAPManager.sharedInstance.TelDeclaration == 1);
    }

    public void Invoke_StartGame()
    {
        CollectInfoManager.Defined_Login();
        StartCoroutine(Sound());
    }

    public void Invoke_Tousu()
    {
        Tousu.SetActive(true);
        // Labels are matched by the child names Text1 to Text4; other children are left unchanged.
        for (int i = 0; i < Tousu.transform.childCount; i++)
        {
            Transform child = Tousu.transform.GetChild(i);
            if (child.name.Equals("Text1"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText1;
            }
            else if (child.name.Equals("Text2"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText2;
            }
            else if (child.name.Equals("Text3"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText3;
            }
            else if (child.name.Equals("Text4"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText4;
            }
        }
    }

    public void Invoke_Tousu_Back()
    {
        Tousu.SetActive(false);
    }

    public bool ExitFlag = false;

    public void Invoke_Exit()
    {
        // With ShowOpenGift 1 and CurrLevel not -1, the first press shows a gift and sets
        // ExitFlag, and the second press exits. If the lucky gift is already bought and
        // ShowHUANGJIN returns null, the game exits on the first press.
        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            if (GameRunningData.Instance.CurrLevel == -1 || ExitFlag)
            {
                PGIAPManager.sharedInstance.Exit();
                ExitFlag = false;
            }
            else
            {
                ExitFlag = true;
                if (!GameRunningData.Instance.LuckyGiftIsBuy)
                {
                    GiftUIControl.Instance.ShowXINSHOU();
                }
                else if (GiftUIControl.Instance.ShowHUANGJIN(null) == null)
                {
                    PGIAPManager.sharedInstance.Exit();
                    ExitFlag = false;
                }
            }
        }
        else
        {
            PGIAPManager.sharedInstance.Exit();
        }
    }

    public void OnClick_Gift()
    {
        // Cleared so that a gift opened from this button does not count as the first exit press.
        ExitFlag = false;
        GiftUIControl.Instance.ShowXINSHOU();
    }

    public void OnClick_MoreApps()
    {
    }

    public void PlaySound(string soundPath)
    {
        // Maps short keys to sound files at volume 0.1; any other non-null key plays nothing.
        if (!string.IsNullOrEmpty(soundPath) && soundPath.Equals("Gun1"))
        {
            AudioManager.PlaySound("Sounds/Weapons/Fire/Desert_Eagle", 0.1f);
        }
        else if (soundPath.Equals("Gun2"))
        {
            AudioManager.PlaySound("Sounds/Weapons/Fire/MK46", 0.1f);
        }
        else if (soundPath.Equals("Gun3"))
        {
            AudioManager.PlaySound("Sounds/Weapons/Fire/Barrett", 0.1f);
        }
        else if (soundPath.Equals("Play"))
        {
            AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f);
        }
        else if (soundPath.Equals("Logo"))
        {
            AudioManager.PlaySound(AudioManager.LogoFilePath, 0.1f);
        }
    }

    public void OpenURL()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }

    IEnumerator Sound()
    {
        m_pIns = null;

        // With an empty name the loading screen appears now, but no scene load starts until after
        // the delay.
        Loading.Instance.ApplicationLoadLevel(string.Empty);

        GameRunningData.Instance.LastResult = true;
        GameRunningData.Instance.BuyWeaponID = -2;
        GameRunningData.Instance.BuyHeroID = -2;

        AudioManager.PlaySound(AudioManager.SelectFilePath);

        // The scene load starts 0.3 s after the select sound.
        yield return new WaitForSeconds(0.3f);

        // A CurrLevel of -1 goes straight into Battle level 0, with the music stopped and one
        // medical item and one grenade; any other value opens the Level scene.
        if (GameRunningData.Instance.CurrLevel == -1)
        {
            GameRunningData.Instance.LevelId = 0;
            CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
            AudioManager.Instance.StopMusic();

            GameRunningData.Instance.MedicalCount = 1;
            GameRunningData.Instance.GrenadesCount = 1;

            Loading.Instance.ApplicationLoadLevel("Battle");
        }
        else
        {
            Loading.Instance.ApplicationLoadLevel("Level");
        }
    }

    public void NewExit()
    {
        // When CurrLevel is -1 the game exits directly; otherwise the Exit panel is shown.
        if (GameRunningData.Instance.CurrLevel != -1)
        {
            Exit.SetActive(true);
        } else
        {
            PGIAPManager.sharedInstance.Exit();
        }
    }
}
