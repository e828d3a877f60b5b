/*
 * Lazily created singleton mapping resource paths to GameObjectPool instances. Borrowing from an
 * unknown path creates its pool on demand, and InitResource creates one in advance. Returning to
 * an unknown path only logs a warning and leaves the object as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager{
	private static PoolManager _instance;
	public static string DamageOuchFilePath 	= "Prefab/Effect/DamageOuch";
	public static string DamageTextFilePath 	= "Prefab/Effect/DamageText";
	public static string BombAnimFilePath 		= "Prefab/Effect/BombAnim";		
	
	public static PoolManager Instance
	{
		get{
			if(_instance == null)
				_instance = new PoolManager();
			return _instance;
		}
	}
	public Dictionary<string,GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();
	
	public bool InitResource(string path)
	{
		// Returns true in every case; an existing pool is kept rather than replaced.
		if(_resourcePool.ContainsKey(path))
			return true;
		
		GameObjectPool pool = new GameObjectPool(path);
		_resourcePool[path] = pool;
		
		return true;
	}
	
	public void Clear()
	{
		// Drops the pool references only; objects already handed out stay where they are.
		_resourcePool.Clear();
	}
	
	public GameObject BorrowResource(string path)
	{
		if(_resourcePool.ContainsKey(path))
		{
			return _resourcePool[path].Borrow();
		}
		else{
			GameObjectPool pool = new GameObjectPool(path);
			_resourcePool[path] = pool;
			return pool.Borrow();
		}
	}
	
	public void ReturnResource(string path, GameObject go)
	{
		if(!_resourcePool.ContainsKey(path))
		{
			Debug.LogWarning("Can't find resource pool by path:" + path);
			return;
		}
		
		_resourcePool[path].Return(go);
	}
}
