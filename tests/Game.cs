using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// One game for the whole test run, as a player starts it: the server stand-in in its own process, the Launcher's
// scene lists, LoginScene, the start button, then MainScene with a logged-in player.
public class Game : IDisposable
{
	public readonly int Port;
	public readonly string Data;
	public readonly string LoginScreenAfterLogin;	// `show LoginServer` a second after LOGIN has answered
	readonly Process server;
	readonly StringBuilder serverOutput = new StringBuilder();

	public Game()
	{
		Port = NetHelp.FreePort();
		server = StartServer(Port);
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Port.ToString());
		Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Configure(Data, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"));
		Scenes.Register();
		EngineHost.LoadScene("LoginScene");
		Commands.Wait(1);
		Run("send Buttons/StarButton OnClick");
		Assert.True(WaitUntil(() => Player.Instance.IsLogined, 30), "login: " + ServerOutput);
		Commands.Wait(1);
		LoginScreenAfterLogin = Commands.Run("show LoginServer");
		Assert.True(WaitUntil(() => Application.loadedLevelName == "MainScene" && Player.Instance.IsLogined, 30), "login: " + ServerOutput);
		Commands.Wait(1);
	}

	Process StartServer(int port)
	{
		Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe") + "\" " + port)
		{
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		});
		p.OutputDataReceived += (s, e) => { lock (serverOutput) { serverOutput.AppendLine(e.Data); } };
		p.BeginOutputReadLine();
		WaitUntil(() => ServerOutput.Contains("GameServer:"), 20);
		return p;
	}

	public string ServerOutput { get { lock (serverOutput) { return serverOutput.ToString(); } } }

	// How many times the server stand-in has printed the text.
	public int ServerCount(string text)
	{
		return Regex.Matches(ServerOutput, Regex.Escape(text)).Count;
	}

	// A line typed at the server stand-in's console (additem, newtask).
	public void ServerCommand(string line)
	{
		server.StandardInput.WriteLine(line);
		server.StandardInput.Flush();
	}

	// A Launcher command line; fails the test on an error the command itself reports.
	public string Run(string line)
	{
		string output = Commands.Run(line);
		Assert.False(output.StartsWith("[error]") || output.StartsWith("send:") || output.StartsWith("show:") || output.StartsWith("type:"), line + ": " + output);
		return output;
	}

	// Runs frames until the condition holds or the seconds pass.
	public bool WaitUntil(Func<bool> condition, double seconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition())
		{
			if (watch.Elapsed.TotalSeconds > seconds)
			{
				return false;
			}
			Commands.Frame();
		}
		return true;
	}

	// Waits until `show PATH` prints the text.
	public bool ShowsWithin(string path, string text, double seconds)
	{
		return WaitUntil(() => Commands.Run("show " + path).Contains(text), seconds);
	}

	public static T Find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	public void Dispose()
	{
		Application.Quit();
		HeartBeatThread.INSTANCE.Stop();
		NetworkCommunicationMgr.INSTANCE.Clear();
		if (!server.HasExited)
		{
			server.Kill();
		}
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<Game>
{
}

// Another player on the same server, spoken for by raw HTTP commands (the body: 4 bytes, then gzip of the JSON).
public class OtherPlayer
{
	readonly string url;
	string auth;
	public string Id;

	public OtherPlayer(Game game, string deviceId)
	{
		url = "http://127.0.0.1:" + game.Port + "/";
		auth = (string)Call("AUTH", "deviceId", deviceId)["gameAuth"];
		Id = (string)Call("LOGIN", "deviceId", deviceId, "dataVersion", 0)["id"];
	}

	public Dictionary<string, object> Call(string cmd, params object[] keysAndValues)
	{
		Dictionary<string, object> request = new Dictionary<string, object> { { "cmd", cmd }, { "auth", auth }, { "id", Id } };
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			request[(string)keysAndValues[i]] = keysAndValues[i + 1];
		}
		MemoryStream body = new MemoryStream();
		body.Write(new byte[4], 0, 4);
		using (GZipStream gzip = new GZipStream(body, CompressionMode.Compress, true))
		{
			byte[] json = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(request));
			gzip.Write(json, 0, json.Length);
		}
		byte[] answer = new WebClient().UploadData(url, body.ToArray());
		MemoryStream text = new MemoryStream();
		new GZipStream(new MemoryStream(answer, 4, answer.Length - 4), CompressionMode.Decompress).CopyTo(text);
		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(text.ToArray()));
	}
}
