/*
 * Captures Unity log messages and draws them on screen with OnGUI, errors and exceptions in red
 * and others in white. Awake registers the callback. The lists are static, so all instances share
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugCatcher : MonoBehaviour {
	
	private static List<string> mWriteTxt = new List<string>();


	public static List<string> mLines = new List<string>(); //以帧为单位缓存值。
	public static List<string> normalLogs = new List<string>(); //缓存正常信息


	void Awake()
	{
		InitiateDebugCatcher();
	}

	/// <summary>
	/// 注册捕获，捕获log信息，使得log信息存储到数组中，显示在手机上。必须注册
	/// </summary>
	public void InitiateDebugCatcher()
	{
		//捕获log信息.
		Application.RegisterLogCallback (HandleLog);
	}
	
	//委托，log信息事件响应函数
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		mWriteTxt.Add(logString + "\r\n");
		if(type == LogType.Error || type == LogType.Exception)
		{
			Log(logString + "   stackTrace: " + stackTrace);
		}
		else
		{
			LogNormal(logString + "   stackTrace: " + stackTrace);
		}
	}
	//将报错信息的内容存储在列表里
	public static void Log(params object[] objs)
	{
		string text = "";
		for(int i = 0; i < objs.Length; ++i)
		{
			if(0 == i)
			{
				text += objs[i].ToString();
			}
			else
			{
				text += ", " + objs[i].ToString();
			}
		}
		
		// Outside play mode the text is built but not stored.
		if(true == Application.isPlaying)
		{
			// Removes the oldest line once more than 20 exist, so at most 21 are kept.
			if(mLines.Count > 20)
			{
				mLines.RemoveAt(0);
			}
			mLines.Add(text);
		}
	}

	/// <summary>
	/// Logs the normal. 正常log信息
	/// </summary>
	/// <param name="logInfo">Log info.</param>
	static void LogNormal(string logInfo)
	{
		// Keeps only the latest five normal messages, dropping the oldest first.
		if(normalLogs.Count < 5)
			normalLogs.Add(logInfo);
		else
		{
			normalLogs.RemoveAt(0);
			normalLogs.Add(logInfo);
		}
	}

	void OnGUI ()
	{
		GUI.color = Color.red;
		//在手机背景上显示报错信息
		for (int i = 0, imax = mLines.Count; i < imax; ++i)
		{
			GUILayout.Label(mLines[i]);
		} 
		GUI.color = Color.white;
		for (int i = 0, imax = normalLogs.Count; i < imax; ++i)
		{
			GUILayout.Label(normalLogs[i]);
		} 
	}
}
