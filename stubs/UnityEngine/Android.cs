// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) and, behind it, the carrier SMS billing
// activity the game's PayMMWeak talks to. The billing stand-in answers every purchase unpaid ("FAILED;<code>"),
// as UnitySendMessage would, on the receiver object; only a test's own call (CarrierBilling.AnswerPaid) changes that.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args)
		{
			if (className != CarrierBilling.ActivityClass) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return (T)CarrierBilling.Call(methodName, args);
		}
		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject(CarrierBilling.ActivityClass);
			throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The carrier's SMS billing activity (stand-in).</summary>
	public static class CarrierBilling
	{
		internal const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
		static string receiver, method;
		/// <summary>Tests only: answer the next purchases paid.</summary>
		public static bool AnswerPaid;
		public static readonly List<string> Billed = new List<string>();

		internal static object Call(string name, object[] args)
		{
			switch (name)
			{
				case "Init": receiver = (string)args[0]; method = (string)args[1]; return null;
				case "Billing":
					string code = (string)args[0];
					Billed.Add(code);
					string result = (AnswerPaid ? "SUCCESS;" : "FAILED;") + code;
					Host.Post(() =>
					{
						GameObject go = GameObject.Find(receiver);
						if (go != null) go.SendMessage(method, result);
					});
					return null;
				case "Exit": Debug.Log("Billing SDK: Exit"); Host.QuitRequested = true; return null;
				case "isMusicOn": return 1;
				case "GetTDAppChannel": return "10001000";
				case "GetPhoneUseMobileType": return 1;
				case "getSpecificFunction": return true;
			}
			throw new Exception("java.lang.NoSuchMethodError: " + name);
		}
	}
}
