/*
 * Base class for view components. The constructor sets _name through InitiateName for
 * registration.
 */
using UnityEngine;

public abstract class  MVC_View : MonoBehaviour 
{
	public string _name;
	
	protected abstract void InitiateName();
	
	public MVC_View()
	{
		InitiateName();
	}
}
