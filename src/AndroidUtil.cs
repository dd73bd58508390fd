using System.IO;
using UnityEngine;

/// <summary>
/// Calls into the Android activity.
/// </summary>
public static class AndroidUtil
{
	/// <summary>
	/// The activity converts the GIF file at filePath to PNG in place.
	/// </summary>
	public static void GifConvertPng(string filePath)
	{
		CallActivity("gifConvertPng", filePath);
	}

	public static void GifConvertPng(byte[] gifBytes, string outPath)
	{
		File.WriteAllBytes(outPath, gifBytes);
		FileTool.GifConvertPNG(outPath);
	}

	public static void logout()
	{
		CallActivity("logout");
	}

	private static void CallActivity(string method, params object[] args)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call(method, args);
			}
		}
	}
}
