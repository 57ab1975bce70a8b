/*
 * Generic object pool. The constructor has subclasses set the name and prefab. CreateGameObject
 * reuses the first idle item or builds a new one, and RemoveGameObject moves an item back to the
 * idle list.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BasePool<T> {

	public string poolName;
	protected GameObject prefab;
	public List<T> poolList = new List<T>();
	public List<T> usedList = new List<T>();

	/// <summary>
	/// The abstract setup runs from the base constructor, before any derived constructor body.
	/// </summary>
	public BasePool()
	{
		InitiatePoolName();
		InitiatePoolPrefab();
	}

	protected abstract void InitiatePoolName();
	//加载预制体
	protected abstract void InitiatePoolPrefab();
	//new 一个新的T
	protected abstract T CreatANewT();

	protected virtual void InitiateGameObject(T target)
	{}

	protected virtual void ResetGameObjectState(T target)
	{}

	protected abstract void RemoveAT(T target);

	public T CreateGameObject()
	{
		T t;

		if(poolList.Count > 0)
		{
			t = poolList[0];
			poolList.RemoveAt(0);
			ResetGameObjectState(t);
		}
		else
		{
			t = CreatANewT();
			InitiateGameObject(t);
		}

		usedList.Add(t);

		return t;
	}

	public void RemoveGameObject(T target)
	{
		usedList.Remove(target);
		poolList.Add(target);
		RemoveAT(target);
	}
}
