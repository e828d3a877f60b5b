/*
 * Singleton that runs in-app purchases over an SMS pay channel. Awake creates the channel object,
 * registers this object's name and SMSPurchaseResult as the native callback target, then fills
 * itemList with prices and pay codes chosen by the carrier type the channel reports.
 * BuyItemTrigger records the item index and the caller's callbacks, then either fakes a result in
 * debug mode or asks the channel to bill. The native side later calls SMSPurchaseResult, which
 * finds the item again by the stored index and passes it to PurchaseResultProc. That step fires
 * the callbacks and OnBillingFinished, then clears the per-purchase state, so only one purchase is
 * tracked at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//应用内部支付管理
public class PGIAPManager : MonoBehaviour
{
	// 应用内部支付管理局实例
	public static PGIAPManager	sharedInstance		= null;        
	
	//选择支付渠道
	public	PAY_CHANNEL				payChannel;
	
	public	bool debugMode = false;				// 调试模式
	public	bool debugIsFailed = false;			// 调试失败
	
	/// <summary>
	/// When set, Awake wipes every PlayerPrefs key, not only purchase entries.
	/// </summary>
	public	bool clearData 	= false;			// 清除内购配置中数据
	
	/// <summary>
	/// Overwritten in InitSMSPayChannel from the channel; values other than 1, 2 or 3 fall back to
	/// 1.
	/// </summary>
	public	int MobileType = 1; 				// 当前运营商  1移动 2 联通 3电信
	public	int ShowOpenGift = 1; 				// 开通礼包
	
	/// <summary>
	/// Set per purchase by BuyItemTrigger and cleared after the result; they are invoked only when
	/// both were supplied.
	/// </summary>
	private EventResultWithPayItem successCallBack;
	private EventResultWithPayItem failedCallBack;
	
	public	List<PayItem>	itemList = new List<PayItem>();
	
    public PayBase  payInfo;
	
	//事件回调
	public static	event EventResultWithPayItem OnBillingStart;				// 购买发起，扣费(未知)但未发起请求
	public static 	event EventResultWithPayItemResult OnBillingFinished;		// 购买完成, 如果支付失败，返回失败的商品
	
	/// <summary>
	/// -1 means no purchase is pending; no item has that index, so a result arriving then is logged
	/// and dropped.
	/// </summary>
	private int currentPurchaseIndex = -1;							// 当前正在购买的
	/// <summary>
	/// The method name handed to the plugin for result callbacks; it must match SMSPurchaseResult
	/// below.
	/// </summary>
	private string smsCallResultMethodName = "SMSPurchaseResult";	// SMS回调方法名
	
	/// <summary>
	/// 1 when the channel reports feature 3 enabled, else 0; it is also 0 without an MMWeak
	/// channel, and the two properties below do the same for features 2 and 1.
	/// </summary>
	public int Declaration
	{
		get
		{
			return this.getSpecificFunction(3) ? 1 : 0;
		}
	}
	
	public int SlotDeclaration
	{
		get
		{
			return this.getSpecificFunction(2) ? 1 : 0;
		}
	}
	
	public int TelDeclaration
	{
		get
		{
			return this.getSpecificFunction(1) ? 1 : 0;
		}
	}

	private void Awake()
	{
		if (sharedInstance != null && sharedInstance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			sharedInstance = this;
		}
	
		DontDestroyOnLoad(this);

		if(clearData)
		{
			PlayerPrefs.DeleteAll();
		}
		
		//初始化SMS支付渠道
		InitSMSPayChannel();
	}
	
	//初始化SMS支付渠道
	public void InitSMSPayChannel()
	{
		// Only PC_MM_WEAK creates a channel object; every other value just logs an error.
		switch (payChannel)
		{
			case PAY_CHANNEL.PC_MM_WEAK:
			{
				payInfo		= new PayMMWeak();
				break;
			}
			default:
			{
				Debug.LogError("Unknown Channel!!!");
				break;
			}
		}

		// Registers this GameObject's name and the callback method with the plugin, so billing
		// results come back to SMSPurchaseResult.
		payInfo.InitPlugin(gameObject.name,smsCallResultMethodName);
		//初始化MobileType开关
		MobileType = this.GetPhoneUseMobileType();
		ShowOpenGift=1;
		
		//初始化内购物品列表
		itemList.Clear();
		// Index 0 is a test entry with zero price and no pay code, present for every carrier.
		itemList.Add(new PayItem(0, "android.test.purchased", 	"测试购买",	0,			string.Empty));
		
		// Carriers 2 and 3 share one table with their own pay codes and different prices; carrier
		// 1 and any unknown value share the other.
		switch(MobileType)
		{
		case 1:
			itemList.Add(new PayItem(1, "gems1", 				"40宝石",	4.0,	"103"));
			itemList.Add(new PayItem(2, "coins1", 				"4000金币",	4.0,	"107"));
			itemList.Add(new PayItem(3, "gems2", 				"99宝石",	9.0,	"104"));
			itemList.Add(new PayItem(4, "coins2", 				"9900金币",	9.0,	"108"));
			itemList.Add(new PayItem(5, "gems3", 				"285宝石",	19.0,	"105"));
			itemList.Add(new PayItem(6, "coins3",				"28500金币",19.0,	"109"));
			itemList.Add(new PayItem(7, "gems4", 				"580宝石",	29.0,	"106"));
			itemList.Add(new PayItem(8, "coins4", 				"58000金币",29.0,	"110"));
			itemList.Add(new PayItem(9, "beginner_gift",		"新手礼包", 0.1f,	"101"));
			itemList.Add(new PayItem(10, "one_key", 			"一键满级", 15,		"102"));
			break;
		
		case 3:
			itemList.Add(new PayItem(1, "gems1", 				"40宝石",	4.0,	"203"));
			itemList.Add(new PayItem(2, "coins1", 				"4000金币",	4.0,	"207"));
			itemList.Add(new PayItem(3, "gems2", 				"99宝石",	9.0,	"204"));
			itemList.Add(new PayItem(4, "coins2", 				"9900金币",	9.0,	"208"));
			itemList.Add(new PayItem(5, "gems3", 				"285宝石",	15.0,	"205"));
			itemList.Add(new PayItem(6, "coins3",				"28500金币",15.0,	"209"));
			itemList.Add(new PayItem(7, "gems4", 				"580宝石",	19.0,	"206"));
			itemList.Add(new PayItem(8, "coins4", 				"58000金币",19.0,	"210"));
			itemList.Add(new PayItem(9, "beginner_gift",		"新手礼包", 1.0,	"201"));
			itemList.Add(new PayItem(10, "one_key", 			"一键满级", 15,		"202"));
			break;

		case 2:
			itemList.Add(new PayItem(1, "gems1", 				"40宝石",	4.0,	"203"));
			itemList.Add(new PayItem(2, "coins1", 				"4000金币",	4.0,	"207"));
			itemList.Add(new PayItem(3, "gems2", 				"99宝石",	9.0,	"204"));
			itemList.Add(new PayItem(4, "coins2", 				"9900金币",	9.0,	"208"));
			itemList.Add(new PayItem(5, "gems3", 				"285宝石",	15.0,	"205"));
			itemList.Add(new PayItem(6, "coins3",				"28500金币",15.0,	"209"));
			itemList.Add(new PayItem(7, "gems4", 				"580宝石",	19.0,	"206"));
			itemList.Add(new PayItem(8, "coins4", 				"58000金币",19.0,	"210"));
			itemList.Add(new PayItem(9, "beginner_gift",		"新手礼包", 1.0,	"201"));
			itemList.Add(new PayItem(10, "one_key", 			"一键满级", 15,		"202"));
			break;
			
		default:
			// Normalises unknown carrier values, so later code only sees 1, 2 or 3.
			MobileType = 1;
			itemList.Add(new PayItem(1, "gems1", 				"40宝石",	4.0,	"103"));
			itemList.Add(new PayItem(2, "coins1", 				"4000金币",	4.0,	"107"));
			itemList.Add(new PayItem(3, "gems2", 				"99宝石",	9.0,	"104"));
			itemList.Add(new PayItem(4, "coins2", 				"9900金币",	9.0,	"108"));
			itemList.Add(new PayItem(5, "gems3", 				"285宝石",	19.0,	"105"));
			itemList.Add(new PayItem(6, "coins3",				"28500金币",19.0,	"109"));
			itemList.Add(new PayItem(7, "gems4", 				"580宝石",	29.0,	"106"));
			itemList.Add(new PayItem(8, "coins4", 				"58000金币",29.0,	"110"));
			itemList.Add(new PayItem(9, "beginner_gift",		"新手礼包", 0.1f,	"101"));
			itemList.Add(new PayItem(10, "one_key", 			"一键满级", 15,		"102"));
			break;
		}
		Debug.Log("PayMMWeak Init Data END!");
	}
	
	//获取渠道名称
	public string GetChannelName()
	{
		return payInfo.channelName;
	}
	
	//购买指定SMS类型商品:callback_success成功回调， callback_failed失败回调
	public void BuyItemTrigger(int typeIndex, EventResultWithPayItem success = null, EventResultWithPayItem failed = null)
	{
		Debug.Log("BuyItemTrigger: typeIndex="+typeIndex);
		
		if(payInfo == null)
		{ 
			Debug.Log("payInfo is null");
			return;
		}
		
		//根据序列ID查找支付项
		PayItem		product = GetProductPayItemByID(typeIndex);
		if(product == null)
		{
			Debug.LogError("BuyItemTrigger: typeIndex="+typeIndex+", product is null.");
			return;
		}
		else
		{
			// Order ID is a timestamp plus random number, cleared again in PurchaseResultProc.
			product.CreateOrderID();	// 只能给客户端用,不能给(IOS/渠道支付)SDK用
			
			// STEP2: 记录当前购买的商品
			currentPurchaseIndex = typeIndex;
			
			// STEP3: 记录回调接口
			successCallBack = success;
			failedCallBack 	= failed;
			// STEP4: 触发支购买点击消息
			if(null!=OnBillingStart)
			{
				OnBillingStart(product);
			}
			
			// STEP5: 调用平台支付接口
			if(debugMode)
			{
				if(debugIsFailed)
				{
					PurchaseResultProc(false, product);
				}	
				else
				{
					PurchaseResultProc(true, product);
				}
			}	
			else
			{
				// The outcome arrives later through SMSPurchaseResult.
				payInfo.Buy(product);
			}	
		}
	}
	
	// 支付结果处理
	private	void PurchaseResultProc(bool result, PayItem product,string FailCode = "")
	{
		if(product == null)
		{
			Debug.Log("PurchaseResultProc: product is null.");
			return;
		}
		else
		{
			Debug.Log("Unity PurchaseResult:"+result+",product:"+product.id);
			// Step1: 记录回调消息
			if(null!=successCallBack && null!=failedCallBack)
			{
				if(result)
				{
					successCallBack(product);
				}	
				else
				{
					failedCallBack(product);
				}	
			}
			
			// Step3: 触发支付成功消息
			if(null!=OnBillingFinished)
			{
				// The failure code is non-empty only for SMS failures; debug results and successes
				// pass the empty default.
				OnBillingFinished(product, result,FailCode);
			}	
			
			//reset
			product.orderId		= string.Empty;
			currentPurchaseIndex= -1;
			
			successCallBack 	= null;
			failedCallBack  	= null;
			
		}
	}
	
	// SMS支付结果
	public void SMSPurchaseResult(string resultString)
	{
		if(payInfo == null)
		{
			Debug.Log("SMSPurchaseResult payInfo is null");
			return;
		}
		
		if(string.IsNullOrEmpty(resultString))
		{
			Debug.Log("SMSPurchaseResult resultString is null");
			return;
		}
		
		// Expected form is status;code, e.g. "SUCCESS;0" gives true with code 0. "FAIL" alone
		// throws on results[1] and becomes failure with code -1. Even "SUCCESS" without a code
		// part ends as failure, since the catch resets result.
		string[] results = resultString.Split(';');
		for(int i = 0 ; i < results.Length ; i++)
		{
			Debug.Log("SMSPurchaseResult:results "+i+":"+results[i].ToString());
		}	
	
		bool	result	= false;
		string	FailCode = "-1";
		try{
		result	= results[0].Equals("SUCCESS");
		
		FailCode = results[1];
		}catch(System.Exception ex){
		result	= false;
		FailCode = "-1";
		Debug.LogError("Exception:"+ex.Message + ",resultString:"+resultString);
		}
		
		Debug.Log("SMSPurchaseResult:"+result+",code:"+FailCode+",currentPurchaseIndex:"+currentPurchaseIndex);
		
		PayItem	product	= GetProductPayItemByID(currentPurchaseIndex);
		if(product == null)
		{
			Debug.Log("SMSPurchaseResult: currentPurchaseIndex="+currentPurchaseIndex+", product is null.");
			return;
		}
		else
		{
			if(result)
			{
				PurchaseResultProc(true, product);
			}
			else
			{
				PurchaseResultProc(false, product,FailCode);
			}
		}
	}
	
	// 根据product的id找到PayItem
	public PayItem GetProductPayItemByID(int ID)
	{
		// Linear search returning the first item with that index, or null when none matches.
		foreach(PayItem item in itemList)
		{
			if(item.index == ID)
			{
				return item;
			}
		}
		return null;
	}
	
	
	/*==========================================
	 * 渠道MMWeak特殊接口
	 *==========================================*/ 
	//退出游戏
	public void Exit()
	{
	  // These wrappers forward to the MMWeak channel and fall back to fixed values when there is
	  // none.
	  if(null!=payInfo && payInfo is PayMMWeak)
		{
			(payInfo as PayMMWeak).Exit();
		}
	}
	
	//获取背景音乐开关
	public int isMusicOn()
	{
		 if(null!=payInfo && payInfo is PayMMWeak)
			{
				return (payInfo as PayMMWeak).isMusicOn();
			}
			// -1 matches the channel's own value for an unsupported device.
			Debug.Log("payInfo is null");
			return -1;
	}
	
	//获取xml appchannel
	public string GetTDAppChannel()
	{
		if(null!=payInfo && payInfo is PayMMWeak)
		{
			return (payInfo as PayMMWeak).GetTDAppChannel();
		}
		Debug.Log("payInfo is null");
		// Same fallback string the channel itself returns when it has no activity handle.
		return "10001000";
	}
	
	/**
	 *1为中国移动用户
	 *2为中国联通用户 
	 * 3为中国电信用户
	 * */
	public int GetPhoneUseMobileType()
	{
		if(null!=payInfo && payInfo is PayMMWeak)
		{
			return  (payInfo as PayMMWeak).GetPhoneUseMobileType();
		}
		Debug.Log("payInfo is null");
		// Defaults to carrier 1, the same type InitSMSPayChannel uses for unknown values.
		return 1;
	}
		
	/**计费二次确认功能查询
	 * 枚举为
	 * 	1		电话二次确认
	 * 	2		短信二次确认
	 * 	3		伪二次确认
	 * 输入对应功能枚举，获取是否已开启相关功能
	 * 
	 * return true可用
	 * 		  false不可用
	 * */
	public bool getSpecificFunction(int spe)
	{
		if(null!=payInfo && payInfo is PayMMWeak)
		{
			return  (payInfo as PayMMWeak).getSpecificFunction(spe);
		}
		
		Debug.Log("payInfo is null");
		return false;
	}

}
