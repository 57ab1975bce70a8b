/*
 * The first component of this type to wake becomes the static Instance; any later one destroys its
 * own component.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : class,new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
            instance = this as T;
        else
            Destroy(this);
    }
}
