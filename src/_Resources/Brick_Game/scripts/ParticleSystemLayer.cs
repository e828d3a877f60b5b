/*
 * Copies the configured sorting layer and order onto the particle renderer once at start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemLayer : MonoBehaviour {
	public string sortingLayerName;
	public int sortingOrder;
	
	void Start () 
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		ps.renderer.sortingLayerName = sortingLayerName;
		ps.renderer.sortingOrder = sortingOrder;
	}
}
