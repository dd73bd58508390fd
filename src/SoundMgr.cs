using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music and sounds. There is no audio device here, so it logs what it loads and plays.
/// </summary>
public class SoundMgr
{
	public static readonly SoundMgr Instance = new SoundMgr();

	private HashSet<string> loaded = new HashSet<string>();

	public void LoadMusic(string name)
	{
		LoadSound(name);
	}

	public void LoadSound(string name)
	{
		if (loaded.Add(name))
		{
			Debug.Log("[sound] load " + name);
		}
	}

	public void PlaySound(string name, bool loop = false)
	{
		LoadSound(name);
		Debug.Log("[sound] play " + name + (loop ? " (loop)" : string.Empty));
	}
}
