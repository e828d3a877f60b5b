/*
 * Base for pay channels: InitPlugin stores the callback target and fetches the current Android
 * activity through UnityPlayer, and subclasses make their native calls on that object. The base
 * Buy does nothing, and canMakePayments reports billingSupported, which stays false until a
 * subclass sets it.
 */
using UnityEngine;

public class PayBase
{
	public	bool						billingSupported 			= false ;
	public	string						channelName					= "UnKnown";    //渠道名
	
	protected string							receiverName		= null;
	protected string							receiveMethod		= null;
	
	protected	AndroidJavaClass			_agent 	= null;
	protected	AndroidJavaObject			_content = null;
	
	public PayBase()
	{
		Debug.Log("PayBase InitData");
	}
	
	public AndroidJavaClass Agent
	{
		get
		{
			return _agent;
		}
	}
	
	public AndroidJavaObject Content
	{
		get
		{
			return _content;
		}
	}
	
	public virtual void InitPlugin(string _receiverName, string _receiveMethod)
	{
		receiverName  	= _receiverName;
		receiveMethod	= _receiveMethod;
		
		// A failure is only logged and leaves _content null; subclasses check Content before each
		// native call.
		try
		{
			_agent 	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");                
			_content = _agent.GetStatic<AndroidJavaObject>("currentActivity");      
		}
		catch (System.Exception e)
		{
			Debug.LogError(e != null ? e.Message : "<null>");
		}
		
		Debug.Log("PaySMSBase Init Plugin END! _receiverName="+_receiverName+", _receiveMethod="+_receiveMethod);
	}
	
	public virtual bool canMakePayments()
	{
		return billingSupported;
	}

	public virtual void Buy(PayItem _item)
	{
	}
}
