/*
 * Drives two camera effects from Update. One is a vertical shake whose sign flips each frame while
 * its size fades linearly to zero. The other is a slow-motion zoom that lowers Time.timeScale,
 * zooms toward a point and then eases back to normal speed. Outside level 0 the zoom has an 8
 * second cooldown, and its public remaining time lets CameraFollower hold still while it runs.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public  class CameraShakeZoom : MonoBehaviour
{
	#region ShakeData
	private float ShakeTime;
	private float ShakeAmplitude;
	private float ShakeAmplitudeTemp;
	private float ShakeTimeTemp;
	private float ShakeinitY;
	#endregion

	#region SlowTimeData
	private float SlowTimeScale;
	private float SlowTimeDuration;
	public float SlowTimeDurationTemp;
	private float SlowTimeInitTime;
	private float initCameraSize;
	private float initCameraSize2;
	private float ZoomScale;
	private Vector3 initCameraPos;
	private Vector3 initCameraPos2;
	
	private Vector3 center;
	#endregion

	#region SlowZoomCoolDown
	private float SlowZoomCoolDown = 8;
	private float SlowZoomCoolDownTemp;
	#endregion
	public void ShakeScreen(float amplitude, float duration)
	{
		ShakeTime = duration;
		ShakeTimeTemp = duration;
		ShakeAmplitude = amplitude;
		ShakeAmplitudeTemp = amplitude;
		// Every shake centres on y 0, snapping the camera there first.
		ShakeinitY = 0;
		transform.position = new Vector3(transform.position.x, ShakeinitY, transform.position.z);
	}
	
	public void SlowAndZoomIn(float timeScale, Vector3 _center, float zoom, float duration)
	{
		if (GameRunningData.Instance.LevelId != 0)
		{
			if (SlowZoomCoolDownTemp > 0)
			{
				// During the cooldown the request is dropped entirely, and timeScale is left
				// unchanged.
				return;
			}
			SlowZoomCoolDownTemp = SlowZoomCoolDown;
		}

		
		SlowTimeInitTime = 1;
		SlowTimeScale = timeScale;
		SlowTimeDuration = duration;
		SlowTimeDurationTemp = duration;
		Time.timeScale = timeScale;
		initCameraSize = camera.orthographicSize;
		ZoomScale = initCameraSize / zoom;
		initCameraPos = transform.position;
		center = _center;
	}

	void Update()
	{
		if (SlowZoomCoolDownTemp > 0)
		{
			SlowZoomCoolDownTemp -= Time.deltaTime;
		}
		// Skipped while paused, so a shake freezes rather than running out.
		if (ShakeTimeTemp > 0 && Time.timeScale > 0)
		{
			ShakeTimeTemp -= Time.deltaTime;
			transform.position = new Vector3(transform.position.x, ShakeinitY + ShakeAmplitudeTemp, transform.position.z);
			// The size falls linearly with elapsed time. For example, amplitude 0.05 over 0.2 s
			// gives an offset of ±0.025 halfway through.
			ShakeAmplitudeTemp = (ShakeAmplitudeTemp < 0 ? -1 : 1) * Mathf.Lerp(ShakeAmplitude, 0, 1 - ShakeTimeTemp / ShakeTime);
			ShakeAmplitudeTemp = -ShakeAmplitudeTemp;
			if (ShakeTimeTemp <= 0)
			{
				transform.position = new Vector3(transform.position.x, ShakeinitY, transform.position.z);
				ShakeAmplitude = 0;
			}
		}
		if (SlowTimeDurationTemp > 0 && Time.timeScale > 0)
		{
			// Dividing by timeScale counts the duration in real seconds, so a 0.2 scale does not
			// stretch it fivefold.
			SlowTimeDurationTemp -= Time.deltaTime / Time.timeScale;
			if (SlowTimeDurationTemp <= 0)
			{
				Time.timeScale = SlowTimeInitTime;
			}
			else if (SlowTimeDurationTemp < SlowTimeDuration * .2f)
			{
				// In the last 20%, timeScale climbs back to 1 and the size widens toward 2.4 from
				// wherever the zoom-in left it.
				float zoomScale = 1 - SlowTimeDurationTemp / (SlowTimeDuration * .2f);
				Time.timeScale = Mathf.Lerp(SlowTimeScale, 1, zoomScale);
				camera.orthographicSize = Mathf.Clamp(Mathf.Lerp(initCameraSize2, 2.4f, zoomScale), 1.8f, 2.4f);
				transform.position = new Vector3(Mathf.Lerp(initCameraPos2.x, Mathf.Max(center.x,0), zoomScale)  , initCameraPos2.y, initCameraPos2.z);
			}
			else 
			{
				// In the first 80%, the size moves to initCameraSize / zoom, clamped to 1.8–2.4,
				// so 2.4 with zoom 1.5 aims at 1.6 but stops at 1.8. The x position moves toward
				// the centre, never below 0.
				float zoomScale = 1 - (SlowTimeDurationTemp - SlowTimeDuration * .2f) / (SlowTimeDuration * .8f);
				camera.orthographicSize =Mathf.Clamp(Mathf.Lerp(initCameraSize, ZoomScale, zoomScale), 1.8f, 2.4f);
				transform.position = new Vector3(Mathf.Lerp(initCameraPos.x, Mathf.Max(center.x,0), zoomScale)  , initCameraPos.y, initCameraPos.z);
				// Saved each frame so the ease-out starts from where the zoom-in ended.
				initCameraSize2 = camera.orthographicSize;
				initCameraPos2 = transform.position;
			}
		}
	}
}
