/*
 * Reports gameplay and purchase events through the TalkingDataGA calls, and optionally to the
 * Unity console, but only when running on Android. A single persistent instance holds the switches
 * (enableTalkingData, enableLog, useUMengTest) and the current order id. The static event methods
 * read those switches through instance, so Awake must have run before any of them is called. Start
 * waits for PGIAPManager's pay info before starting the session; pause and quit end the session
 * and resume starts it again. BuyStart opens a charge request under a new order id, and
 * BuyFinished either closes it with the same id or reports a failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectInfoManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance to wake; the static reporting methods read it without a null
	/// check.
	/// </summary>
	public static CollectInfoManager instance = null;
    /// <summary>
    /// When false, no TalkingDataGA call is made, and methods guarded by CheckPlatAndStr also skip
    /// their log line.
    /// </summary>
    public bool enableTalkingData = true;
	
	/// <summary>
	/// Read only by OnGUI, to decide whether the test notice is drawn.
	/// </summary>
	public bool useUMengTest;
	/// <summary>
	/// Gates the Debug.Log output of Log.
	/// </summary>
	public bool enableLog;
	
	void Awake(){
		//防止重复
		if (instance != null && instance != this)
		{
			// A later copy destroys its own GameObject, so only the first instance stays to handle
			// events and billing callbacks.
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
		//设置游戏物体在转变场景时不被销毁
		DontDestroyOnLoad(this);
	}
	
    void OnEnable()
    {
        // Paired with the unsubscribes in OnDisable, so a disabled or destroyed manager stops
        // receiving billing callbacks.
        PGIAPManager.OnBillingStart += BuyStart;
        PGIAPManager.OnBillingFinished += BuyFinished;
    }
	
	void OnDisable()
    {
        PGIAPManager.OnBillingStart -= BuyStart;
        PGIAPManager.OnBillingFinished -= BuyFinished;
    }
	
	/// <summary>
	/// Ends at once off Android. Otherwise it polls until PGIAPManager has both its shared instance
	/// and payInfo, because InitTalkingData needs the channel from it.
	/// </summary>
	IEnumerator Start(){
		
		if(!CheckPlatformIsOK()){
			Debug.Log(gameObject.name+" platform is not android or ios.");
			yield break;
		}
		
		//若没获取当前渠道号，则等待
		while (PGIAPManager.sharedInstance == null || PGIAPManager.sharedInstance.payInfo == null) {
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		if(enableTalkingData){
			InitTalkingData();
		}
		
		yield return new WaitForSeconds(3);
	}
	
	/// <summary>
	/// OnGUI adds Time.deltaTime to this on each call and hides the notice for good once the total
	/// passes 30.
	/// </summary>
	float currentShowTime;
	/// <summary>
	/// The notice box is drawn at y = 20 + 30 = 50 pixels.
	/// </summary>
	int TipBar_YPos = 20;
	int TipBar_YDelta = 30;
	bool TipBar_Show = true;
	
	void OnGUI(){
		if(!TipBar_Show){
			return;
		}
		
		currentShowTime += Time.deltaTime;
		if(currentShowTime > 30){
			TipBar_Show = false;
			currentShowTime = 0;
			return;
		}
		
		//显示UMeng测试提示
		if(instance.enableTalkingData && useUMengTest){
			GUI.Box(new Rect(10, TipBar_YPos + TipBar_YDelta, 200, 25), "UMeng is test!!!");
		}
	}
	
	/// <summary>
	/// Set by BuyStart and read by BuyFinished, so a success is matched to the latest charge
	/// request; a second BuyStart before a result replaces it.
	/// </summary>
	string OrderID = string.Empty;
	
	//初始化TalkingData统计
	void InitTalkingData(){
		// Resume calls this directly, so it checks again for the pay info that supplies the
		// channel.
		if (PGIAPManager.sharedInstance == null || PGIAPManager.sharedInstance.payInfo == null) {
            return;
        }
		
		// Exceptions from starting the session are only logged. The account is keyed by the device
		// id and marked anonymous.
		try {
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", PGIAPManager.sharedInstance.GetTDAppChannel());
			TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
			account.SetAccountType(AccountType.ANONYMOUS);
		} catch (System.Exception ex) {
			Debug.LogError(ex.Message);
		}
	}
	
	/// <summary>
	/// Ends the session on pause and starts a new one on resume, keeping OnStart and OnEnd paired.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			//OnXXX后必须OnXXXEnd
			if(enableTalkingData){
				TalkingDataGA.OnEnd();
			}
		} else {
			//OnXXX前必须OnXXXBegin
			if(enableTalkingData){
				InitTalkingData();
			}
		}
	}
		
	void OnDestory(){
	}
	
	void OnApplicationQuit(){
		if(enableTalkingData){
			TalkingDataGA.OnEnd();
		}
	}
	
	//玩家成功登陆游戏
	//参数:	strs[0] 登陆方式, 如"FB_Login"
	//参数:	strs[0] 登陆方式, 如"GC_Login"
	//参数:	strs[0] 登陆方式, 如"PG_Login"
	public static void Defined_Login(params string[] strs){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//统计首次登陆(不包括卸载重装)
		if(PlayerPrefs.GetInt("Defined_Login", -1) == -1){
			PlayerPrefs.SetInt("Defined_Login", 1);
			
			//参数
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
			onEvent("Defined_Login", dic);
		}
		
		Log("Defined_Login:" + StringArray2String(strs));
	}
	
	//关卡开始
	//参数:	strs[0] 关卡id
	public static void LevelStart(params string[] strs){
		// Needs at least one argument, since strs[0] is the mission id.
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		if(instance.enableTalkingData){
			TDGAMission.OnBegin(strs[0]);
		}
		
		Log("LevelStart:" + StringArray2String(strs));
	}
	
	//关卡完成(通过)
	//参数:	strs[0] 关卡id
	public static void LevelComplete(params string[] strs){
		// Only the platform is checked here, so callers must pass a mission id for strs[0].
		if(!CheckPlatformIsOK()){
			return;
		}
		
		if(instance.enableTalkingData){
			TDGAMission.OnCompleted(strs[0]);
		}
		
		Log("LevelComplete:" + StringArray2String(strs));
	}
	
	//关卡失败(无法通过)
	//参数:	strs[0] 关卡id
	public static void LevelFailed(params string[] strs){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		if(instance.enableTalkingData){
			TDGAMission.OnFailed(strs[0], string.Empty);
		}
		
		Log("LevelFailed:" + StringArray2String(strs));
	}
	
	//武器升级成功
	//参数:	strs[0] 武器名称
	//参数:	strs[1] 武器等级
	public static void WeaponUpgradeSuccess(params string[] strs){
		// CheckPlatAndStr guarantees only one element, so callers must pass both name and level
		// for strs[1].
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		// Each event carries the same three device fields plus its own arguments.
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("WeaponName", strs[0]);
		dic.Add("WeaponLevel", strs[1]);
		onEvent("WeaponUpgradeSuccess", dic);
		
		Log("WeaponUpgradeSuccess:" + StringArray2String(strs));
	}
	
	//角色升级成功
	//参数:	strs[0] 角色名称
	//参数:	strs[1] 角色等级
	public static void RoleUpgradeSuccess(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("RoleName", strs[0]);
		dic.Add("RoleLevel", strs[1]);
		onEvent("RoleUpgradeSuccess", dic);
		
		Log("RoleUpgradeSuccess:" + StringArray2String(strs));
	}
	
	//解锁武器成功
	//参数:	strs[0] 武器名称
	public static void UnlockWeaponSuccess(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("WeaponName", strs[0]);
		onEvent("UnlockWeaponSuccess", dic);
		
		Log("UnlockWeaponSuccess:" + StringArray2String(strs));
	}
	
	//购买角色成功
	//参数:	strs[0] 角色名称
	public static void BuyRoleSuccess(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("RoleName", strs[0]);
		onEvent("BuyRoleSuccess", dic);
		
		Log("BuyRoleSuccess:" + StringArray2String(strs));
	}
	
	//购买武器成功
	//参数:	strs[0] 武器名称
	public static void BuyWeaponSuccess(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("WeaponName", strs[0]);
		onEvent("BuyWeaponSuccess", dic);
		
		Log("BuyWeaponSuccess:" + StringArray2String(strs));
	}
	
	//购买弹匣成功
	//参数:	strs[0] 类型, 如"Gold", "Gem"
	public static void BuyAmmoSuccess(params string[] strs){
		// strs is only written to the log; the event carries the device fields alone.
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		onEvent("BuyAmmoSuccess", dic);
		
		Log("BuyAmmoSuccess:" + StringArray2String(strs));
	}
	
	//有效用户 (start, buy成功后触发)
	//备注:		区别新用户与旧用户
	public static void EffectiveUser(params string[] strs){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//统计首次游戏(不包括卸载重装)
		if(PlayerPrefs.GetInt("EffectiveUser", -1) != -1){
			return;
		}

		PlayerPrefs.SetInt("EffectiveUser", 1);
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		onEvent("EffectiveUser", dic);
		
		Log("EffectiveUser:" + StringArray2String(strs));
	}
	
	//点击赠送IAP
	//参数:	strs[0] 种类, 如"Support Package"
	public static void Click_GiftIAP(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("GiftName", strs[0]);
		onEvent("Click_GiftIAP", dic);
		
		Log("Click_GiftIAP:" + StringArray2String(strs));
	}
	
	//完成赠送IAP
	//参数:	strs[0] 种类, 如"Support Package"
	public static void Finish_GiftIAP(params string[] strs){
		if(!CheckPlatAndStr(strs)){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("GiftName", strs[0]);
		onEvent("Finish_GiftIAP", dic);
		
		Log("Finish_GiftIAP:" + StringArray2String(strs));
	}
	
	//首次付费的用户
	public static void UniquePayingUser(params string[] strs){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("IAP", "Test");
		onEvent("UniquePayingUser", dic);
		
		Log("UniquePayingUser:" + StringArray2String(strs));
	}
	
    //检查数据合法性
    static bool CheckPlatAndStr(params string[] strs){
		if(!instance.enableTalkingData){
			return false;
		}
		
        if (strs == null || strs.Length <= 0){
            return false;
		}
		
        return CheckPlatformIsOK();
    }
	
	//点击购买回调
	public void BuyStart(PayItem _item){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("ItemName", _item.name);
		dic.Add("Price", _item.cash.ToString());
		onEvent("Defined_ClickIAP", dic);
		
		OrderID = CreateOrderID();
		if(enableTalkingData){
			TDGAVirtualCurrency.OnChargeRequest(OrderID, _item.name, _item.cash, "CNY", 0f, "YeHuo");
		}
	}
	
	//生成OrderID
	public string CreateOrderID(){
		return "" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Random.Range(100, 1000000);
	}
	
	//购买失败回调
	public void BuyFailed(PayItem _item, string ret){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("ItemName", _item.name);
		dic.Add("Price", _item.cash.ToString());
		dic.Add("FailCode", ret);
		onEvent("Defined_FailedIAP", dic);
		
		Log("FailedIAP:" + _item.Description());
	}
	
	//购买结束回调
	public void BuyFinished(PayItem _item, bool success, string code){
		if(!CheckPlatformIsOK()){
			return;
		}
		
		if (!success) {
			BuyFailed(_item, code);
			return;
		}
		
		//统计首次付费
		if(PlayerPrefs.GetInt("UniquePayingUser", -1) == -1){
			PlayerPrefs.SetInt("UniquePayingUser", 1);
			UniquePayingUser();
		}
		
		//参数
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("DeviceType", "" + SystemInfo.deviceType);
		dic.Add("DeviceModel", "" + SystemInfo.deviceModel);
		dic.Add("DeviceID", "" + SystemInfo.deviceUniqueIdentifier);
		dic.Add("ItemName", _item.name);
		dic.Add("Price", _item.cash.ToString());
		onEvent("Defined_FinishIAP", dic);
		
		if(enableTalkingData){
			// Closes the charge opened under the OrderID from the latest BuyStart.
			TDGAVirtualCurrency.OnChargeSuccess(OrderID);
		}
		Log("FinishIAP:" + _item.Description());
	}

	#region 调用TalkingData统计接口的onEvent方法
	/// <summary>
	/// Common sink for every custom event. It skips off Android, and also when eventId is empty or
	/// null or attributes is null.
	/// </summary>
	public static void onEvent(string eventId, Dictionary<string, string> attributes) {
		if(!CheckPlatformIsOK()){
			return;
		}
		
		if (eventId == string.Empty || eventId == null || attributes == null) {
			return;
		}
		
		if(instance.enableTalkingData){
			TalkingDataGA.OnEvent(eventId, attributes);
		}
		Log("onEvent:" + eventId + ", attributes:" + attributes);
	}
	#endregion
	
	#region 日志
	//日志
	public static void Log(string logInfo){
		if(instance.enableLog){
			Debug.Log("CollectInfoManager>>>" + logInfo);
		}
	}
	#endregion
	
	#region Helpers
	//获取数组的纯文本格式
	public static string StringArray2String(string[] strs){
		string ret = string.Empty;
		
		if(strs != null){
			foreach(string str in strs){
				// Each element is followed by a semicolon: {"FB_Login"} gives FB_Login; and an
				// empty array gives an empty string.
				ret += str + ";";
			}
		} else {
			// A null array is logged and treated as empty.
			Log("strs is null");
		}

		return ret;
	}
	#endregion
	
	//检查当前平台是否支持
	public static bool CheckPlatformIsOK(){
		if(Application.platform == RuntimePlatform.Android){
			return true;
		}
		
		return false;
	}
}
