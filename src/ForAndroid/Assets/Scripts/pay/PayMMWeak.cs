/*
 * Pay channel that forwards each operation as a Java method call on the current activity. Init
 * receives the callback target, Billing receives the item's pay code, and queries cover music, app
 * channel, carrier type and extra features. Every call is skipped when the activity handle is
 * missing, and the queries then return fixed defaults.
 */
using UnityEngine;

public class PayMMWeak : PayBase
{
	public PayMMWeak()
	{
	}
	
	public override void InitPlugin(string _receiverName, string _receiveMethod)
	{	
		// Set before base.InitPlugin, so the name is in place even if the activity lookup fails.
		channelName		= "MMWeak";
		base.InitPlugin(_receiverName,_receiveMethod);
		
		if(Content != null){
			Content.Call("Init",_receiverName,_receiveMethod);
			// Billing counts as supported only when an activity handle exists.
			billingSupported = true;
		}
		
		Debug.Log("PayMMWeak Init Plugin END! _receiverName="+_receiverName+", _receiveMethod="+_receiveMethod);
		
	}
	
	public override void Buy(PayItem _item)
	{
		if(Content != null){
			// Only the pay code reaches the native side; the order ID and price stay in Unity.
			Content.Call("Billing", _item.paycode);
		}
		Debug.Log("PaySMSBase Buy: itemID= "+_item.Description());
	}
	
	public void Exit()
	{
		if(Content != null){
			Content.Call("Exit");
		}
		Debug.Log("Exit");
	}
	
    /**
 	*判断是否关闭背景音乐
 	*return  BACKAUDIO_ON     表示开启背景音乐,aa = 1
 	*		 BACKAUDIO_OFF     表示关闭背景音乐,aa= 0；
 	*		 BACKAUDIO_UNSUPPORT 表示设备不支持该接口,aa= -1.
     */
	public int isMusicOn()
	{
		if(Content != null){
			return Content.Call<int>("isMusicOn");
		}
		Debug.Log("Content is null");
		return -1;
	}

	/**
	 * 获取外购内部渠道
	 * 判断设备是移动还是联通还是电信的办法
	 * 用一个方法判断，返回一个string类型的int值
	 * 返回格式 010默认（1 0 0） (1)0 9*，（2）0联通（3）0电信
	 * */
	public string GetTDAppChannel()
	{
		if(Content != null){
			return Content.Call<string>("GetTDAppChannel");
		}
		Debug.Log("Content is null");
		return "10001000";
	}

	/**
	 *获取当前手机是哪个运营商用户
	 *用处不大，可以直接通过ICCID判断
	 *return 	CHINA_MOBILE       表示中国移动用户
	 *			CHINA_UNICOM      表示中国联通用户
	 * 			CHINA_TELECOM      表示中国电信用户
	 * 			CHINA_UNKNOW       表示未知用户
	 * */
	public int GetPhoneUseMobileType()
	{
		if(Content != null){
			return Content.Call<int>("GetPhoneUseMobileType");
		}
		Debug.Log("Content is null");
		return 1;
	}

	/**
	 * 获取当前签名包是否有计费特殊功能开通
	 * return true 为可用，false为不可用
	 * */ 
	public bool getSpecificFunction(int spe)
	{
		if(Content != null){
			return Content.Call<bool>("getSpecificFunction",spe);
		}
		Debug.Log("Content is null");
		return false;
	}
}
