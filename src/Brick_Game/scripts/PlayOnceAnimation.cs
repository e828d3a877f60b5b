/*
 * Hands its object back to the assigned pool, or destroys it when there is none.
 */
using UnityEngine;

public class PlayOnceAnimation : MonoBehaviour {
	//pool
	public GameObjectPool pool;
	
	//animaition
	void Remove()
	{
		if(pool!=null)
			pool.Return(gameObject);
		else
			Destroy(gameObject);
	}
}
