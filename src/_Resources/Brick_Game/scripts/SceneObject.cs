/*
 * Each frame sets z to y times 1000, e.g. y 0.5 gives z 500.
 */
using UnityEngine;

public class SceneObject : MonoBehaviour {

	protected virtual void Update () 
	{
		Vector3 pos = transform.position;
		pos.z = pos.y * 1000;
		transform.position = pos;
	}
}
