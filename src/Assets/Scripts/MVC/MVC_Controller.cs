/*
 * Base class for controller components. InitiateName runs in the constructor and again in Awake,
 * so _name is set before UseMVC registers under it.
 */
using UnityEngine;

/// <summary>
/// 控制器适配基类： MonoBehiavor
/// </summary>
public abstract class MVC_Controller : MonoBehaviour 
{
	public string _name;
	
	protected abstract void UseMVC();
	protected abstract void InitiateName();
	
	public MVC_Controller()
	{
		InitiateName();
	}
	
	protected virtual void Awake()
	{
		InitiateName();
		UseMVC();
	}
	
	protected virtual void Start()
	{
		
	}
}
