/// <summary>
/// Reuses all AchievementData columns and Progress, adding no members.
/// </summary>
public class DailyData : AchievementData {
}
