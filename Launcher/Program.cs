// The start: does the engine host's part. Settings (--data DIR or GAME_DATA for persistentDataPath, default ./userdata;
// --resources DIR or GAME_RESOURCES, default the Resources folder beside this program), the scenes, then the frame
// loop at about 30 frames a second, running between two frames one command read from standard input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string data = Setting(args, "--data", "GAME_DATA", "userdata");
		string resources = Setting(args, "--resources", "GAME_RESOURCES", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"));
		EngineHost.Configure(Path.GetFullPath(data), Path.GetFullPath(resources));
		Scenes.Register();
		EngineHost.LoadScene("LoginScene");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (!EngineHost.QuitRequested && !lines.IsCompleted)
		{
			Commands.Frame();
			string line;
			if (lines.TryTake(out line))
			{
				string output = Commands.Run(line);
				if (output.Length > 0)
				{
					Console.WriteLine(output);
				}
			}
		}
		if (!EngineHost.QuitRequested)
		{
			Application.Quit();
		}
		// The game's network threads do not end by themselves; the player's process ends here, as on a device.
		Environment.Exit(0);
	}

	static string Setting(string[] args, string flag, string variable, string fallback)
	{
		int i = Array.IndexOf(args, flag);
		return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable) ?? fallback;
	}
}
