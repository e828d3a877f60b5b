// Stand-in for the NGUI 3 plug-in (Assets/NGUI in the Unity project): the widgets, buttons, tweens and helpers the
// game calls, keeping their values; buttons run their onClick lists and tweens move over their duration.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate : ICopiedWith
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	/// <summary>The values the inspector gives the method (NGUI's parameters).</summary>
	public object[] arguments;
	Callback callback;

	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (callback != null) callback();
		else if (target != null)
		{
			try { target.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(target, arguments); }
			catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
	public object CopyWith(Func<object, object> map)
	{
		if (callback != null) return new EventDelegate(callback);
		return new EventDelegate((MonoBehaviour)map(target), methodName) { arguments = arguments == null ? null : arguments.Select(map).ToArray() };
	}

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }
	public static void Add(List<EventDelegate> list, EventDelegate ev) { list.Add(ev); }
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToList()) d.Execute();
	}
}

public class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
}
public class UIPanel : UIRect { }

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100, height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1;
}
public class UISprite : UIBasicSprite
{
	public string spriteName = "";
}
public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D, nextSprite;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
	protected virtual void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIScrollView : MonoBehaviour
{
	public bool canMoveHorizontally = true, canMoveVertically;
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.AddMissingComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
	void Update()
	{
		// This stub eases toward target with a clamped Vector3.Lerp at strength times unscaled
		// delta and snaps once within 0.1 units; NGUI's SpringPanel moves with NGUIMath.SpringLerp
		// instead.
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, strength * RealTime.deltaTime);
		if ((transform.localPosition - target).sqrMagnitude < 0.01f) { transform.localPosition = target; enabled = false; }
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public abstract class UITweener : MonoBehaviour
{
	public float delay, duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float elapsed;

	public void ResetToBeginning() { elapsed = 0; Sample(0); }
	public void PlayForward() { elapsed = 0; enabled = true; }
	void Update()
	{
		elapsed += RealTime.deltaTime;
		// The stub samples linearly, plays once and always runs on unscaled time; NGUI's tweeners
		// also apply an animation curve, a Loop or PingPong style and an ignoreTimeScale choice.
		float f = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1;
		if (elapsed < delay) return;
		Sample(f);
		if (f >= 1) { enabled = false; EventDelegate.Execute(onFinished); }
	}
	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch { public Vector2 pos; }
	/// <summary>The finger the host presses with; its pos is where it is on the screen.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}
}
