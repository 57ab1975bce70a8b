/*
 * Keeps one dictionary each for controllers, views and models, keyed by _name. Register methods
 * add entries and Get methods look them up by name and cast them. A missing name throws
 * KeyNotFoundException, and a wrong type yields null. Registering a name already present throws
 * ArgumentException, so ClearMVCInfo has to empty the dictionaries before the same names are
 * registered again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MVC框架总控制器  单例模式
/// </summary>
public class MVC_MainController : Singleton<MVC_MainController>
{
	
	private Dictionary<string, MVC_Controller> controllerDic = new Dictionary<string, MVC_Controller>();
	private Dictionary<string, MVC_View> viewDic = new Dictionary<string, MVC_View>();
	private Dictionary<string, MVC_Model> modelDic = new Dictionary<string, MVC_Model>();
	
	public T GetModel<T> (string name) where T : MVC_Model
	{
		return modelDic[name] as T;
	}
	
	public T GetView<T> (string name) where T : MVC_View
	{
		return viewDic[name] as T;
	}
	
	public T GetController<T>( string name) where T : MVC_Controller
	{
		return controllerDic[name] as T;
	}
	
	/// <summary>
	/// Clears the MVC info. 移除所有的MVC框架
	/// </summary>
	public void ClearMVCInfo()
	{
		controllerDic.Clear();
		viewDic.Clear();
		modelDic.Clear();
	}
	
	//_________________________________________________ 初始化MVC框架内容 ___________________________________________________________
	public T RegisterModel<T>() where T : MVC_Model, new()
	{
		T model = new T();
		modelDic.Add(model._name, model);
		return model;
	}
	
	public T RegisterView<T>( GameObject gameobject ) where T : MVC_View, new()
	{
		// The view is created as a new component on the object, not found on it.
		T view = gameobject.AddComponent<T>();
		viewDic.Add(view._name, view);
		return view;
	}
	
	/// <summary>
	/// Registers the controller. 把此MVC框架加入总控制器的字典内存储起来
	/// </summary>
	public void RegisterController<T>( GameObject gameobject ) where T : MVC_Controller, new()
	{
		// The controller must already be attached to the object; this only looks it up.
		T controller = gameobject.GetComponent<T>();
		controllerDic.Add(controller._name, controller);
	}
}
