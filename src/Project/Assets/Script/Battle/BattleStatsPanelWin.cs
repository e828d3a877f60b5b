/*
 * Shows the level-complete result and animates it. Show(score) finds the reward row and splits it
 * into a base part and an extra part. It credits gold on every win but gems only on a first clear,
 * updates best scores or cleared sets and daily task counters, rolls hero and weapon fragment
 * drops, and saves. PanelDownFinish later runs AnimResultUI, which counts the labels up from the
 * fields Show filled, so Show must run first. The coroutine then opens a gift popup or the end
 * slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗结束成功关卡结算界面
/// </summary>
public class BattleStatsPanelWin : MonoBehaviour
{
    public UILabel lifeLabel;
    public UILabel timeLabel;
    public UILabel hitRateLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;
    public Transform scoreIcons;
    public BattleStatsPanelEndSlot endSlot;
    public Transform WeaponFragment;
    public Transform HeroFragment;

    /// <summary>
    /// Indexed directly by score, so score must be 0 to 3; index 3 ("S") is the top grade, and any
    /// other value throws.
    /// </summary>
    private static string[] SCORE_NAMES = { "C", "B", "A", "S" };
    /// <summary>
    /// The extra amounts are the difference between this score's reward row and the score-0 row;
    /// they stay 0 for score 0.
    /// </summary>
    private int extraGold = 0;
    private int extraGem = 0;
    private int baseRewardGold;
    private int baseRewardGem;
    private LevelData levelData;
    private int score;

    /// <summary>
    /// 根据关卡通关情况显示成功界面的星级、奖励金币、钻石、零件
    /// </summary>
    /// <param name="_score"></param>
    public void Show(int _score)
    {
        score = _score;

        endSlot.gameObject.SetActive(false);
        // Activates the grade icon child whose name matches the score, e.g. score 2 shows the
        // child named "A".
        scoreIcons.SetChildActive(SCORE_NAMES[score]);

        levelData = BattleScene.Instance.levelData;

        LevelRewardData overall = null;
        // Tjl levels take the first reward row for the level whatever the score; other levels need
        // a row matching both level and score.
        if (levelData.Type == DataTables.LevelDataType.Tjl)
        {
            overall = DataManager.LevelRewads.Objects.Find(r => { return r.LevelId == levelData.Id; });
        }
        else
        {
            overall = DataManager.LevelRewads.Objects.Find(r => { return r.LevelId == levelData.Id && r.Score == score; });
        }
        // With no row, the method returns before any currency, score or save changes, so the
        // animation would run on stale fields.
        if (overall == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }

        // Example: the score-2 row gives 300 gold and the score-0 row gives 200, so base is 200
        // and extra is 100. Non-Tjl levels need a score-0 row here, because basic is read without
        // a null check.
        if (score > 0)
        {
            LevelRewardData basic = null;
            if (levelData.Type == DataTables.LevelDataType.Tjl)
            {
                basic = DataManager.LevelRewads.Objects.Find(r => { return r.LevelId == levelData.Id; });
            }
            else
            {
                basic = DataManager.LevelRewads.Objects.Find(r => { return r.LevelId == levelData.Id && r.Score == 0; });
            }
            baseRewardGold = basic.Gold;
            baseRewardGem = basic.Gem;
            extraGold = overall.Gold - basic.Gold;
            extraGem = overall.Gem - basic.Gem;
        }
        else
        {
            baseRewardGold = overall.Gold;
            baseRewardGem = overall.Gem;
            extraGold = 0;
            extraGem = 0;
        }

        // The full gold total is added on every win, including replays; only gems are limited to
        // first clears below.
        GameRunningData.Instance.GoldSize += overall.Gold;

        if (levelData.Type == DataTables.LevelDataType.Quest)
        {
            // A first clear is a level id above CurrLevel: it advances CurrLevel and grants gems.
            // On replays the gem fields are zeroed so the animation shows no gems.
            if (levelData.Id > GameRunningData.Instance.CurrLevel)
            {
                GameRunningData.Instance.CurrLevel = levelData.Id;
                GameRunningData.Instance.GemSize += overall.Gem;
            }
            else
            {
                baseRewardGem = 0;
                extraGem = 0;
            }

            int originalScore;
            // Keeps the best score only, e.g. a stored 3 is not lowered by a later 1.
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out originalScore))
            {
                if (originalScore < score)
                {
                    GameRunningData.Instance.LevelScore[levelData.Id] = score;
                }
            }
            else
            {
                GameRunningData.Instance.LevelScore.Add(levelData.Id, score);  
            }

            int count;
            int whichType = -1;
            // The objective string maps to a DailyTask key, and the counter is bumped only when
            // that key already exists; unknown objectives leave whichType at -1 and nothing
            // changes.
            if (levelData.QuestObjectiveType.Equals("Kill"))
            {
                whichType = 8;
            }
            else if (levelData.QuestObjectiveType.Equals("Escape"))
            {
                whichType = 9;
            }
            else if (levelData.QuestObjectiveType.Equals("Survive"))
            {
                whichType = 10;
            }
            if (whichType != -1 && GameRunningData.Instance.DailyTask.TryGetValue(whichType, out count))
            {
                GameRunningData.Instance.DailyTask[whichType] = count + 1;
            }
        }
        else
        {
            // TJLScore works as the set of cleared Tjl level ids, so gems are granted only on the
            // first win of each level.
            if (GameRunningData.Instance.TJLScore.Contains(levelData.Id))
            {
                baseRewardGem = 0;
                extraGem = 0;
            }
            else
            {
                GameRunningData.Instance.TJLScore.Add(levelData.Id);
                GameRunningData.Instance.GemSize += overall.Gem;
            }
        }
        #region loot HeroFramgent
        // Old icons under Root are destroyed first so repeat showings do not stack them. The drop
        // needs a nonzero fragment id and Random.value below the probability, e.g. 0.3 drops about
        // 30% of the time. The item is granted before it is displayed.
        Transform heroFragmentTransform = HeroFragment.FindChild("Root");
        heroFragmentTransform.DestroyAllChild();
        if (overall.LootHeroFragment != 0 && UnityEngine.Random.value < overall.LootHeroFragmentProbability)
        {
            //获得英雄零件
            Util.GetItem(Item_Type.CharacterFragment, overall.LootHeroFragment, overall.LootHeroFragmentAmount, true);
            HeroFragment.gameObject.SetActive(true);
            HeroFragment.FindChild("DNA").gameObject.SetActive(true);
            HeroFragment.FindChild("Lock").gameObject.SetActive(false);
            HeroData hero = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(overall.LootHeroFragment));
            GameObject LootHero = Instantiate(hero.HeadPrefab) as GameObject;
            Transform LootHeroTransform = LootHero.transform;
            heroFragmentTransform.AttachChild(LootHeroTransform);
            foreach (UI2DSprite sprite in LootHeroTransform.GetComponentsInChildren<UI2DSprite>())
            {
                // Raising depth by 2 keeps the instantiated icon drawn over the panel's own
                // sprites.
                sprite.depth += 2;
            }
        }
        else
        {
            HeroFragment.gameObject.SetActive(false);
        }
        #endregion
        #region loot WeaponFragment
        Transform weaponFragmentTransform = WeaponFragment.FindChild("Root");
        weaponFragmentTransform.DestroyAllChild();
        if (overall.LootWeaponFragment != 0 && UnityEngine.Random.value < overall.LootWeaponFragmentProbability)
        {
            //获得武器零件
            Util.GetItem(Item_Type.WeaponFragment, overall.LootWeaponFragment, overall.LootWeaponFragmentAmount, true);
            WeaponFragment.gameObject.SetActive(true);
            WeaponFragment.FindChild("Lock").gameObject.SetActive(false);
            // Activates the Sprite child named after the fragment index that
            // FragmentUtils.GetWhichFragment returns.
            WeaponFragment.FindChild("Sprite").SetChildActive(FragmentUtils.GetWhichFragment(overall.LootWeaponFragment).ToString());
            WeaponData weaponData = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(overall.LootWeaponFragment));
            GameObject LootWeapon = Instantiate(weaponData.IconPrefab) as GameObject;
            Transform LootWeaponTransform = LootWeapon.transform;
            weaponFragmentTransform.AttachChild(LootWeaponTransform);
            foreach (UI2DSprite sprite in LootWeaponTransform.GetComponentsInChildren<UI2DSprite>())
            {
                sprite.depth += 2;
            }
        }
        else
        {
            WeaponFragment.gameObject.SetActive(false);
        }
        #endregion

        // Persists all currency, level and drop changes in one save after they are made.
        GameRunningData.Save();

        CollectInfoManager.LevelComplete(new string[] { levelData.Id.ToString() });
    }

    /// <summary>
    /// 当结算界面换下来完成后，开始结算动画
    /// </summary>
    public void PanelDownFinish()
    {
        // Starting this before Show has filled the reward fields would animate zeros.
        StartCoroutine(AnimResultUI());
    }

    public void PanelScoreIconsDown()
    {
        AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f);
        // Score 3 ("S") adds a second voice clip on top of the usual sound.
        if (score > 2)
        {
            AudioManager.PlaySound(AudioManager.YouAreGreatFilePath, 0.1f);
        }
    }

    /// <summary>
    /// 结算动画
    /// </summary>
    /// <returns></returns>
    IEnumerator AnimResultUI()
    {
        #region Base Reward
        // 30 steps of 0.03 s each count every label up from zero, each step adding 1/30 of the
        // target, e.g. 300 gold rises 10 per step.
        int showNum = 30;
        float Show_Hp = 0f;
        float Show_Kill = 0f;
        float Show_Time = 0f;
        float Show_BaseRewardGold = 0f;
        float Show_BaseRewardGem = 0f;
        float HpRatio = BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax / showNum;
        float KillRatio = BattleStatsPanelController.m_pIns.hero.HitRate / showNum;
        float TimeRatio = BattleStatsPanelController.m_pIns.hero.PlayTime / showNum;
        float BaseRewardGoldRatio = (float)baseRewardGold / showNum;
        float BaseRewardGemRatio = (float)baseRewardGem / showNum;
        while (showNum > 0)
        {
            Show_Hp += HpRatio;
            Show_Kill += KillRatio;
            Show_Time += TimeRatio;
            Show_BaseRewardGold += BaseRewardGoldRatio;
            Show_BaseRewardGem += BaseRewardGemRatio;
            this.hitRateLabel.text = Util.ToPercentage(Show_Kill);
            this.timeLabel.text = Util.ToTimeMinutes(Show_Time);
            this.lifeLabel.text = Util.ToPercentage(Show_Hp);
            this.coinLabel.text = (int)Show_BaseRewardGold + string.Empty;
            this.gemLabel.text = (int)Show_BaseRewardGem + string.Empty;
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath);
            yield return new WaitForSeconds(0.03f);
        }
        // Float accumulation can end slightly off, so the exact final values are written after the
        // loop.
        this.hitRateLabel.text = Util.ToPercentage(BattleStatsPanelController.m_pIns.hero.HitRate);
        this.timeLabel.text = Util.ToTimeMinutes(BattleStatsPanelController.m_pIns.hero.PlayTime);
        this.lifeLabel.text = Util.ToPercentage(BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax);
        this.coinLabel.text = baseRewardGold.ToString();
        this.gemLabel.text = baseRewardGem.ToString();
        #endregion

        // A one-second pause, then a 20-step bonus count runs only if either extra is positive.
        // For example extraGold 100 shows "200+5", "200+10" and so on up to "200+100".
        yield return new WaitForSeconds(1.0f);
        #region Bonus
        if (extraGold > 0 || extraGem > 0)
        {
            showNum = 20;
            float Show_extraGold = 0f;
            float Show_extraGem = 0f;
            float extraGoldRatio = (float)extraGold / showNum;
            float extraGemRatio = (float)extraGem / showNum;
            while (showNum > 0)
            {
                Show_extraGold += extraGoldRatio;
                Show_extraGem += extraGemRatio;
                this.coinLabel.text = baseRewardGold + ((int)Show_extraGold > 0 ? "+" + ((int)Show_extraGold) : string.Empty);
                this.gemLabel.text = baseRewardGem + ((int)Show_extraGem > 0 ? "+" + ((int)Show_extraGem) : string.Empty);

                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath);
                yield return new WaitForSeconds(0.03f);
                
            }
        }
        // These lines run even without a bonus, and then leave plain base numbers with no "+"
        // part.
        this.coinLabel.text = baseRewardGold + (extraGold > 0 ? "+" + extraGold : string.Empty);
        this.gemLabel.text = baseRewardGem + (extraGem > 0 ? "+" + extraGem : string.Empty);

        #endregion
        //弹出新人礼包
        if(levelData.Id==0)
        {
            // Level 0 opens the newcomer gift and never calls ShowEndSlot from this path.
            GiftUIControl.Instance.ShowXINREN();
        }
        //弹出武器礼包
        else if (BattleScene.Instance.LootWeaponID!=-1)
        {
            // Matches a WUQI gift whose Gift1ExtraData has the same original id as the looted
            // weapon. The gift shows only if that weapon is not owned, and ShowEndSlot is deferred
            // to the gift's close callback.
            GiftData _WeaponGiftData = DataManager.GiftDatas.Objects.Find(o => { return o.Type == Gift_Types.WUQI && Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(BattleScene.Instance.LootWeaponID); });

            if (_WeaponGiftData != null && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(BattleScene.Instance.LootWeaponID)))
            {
                GiftUIControl.Instance.ShowWUQI(_WeaponGiftData, 1, () => {
                    ShowEndSlot();
                });
            }
            else
            {
                ShowEndSlot();
            }
        }
        else
        {
            ShowEndSlot();
        }
    }

    private void ShowEndSlot()
    {
        // Tjl levels hand control to the controller's ShowTouch; other levels run the end slot for
        // this level id.
        if (levelData.Type == DataTables.LevelDataType.Tjl)
        {
            BattleStatsPanelController.m_pIns.ShowTouch();
        }
        else
        {
            endSlot.Show(levelData.Id);
        }
    }
}
