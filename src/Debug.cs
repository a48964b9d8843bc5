/*
 * Static Debug class that stands in for UnityEngine.Debug wherever code names Debug unqualified.
 * It forwards log, error, warning, line and ray calls to Unity only when isDebugBuild is true, so
 * those calls do nothing in non-debug builds.
 */
using System;
using UnityEngine;

/// <summary>
/// Overrapping Debug : UnityEngine.Debug
/// Debug must be used via this object
/// </summary>
public static class Debug
{
    /// <summary>
    /// Unity's flag is read again on every access.
    /// </summary>
    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

	//	Log
	public static void Log(object message)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.Log(message);
	}
	public static void Log(object message, UnityEngine.Object context)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.Log(message, context);
	}



	//	Error
	public static void LogError(object message)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.LogError(message);
	}
	public static void LogError(object message, UnityEngine.Object context)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.LogError(message, context);
	}



	//	Warning
	public static void LogWarning(object message)
	{
        // Warnings hand message.ToString() to Unity instead of the object itself.
        if (Debug.isDebugBuild)
			UnityEngine.Debug.LogWarning(message.ToString());
	}
	public static void LogWarning(object message, UnityEngine.Object context)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.LogWarning(message.ToString(), context);
	}



	//	Draw Line
	public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
	{
        // The default color has all channels at zero, and a duration of 0 draws the line for a
        // single frame.
        if (Debug.isDebugBuild)
			UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}
	//	Draw Ray
	public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f, bool depthTest = true)
	{
        if (Debug.isDebugBuild)
			UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
	}
	//	Assert
	public static void Assert(bool condition)
	{
		// Assert ignores isDebugBuild and throws a plain Exception with no message in every build.
		if(!condition)
		{
			throw new System.Exception();
		}
	}
}
