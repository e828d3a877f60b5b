/*
 * Builds the entry lists for the medal screen. Achievements are read in table order, and each run
 * of adjacent entries sharing a Category shows entries only up to its first unfinished one. Daily
 * tasks store a baseline value when drawn, so progress is growth since the draw. Each builder sets
 * Progress, using -100 for finished entries, and returns the finished ones first, then the
 * unfinished, each in table order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalControler
{
    public static List<AchievementData> GetAllAchievementDataShouldShow()
    {
        List<AchievementData> _IDListLocked = new List<AchievementData>();
        List<AchievementData> _IDListNotLocked = new List<AchievementData>();
        
        List<AchievementData> _AchievementDataList = DataManager.Achievements.Objects;
        
        int _flag = -1;
        bool _isLock = false;
        for (int i = 0; i < _AchievementDataList.Count; i++) {
            AchievementData _achievementData = _AchievementDataList [i];
           
            // Claimed entries are dropped before the lock check, so they never block the rest of
            // their category.
            if (GameRunningData.Instance.ReceivedAchievement.Contains (_achievementData.Id))
                continue;
            // A new Category clears the lock. Inside a run, once an unfinished entry is found,
            // later entries are skipped: with targets 10, 50 and 100 and 60 kills, the first two
            // finish and 100 shows Progress 60.
            if (_flag != _achievementData.Category) {
                _isLock = false;
                _flag = _achievementData.Category;
            } else if (_isLock) {
                continue;
            }
            
            int achievementValue = 0;
            switch ((AchievementType)_achievementData.Category) {
            case AchievementType.Kill:
            achievementValue = GameRunningData.Instance.AchievementKill;
            break;
            case AchievementType.Boss:
            achievementValue = GameRunningData.Instance.AchievementBoss;
            break;
            case AchievementType.PlayTime:
            // Integer division by 60 truncates, so a stored 150 gives 2.
            achievementValue = (int)(GameRunningData.Instance.AchievementPlayTime / 60);
            break;
            case AchievementType.Day:
            achievementValue = GameRunningData.Instance.CurrLevel;
                break;
            case AchievementType.WeaponOwn:
                achievementValue = GameRunningData.Instance.AchievementWeaponOwn + 2;
                break;
            case AchievementType.WeaponUpgrades:
                achievementValue = GameRunningData.Instance.AchievementWeaponUpgrades;
                break;
            case AchievementType.HeroUpgrades:
                achievementValue = GameRunningData.Instance.AchievementHeroUpgrades;
                break;

        }
            if (achievementValue < _achievementData.Target) {
                _achievementData.Progress = achievementValue;
                _isLock = true;
                _IDListLocked.Add (_achievementData);
            } else {
                _achievementData.Progress = -100;
                _IDListNotLocked.Add (_achievementData);
            }
        }
        for (int i = 0; i < _IDListLocked.Count; i++) {
            _IDListNotLocked.Add (_IDListLocked [i]);
        }
        return _IDListNotLocked;
    }

    public static void RefreshDailyData()
    {
        Dictionary<int, int> _dailyDic = new Dictionary<int, int>();
        // Random.Range with ints excludes its upper bound, so the picks fall in 1-4, 5-7, 8-10,
        // 11-13 and 14-16. These ranges are disjoint, so the five keys never collide in Add. Each
        // value is the baseline that GetAllDailyDataShouldShow subtracts.
        _dailyDic.Add(UnityEngine.Random.Range(1, 5), GameRunningData.Instance.AchievementKill);
        _dailyDic.Add(UnityEngine.Random.Range(5, 8), GameRunningData.Instance.CurrLevel);
        _dailyDic.Add(UnityEngine.Random.Range(8, 11), 0);
        _dailyDic.Add(UnityEngine.Random.Range(11, 14), GameRunningData.Instance.AchievementWeaponUpgrades);
        _dailyDic.Add(UnityEngine.Random.Range(14, 17), GameRunningData.Instance.AchievementHeroUpgrades);
        GameRunningData.Instance.DailyTask = _dailyDic;
        // Clearing the received list makes the new tasks claimable.
        GameRunningData.Instance.ReceivedDaily.Clear();
    }

    public static List<DailyData> GetAllDailyDataShouldShow()
    {
        List<DailyData> _IDListLocked = new List<DailyData>();
        List<DailyData> _IDListNotLocked = new List<DailyData>();

        foreach (KeyValuePair<int, int> dailyTask in GameRunningData.Instance.DailyTask)
        {
            if (GameRunningData.Instance.ReceivedDaily.Contains(dailyTask.Key))
                continue;

            DailyData dailyData = DataManager.DailyDatas.GetObject(dailyTask.Key);
            int achievementValue = 0;
            
            // The id ranges match those drawn in RefreshDailyData. With a baseline of 20 kills and
            // 35 kills now, progress is 15.
            if (dailyData.Id >= 1 && dailyData.Id <= 4)
            {
                achievementValue = GameRunningData.Instance.AchievementKill - dailyTask.Value;
            }
            else if (dailyData.Id >= 5 && dailyData.Id <= 7) 
            {
                achievementValue = GameRunningData.Instance.CurrLevel - dailyTask.Value;
            }
            else if (dailyData.Id >= 8 && dailyData.Id <= 10) 
            {
                // Ids 8-10 use the stored value itself rather than a difference; RefreshDailyData
                // stores 0 for them.
                achievementValue = dailyTask.Value;
            }
            else if (dailyData.Id >= 11 && dailyData.Id <= 13)
            {
                achievementValue = GameRunningData.Instance.AchievementWeaponUpgrades - dailyTask.Value;
            }
            else if (dailyData.Id >= 14 && dailyData.Id <= 16)
            {
                achievementValue = GameRunningData.Instance.AchievementHeroUpgrades - dailyTask.Value;
            }
            
            if (achievementValue < dailyData.Target)
            {
                dailyData.Progress = achievementValue;
                _IDListLocked.Add(dailyData);
            }
            else
            {
                dailyData.Progress = -100;
                _IDListNotLocked.Add(dailyData);
            }
        }
        for (int i = 0; i < _IDListLocked.Count; i++)
        {
            _IDListNotLocked.Add(_IDListLocked[i]);
        }
        return _IDListNotLocked;
    }
   
}
