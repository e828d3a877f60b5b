/*
 * Runs the end-of-battle result panel. Show awards up to three stars, adds play time and the
 * result to GameRunningData, clears pending buy IDs and activates either the win or the lose
 * sub-panel. PanelDownFinish and PanelScoreIconsDown are passed on to the win panel on a win; on a
 * loss the first may show a weapon gift and then the touch prompt. Continue is accepted only once
 * ShowOver is true, after 7 seconds, while time is paused or after ShowTouch. It then loads
 * MainMenu or Level.
 */
using UnityEngine;





public class BattleStatsPanelController : MonoBehaviour

{

    public static BattleStatsPanelController m_pIns;





    public Hero hero;

    public BattleStatsPanelWin _battleStatsPanelWin;

    public BattleStatsPanelLose _battleStatsPanelLose;





    public GameObject TouchText;



    private float ShowOverCoolDown;

    private bool ShowOver;

    private bool result;



    private int score;



    void Awake()

    {

        // Each Awake overwrites the reference, so the latest instance is used.
        m_pIns = this;

    }



    public void Show()

    {

        ShowOverCoolDown = 7;

        ShowOver = false;



        gameObject.SetActive(true);

        TouchText.SetActive(false);





        LevelData levelData = BattleScene.Instance.levelData;



        //将成绩转换为星星

        score = 0;

        // Each of the three checks, life ratio, play time and hit rate against the level's
        // targets, adds one star, giving 0 to 3. For example, ScoreTime 120 with PlayTime 95 earns
        // the time star.
        if (hero.life / hero.lifeMax >= levelData.ScoreLife)

        {

            score++;

        }

        if (hero.PlayTime <= levelData.ScoreTime)

        {

            score++;

        }

        if (hero.HitRate >= levelData.ScoreHitRate)

        {

            score++;

        }



        //累计生存时间

        GameRunningData.Instance.AchievementPlayTime += hero.PlayTime;



        // A win needs both a finished quest and a living hero; a dead hero loses even with the
        // quest finished.
        result = BattleScene.Instance.quest.isFinished && hero.life > 0;

        GameRunningData.Instance.LastResult = result;



        GameRunningData.Instance.BuyWeaponID = -1;

        GameRunningData.Instance.BuyHeroID = -1;



        _battleStatsPanelWin.gameObject.SetActive(result);

        _battleStatsPanelLose.gameObject.SetActive(!result);



        if (result)

        {

            AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f);

            _battleStatsPanelWin.Show(score);

        }

        else

        {

            AudioManager.PlaySound(AudioManager.GameLoseFilePath, 0.1f);

            _battleStatsPanelLose.Show();

        }

    }





    public void PanelDownFinish()
    {

        if (result)
        {

            _battleStatsPanelWin.PanelDownFinish();

        }

        else
        {

            //当前关卡武器奖励未曾获得过

            //要显示特效

            //此时特效盖住 touch text, 在特效掉落结束后激活
            if (BattleScene.Instance.LootWeaponID != -1)
            {
                // Both IDs pass through Util.GetOriginalID before comparison, and the gift shows
                // only if that weapon is not already in WeaponsBuyFlag.
                GiftData giftData = DataManager.GiftDatas.Objects.Find(o => o.Type == Gift_Types.WUQI && Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(BattleScene.Instance.LootWeaponID));
                if (giftData != null && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(BattleScene.Instance.LootWeaponID)))
                {
                    GiftUIControl.Instance.ShowWUQI(giftData, 1, null);
                }
            }

            // The touch prompt appears on every loss, whether or not a gift was shown.
            ShowTouch();

        }

    }





    //特效掉落结束，隐藏火箭，显示分数

    public void PanelScoreIconsDown()
    {

        if (result)
        {

            _battleStatsPanelWin.PanelScoreIconsDown();

        }

    }







    void Update()
    {
        ShowOverCoolDown -= Time.deltaTime;
        // At timeScale 0 deltaTime is 0 and the countdown stops, so a paused game is checked on
        // its own.
        if (Time.timeScale == 0 || ShowOverCoolDown < 0)
        {
            ShowOver = true;
        }

    }



    /// <summary>

    /// 来自UI页面的按钮

    /// </summary>

    public void OnClickContinue()

    {

        if (ShowOver)

        {

            AudioManager.Instance.StopMusic();

            // A CurrLevel of -1 goes back to MainMenu; any other value loads Level.
            if (GameRunningData.Instance.CurrLevel == -1)

            {

                Loading.Instance.ApplicationLoadLevel("MainMenu");

            }

            else

            {

                Loading.Instance.ApplicationLoadLevel("Level");

            }

        }

    }





    public void ShowTouch()

    {

        TouchText.SetActive(true);

        ShowOver = true;

        // Pausing time here also keeps Update setting ShowOver.
        Time.timeScale = 0f;

    }







    /// <summary>

    /// 来自UI页面的按钮

    /// </summary>

    public void OnBuyClick()

    {

        // Buying is handled only on the lose panel.
        if (!result)

        {

            _battleStatsPanelLose.OnBuyClick();

        }

    }

}
