// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency):
// each call is recorded with Debug.Log and kept in TalkingDataGA.Calls; nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
	public static readonly List<string> Calls = new List<string>();
	internal static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("TalkingData " + call);
	}
	public static string GetDeviceId() { return SystemInfo.deviceUniqueIdentifier; }
	public static void OnStart(string appId, string channelId) { Record("OnStart " + appId + " " + channelId); }
	public static void OnEnd() { Record("OnEnd"); }
	/// <summary>
	/// Records one line per event: the id, then key=value pairs joined by commas in dictionary
	/// order; a null dictionary gives the id alone.
	/// </summary>
	public static void OnEvent(string actionId, Dictionary<string, string> parameters)
	{
		Record("OnEvent " + actionId + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));
	}
}

public class TDGAAccount
{
	string accountId;
	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("SetAccount " + accountId);
		return new TDGAAccount { accountId = accountId };
	}
	public void SetAccountType(AccountType type) { TalkingDataGA.Record("SetAccountType " + accountId + " " + type); }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Record("Mission.OnBegin " + missionId); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Record("Mission.OnCompleted " + missionId); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("Mission.OnFailed " + missionId + " " + cause); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Record("OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}
	public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("OnChargeSuccess " + orderId); }
}
