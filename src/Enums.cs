/*
 * Shared callback delegate types (string arguments, no arguments, a payment item, a payment item
 * with success and failure code) plus enums for account, fragment and achievement kinds.
 */
using UnityEngine;

public delegate void EventResult(params string[] strs);
public delegate void EventResultNoParam();
public delegate void EventResultWithPayItem(PayItem payItem);
public delegate void EventResultWithPayItemResult(PayItem payItem,bool success,string failCode);

public enum AccountType
{
    //0 - 匿名账户
    ANONYMOUS = 0,
    //1 - 注册账户
    REGISTERED = 1,
    //2 - 新浪微博账户 
    SINA_WEIBO = 2,
    //3 - QQ账户
    QQ = 3,
    //4 - 腾讯微博账户
    QQ_WEIBO = 4,
    //5 - 91账户
    ND91 = 5,
	
	TYPE1 = 11,
	TYPE2 = 12,
	TYPE3 = 13,
	TYPE4 = 14,
	TYPE5 = 15,
	TYPE6 = 16,
	TYPE7 = 17,
	TYPE8 = 18,
	TYPE9 = 19,
	TYPE10 = 20,
}



public enum Fragment_Type
{
	Hero,
	Weapon,
}

public enum AchievementType {
	/// <summary>
	/// Kill is 1, so Boss through HeroUpgrades take the values 2 to 7.
	/// </summary>
	Kill = 1,
	Boss,
	PlayTime,
	Day,
	WeaponOwn,
	WeaponUpgrades,
	HeroUpgrades
}
