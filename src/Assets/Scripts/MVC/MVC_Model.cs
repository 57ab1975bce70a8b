/*
 * Base class for plain data models. The constructor calls InitiateName, so each model has its
 * _name before registration.
 */
using UnityEngine;

/// <summary>
/// MVC框架数据模型类（非MonoBehaviour）
/// </summary>
public abstract class MVC_Model
{
	public string _name;

	protected abstract void InitiateName();
	
	public MVC_Model()
	{
		InitiateName();
	}
}
