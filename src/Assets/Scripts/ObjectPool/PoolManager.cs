/*
 * Central registry of GameObject pools keyed by pool name, with a separate slot for the bubble
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : Singleton<PoolManager> {

	public BasePool<BubbleController> bubblePool;

	public Dictionary<string, BasePool<GameObject>> poolDic = new Dictionary<string, BasePool<GameObject>>();

	public void RegisterPool(BasePool<GameObject> pool)
	{
		// Dictionary.Add throws if a pool with the same name is already registered.
		poolDic.Add(pool.poolName, pool);
	}

	public BasePool<GameObject> GetPool(string poolName)
	{
		if(poolDic.ContainsKey(poolName))
			return poolDic[poolName];

		return null;
	}

	public void RemovePool(string poolName)
	{
		if(poolDic.ContainsKey(poolName))
			poolDic.Remove(poolName);
	}

	public void ClearPool()
	{
		poolDic.Clear();bubblePool = null;
	}
}
