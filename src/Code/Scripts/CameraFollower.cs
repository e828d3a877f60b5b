/*
 * Each frame eases the camera so its viewport centre moves toward the target, clamped to rangeX
 * and rangeY. It stands aside while CameraShakeZoom runs a slow-motion zoom, so the two never move
 * the camera at once.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
//镜头跟着主角跑
public  class CameraFollower : MonoBehaviour
{
	public GameObject target;
	public Vector2 rangeX;	// left and right boundary
	public Vector2 rangeY;	// top and bottom boundary
	public float dampTime = 0.3f;   // camera damp
	
	private Vector3 _velocity = Vector3.zero;

	CameraShakeZoom _cameraShakeZoom;
	void Start ()
	{
		_cameraShakeZoom = transform.GetComponent<CameraShakeZoom>();
	}
	
	void Update ()
	{
		if (_cameraShakeZoom.SlowTimeDurationTemp > 0)
		{
			return;
		}
		Vector3 playerPos = camera.WorldToViewportPoint(target.transform.position);
		// The world offset from the viewport centre to the target, measured at the target's depth.
		Vector3 delta = target.transform.position - camera.ViewportToWorldPoint(new Vector3(.5f, .5f, playerPos.z));
		Vector3 destination = transform.position + delta;
		destination.x = Mathf.Clamp(destination.x, rangeX.x, rangeX.y);
		destination.y = Mathf.Clamp(destination.y, rangeY.x, rangeY.y);
		// SmoothDamp reaches the clamped destination in roughly dampTime seconds and keeps its
		// speed in _velocity between frames.
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, dampTime);
	}
	
	
}
