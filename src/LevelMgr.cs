using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the scenes and keeps the chapter and level being played; lives across scene loads.
/// </summary>
public class LevelMgr : SingletonDestroyable<LevelMgr>
{
	private string levelToLoad;
	private string waiting;
	private int curLevel;
	private int loadCount;

	public int CurChapter { get; set; }
	public bool logoutEnter;

	public static LevelMgr Instance
	{
		get { return (LevelMgr)mInstance; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The level last asked for, or the loaded one when none was.
	/// </summary>
	public string LevelToLoad
	{
		get { return levelToLoad ?? Application.loadedLevelName; }
	}

	public int GetCurLevel()
	{
		return curLevel;
	}

	public void LoadLevelByLoading(string levelName)
	{
		if (levelName == waiting)
		{
			return;
		}
		waiting = levelName;
		levelToLoad = levelName;
		int.TryParse(levelName, out curLevel);
		StartCoroutine(Loading(levelName, ++loadCount));
	}

	/// <summary>
	/// The main scene waits for the login to end (at most 5 s, then it opens on the local data);
	/// other levels load on the next frame. A later request replaces a waiting one; a request for the
	/// level already waiting (the login screen asks each frame once its bar is full) is that same load.
	/// </summary>
	private IEnumerator Loading(string levelName, int load)
	{
		DateTime end = DateTime.Now.AddSeconds(5);
		do
		{
			yield return null;
		}
		while (levelName == "MainScene" && !Player.Instance.IsLogined && DateTime.Now < end);
		if (load == loadCount)
		{
			waiting = null;
			Application.LoadLevel(levelName);
		}
	}

	/// <summary>
	/// Frees what the login scene held before the main scene comes in.
	/// </summary>
	public void FindDestroyResource()
	{
		GC.Collect();
	}

	/// <summary>
	/// tk2d sprite collections would be reloaded after a resource update; this code has none.
	/// </summary>
	public void ReloadTk2dSprite()
	{
		Debug.Log("[level] no tk2d sprite collection to reload");
	}
}
