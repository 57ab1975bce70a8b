/*
 * Routes the Escape key: the most recently pushed handler is popped and run, and only with an
 * empty stack does the base handler run. ChangeBaseBack replaces the base and drops every pushed
 * handler. The static state outlives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackListener : MonoBehaviour
{
    private static Void_NoneHandler baseBack;
    private static Stack<Void_NoneHandler> backStack = new Stack<Void_NoneHandler>();
    
    protected void Awake()
    {
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backStack.Count != 0)
                backStack.Pop()();
            else
            {
                if (baseBack != null)
                    baseBack();
            }
        }
    }

    public static void RemoveTopMethod()
    {
        if (backStack.Count != 0)
            backStack.Pop();
    }

    public static void ChangeBaseBack(Void_NoneHandler method)
    {
        baseBack = method;
        backStack.Clear();
    }

    public static void PushBackMethod(Void_NoneHandler method)
    {
        backStack.Push(method);
    }
}
