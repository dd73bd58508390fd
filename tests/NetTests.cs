using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Heartbeats and pushes, log upload, data tables, the network layers.
[Collection("game")]
public class NetTests
{
	const string Panel = "/UIRoot/Camera/Panel/", DialogPath = Panel + "CenterAnchor/Dialog";
	readonly Game game;

	public NetTests(Game game)
	{
		this.game = game;
	}

	[Fact]
	public void PushesAndTheHttpHeartbeatReachThePlayer()
	{
		Player player = Player.Instance;
		int before = Amount(21);
		Dictionary<int, PlayerTask> tasks = player.playerTaskDict;
		List<PlayerMail> mails = new List<PlayerMail>(player.playerMailList);
		GameObject taskButton = GameObject.Find(Panel + "TLAnchor/WeekTasks"), mailButton = GameObject.Find(Panel + "BRAnchor/MessageButton");
		GameObject redPoint = GameObject.Find(Panel + "BRAnchor/DailyLogin/RedPoint");
		bool[] shown = { taskButton.activeSelf, mailButton.activeSelf, redPoint.activeSelf };
		OtherPlayer other = new OtherPlayer(game, "net-tests-inviter");
		try
		{
			game.ServerCommand("additem " + player.Id + " 21 3");
			game.ServerCommand("newtask " + player.Id + " 3 1 4");
			Assert.Equal(0L, other.Call("APPLYFRIEND", "friendId", player.Id)["ret"]);
			Assert.True(game.WaitUntil(() => Amount(21) == before + 3, 5), "ADDITEM");
			Assert.True(game.WaitUntil(() => player.playerTaskDict.ContainsKey(3) && player.playerTaskDict[3].IsComplete && player.playerTaskDict[3].Progress == 4, 5), "NEWTASK");
			Assert.True(game.WaitUntil(() => player.playerMailList.ToArray().Any(m => m.FromPlayerId == other.Id), 5), "NEWMAIL");
			Assert.Equal(player.playerMailList.Count, player.mailCount);

			// The HTTP heartbeat answers the server's state: a task (button shown), the day's login already
			// announced (red point off), a mail (mail button shown).
			taskButton.SetActive(false);
			redPoint.SetActive(true);
			game.Run("send /HeartBeat SendHeartBeat");
			Assert.True(game.WaitUntil(() => taskButton.activeSelf && !redPoint.activeSelf && mailButton.activeSelf, 5), "HEARTBEAT");
			Assert.Equal(3, DynamicButtonMgr.Instance.TaskId);
			Assert.Equal(1, DynamicButtonMgr.Instance.TaskStatus);
			Assert.True(game.ShowsWithin(Panel + "BRAnchor/MessageButton/MailAmount", "\"" + player.mailCount + "\"", 3));

			// A heartbeat that meets a network error still schedules the next one, 30 s later.
			HeartBeat heartBeat = Game.Find<HeartBeat>("/HeartBeat");
			ServerAddress address = HttpClient.gameServerAddress;
			heartBeat.StopAllCoroutines();
			HttpClient.gameServerAddress = new ServerAddress("127.0.0.1", NetHelp.FreePort());
			game.Run("send /HeartBeat SendHeartBeat");
			game.Run("wait 0.5");
			HttpClient.gameServerAddress = address;
			int beats = game.ServerCount("HTTP HEARTBEAT player " + player.Id);
			Time.timeScale = 100;
			bool next = game.WaitUntil(() => game.ServerCount("HTTP HEARTBEAT player " + player.Id) > beats, 2);
			Time.timeScale = 1;
			Assert.True(next, "no heartbeat after the error");
		}
		finally
		{
			game.ServerCommand("newtask " + player.Id + " -1");
			game.WaitUntil(() => player.playerTaskDict.ContainsKey(-1), 3);
			player.playerTaskDict = tasks;
			player.updateTaskCount = true;
			foreach (PlayerMail mail in player.playerMailList.ToArray().Where(m => m.FromPlayerId == other.Id).ToList())
			{
				bool done = false;
				CommandExecutor.Execute("RECECIVEMAIL", new Dictionary<string, object> { { "type", 1 }, { "mail_id", mail.Id }, { "is_accepted", false }, { "is_all", false } },
					o => done = true, o => done = true, o => done = true);
				game.WaitUntil(() => done, 5);
			}
			player.playerMailList = mails;
			player.mailCount = mails.Count;
			player.updateMailCount = true;
			if (player.GetPlayerItem(21) != null)
			{
				player.GetPlayerItem(21).Amount = before;
			}
			DynamicButtonMgr.Instance.TaskId = -1;
			HeartBeat heartBeat = Game.Find<HeartBeat>("/HeartBeat");	// one 30 s round again, not two
			heartBeat.StopAllCoroutines();
			heartBeat.StartCoroutine("Schedule");
			taskButton.SetActive(shown[0]);
			mailButton.SetActive(shown[1]);
			redPoint.SetActive(shown[2]);
		}
	}

	int Amount(int itemId)
	{
		PlayerItem item = Player.Instance.GetPlayerItem(itemId);
		return item == null ? 0 : item.Amount;
	}

	// The uploader keeps polling while there is no log, sends 300 lines a round, and trims only what it sent (a
	// line written while the upload is on its way stays).
	[Fact]
	public void LogUploaderSends300LinesAndKeepsTheRest()
	{
		LogUploader uploader = Game.Find<LogUploader>("/LogUploader");
		string path = LogFactory.logPath;
		List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
		lines.AddRange(Enumerable.Range(1, 450).Select(i => "net-tests line " + i));
		uploader.StopAllCoroutines();
		File.Delete(path);
		uploader.Upload();
		File.WriteAllLines(path, lines);
		using (ConsoleCapture console = new ConsoleCapture())
		{
			Assert.True(game.WaitUntil(() => console.Text.Contains(lines[0]), 7), "no upload within 7 s");
		}
		File.AppendAllText(path, "written during the upload\n");
		string arrived = "LOGNEW: " + Math.Min(300, lines.Count) + " log lines arrived from player " + Player.Instance.Id;
		Assert.True(game.WaitUntil(() => game.ServerOutput.Contains(arrived) && File.ReadAllLines(path).FirstOrDefault() != lines[0], 5), arrived);
		Assert.Equal(lines.Skip(300).Concat(new[] { "written during the upload" }), File.ReadAllLines(path));
	}

	// Every goods the code names is in the tables and grants known items; a table in persistentDataPath (an
	// unpacked update) overrides the shipped one, and goods come sorted by order-id.
	[Fact]
	public void DataTablesHoldWhatTheCodeNames()
	{
		ResourcesMgr data = ResourcesMgr.Instance;
		int[] named = { 33, 43, 44, 45, 51, 52, 53, 55, 56, 57, 63, 64, 69, 70, 71, 72, 73, 75, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 92, 93 };
		foreach (int id in named)
		{
			Goods goods = data.GetGoods(id);
			Assert.True(goods != null, "goods " + id);
			ItemGift gift = data.GetItemGiftByItemId(goods.ItemId);
			foreach (int item in gift == null ? new[] { goods.ItemId } : gift.ItemIdDic.Keys.ToArray())
			{
				Assert.True(data.GetItem(item) != null, "goods " + id + " grants unknown item " + item);
			}
		}
		Assert.All(new[] { 1, 3, 5 }, id => Assert.NotNull(data.GetCannon(id)));
		Assert.All(new[] { -100, -3, -2, -1, 1001, 1002, 1003, 1004, 1005, 1006, 2001, 2002, 2003, 2004, 2005 },
			code => Assert.NotNull(data.GetErrorMsg(code, null)));

		string file = Application.persistentDataPath + "/goods.xml";
		string row = "<goods id=\"{0}\" name=\"n\" description=\"d\" price=\"1.5\" amount=\"1\" item-id=\"1\" item-type=\"1\" payment-type=\"1\" "
			+ "free-give=\"0\" show-in-shop=\"true\" order-id=\"{1}\" img=\"i\" pay-code=\"p\" system-platform=\"0\" publish-platform=\"0\"/>";
		File.WriteAllText(file, "<goods-list>" + string.Format(row, 901, 2) + string.Format(row, 902, 1) + "</goods-list>");
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		try
		{
			Assert.Equal(new[] { 902, 901 }, XmlUtil.LoadGoodsList().Select(g => g.Id));
			// A device whose numbers use a decimal comma reads the tables' dotted decimals alike.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal(1.5f, XmlUtil.LoadGoodsList()[0].Price);
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
			File.Delete(file);
		}
	}

	// A network failure (the TCP address points at an unused port) opens the retry dialog; the retry reconnects,
	// the server then wants a login (1006), the next retry logs in again and the friend request goes through.
	[Fact]
	public void NetworkFailureDialogReconnectsAndLogsInAgain()
	{
		NetworkCommunication network = NetworkCommunicationMgr.INSTANCE.GetNetworkCommunication(SERVER.GameServer);
		string retry = ResourcesMgr.Instance.GetErrorMsg(-100, null);
		OtherPlayer other = new OtherPlayer(game, "net-tests-friend");
		Dialog dialog = Game.Find<Dialog>(DialogPath);
		bool passed = false;
		try
		{
			network.CloseConnectAndThread();
			Assert.Throws<ResponseException>(() => network.Connect("127.0.0.1", NetHelp.FreePort()));
			game.Run("send CenterAnchor/MainModule Open");
			game.Run("send CenterAnchor/MainModule OpenAddFriend");
			game.Run("type MainModule/AddFriend/input " + other.Id);
			game.Run("send MainModule/AddFriend Send");
			Assert.True(game.ShowsWithin(DialogPath, retry, 5), "no retry dialog");
			network.Connect("127.0.0.1", Player.Instance.TcpPort);	// the server is reachable again
			game.Run("send " + DialogPath + " OnOk");
			Assert.True(game.WaitUntil(() => dialog.gameObject.activeSelf, 5), "no 1006 dialog");
			Assert.Contains(retry, game.Run("show " + DialogPath));
			string login = "TCP LOGIN player " + Player.Instance.Id;
			int logins = game.ServerCount(login);
			game.Run("send " + DialogPath + " OnOk");
			Assert.True(game.ShowsWithin(DialogPath, "好友请求发送成功", 10), game.Run("show " + DialogPath));
			// The second retry logs in once: the first retry's reconnect is not run again.
			game.Run("wait 0.3");
			Assert.Equal(logins + 1, game.ServerCount(login));
			passed = true;
		}
		finally
		{
			dialog.Close();
			game.Run("send MainModule/AddFriend Close");
			game.Run("send CenterAnchor/MainModule Close");
			if (!passed)
			{
				Player.Instance.GetPlayerDao().Login(Player.Instance);
				NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage("LOADFRIENDS", 5000);
			}
		}
	}

	// Each HTTP LOGIN and each retry logs in on a new TCP connection: the end of the old connection must neither
	// close the new one (the next request would go out unlogged, 1006) nor leave its reads waiting (no reply, -3).
	[Fact]
	public void RepeatedTcpLoginsKeepTheChannelLoggedIn()
	{
		Player player = Player.Instance;
		string codes = "";
		lock (NetHelp.TcpSessionLock)	// one login at a time, as the game's own session start does
		{
			for (int i = 0; i < 200; i++)
			{
				player.GetPlayerDao().Login(player);
				NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage("LOADFRIENDS", 5000);
				try
				{
					player.GetPlayerDao().SendAddFriend(player, player.Id);
				}
				catch (ResponseException e)
				{
					codes += e.ErrorCode == 1003 ? "" : " " + e.ErrorCode;
				}
			}
		}
		Assert.Equal("", codes);
	}

	// TCP is a stream: a frame split over two reads must still arrive, whether a reply (by seq) or a push (by cmd).
	[Fact]
	public void FramesSplitAcrossReadsArrive()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		byte[] reply = Frame("NETTEST", 987654, 0), push = Frame("NETTESTPUSH", 0, 300);
		new Thread(() =>
		{
			using (Socket s = listener.AcceptSocket())
			{
				s.NoDelay = true;
				s.Send(reply, 1, SocketFlags.None);
				Thread.Sleep(200);
				s.Send(reply.Skip(1).Concat(push.Take(150)).ToArray());
				Thread.Sleep(200);
				s.Send(push.Skip(150).ToArray());
				Thread.Sleep(1000);
			}
		}) { IsBackground = true }.Start();
		NetworkCommunication network = new NetworkCommunication(SERVER.GameServer);
		try
		{
			network.ConnectAndStartThread("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			Assert.Equal("NETTEST", NetworkCommunicationMgr.INSTANCE.GetDataPackage(987654, 3000).cmd);
			Assert.Equal(push.Length - 2, NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage("NETTESTPUSH", 3000).bytes.Length);
		}
		finally
		{
			network.CloseConnectAndThread();
			listener.Stop();
		}
	}

	// A ResponseMsg frame written by hand (the test also sees the server's copy of the class): cmd = 1, seq = 3, msg = 4.
	static byte[] Frame(string cmd, int seq, int msgLength)
	{
		List<byte> body = new List<byte> { 0x0A, (byte)cmd.Length };
		body.AddRange(cmd.Select(c => (byte)c));
		foreach (int[] field in new[] { new[] { 0x18, seq }, new[] { 0x22, msgLength } })
		{
			for (int v = field[1], key = field[0]; v > 0; v >>= 7, key = -1)
			{
				if (key >= 0)
				{
					body.Add((byte)key);
				}
				body.Add((byte)(v >= 0x80 ? v & 0x7F | 0x80 : v));
			}
		}
		body.AddRange(new byte[msgLength]);
		return new[] { (byte)(body.Count >> 8), (byte)body.Count }.Concat(body).ToArray();
	}
}

static class NetHelp
{
	// The lock under which the game starts its TCP session after each HTTP LOGIN (on a thread of its own).
	public static object TcpSessionLock
	{
		get { return typeof(PlayerDAO).GetField("sessionLocker", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// A second server stand-in (its own settings on the command line), stopped by the caller.
	public static Process StartServer(int port, string settings)
	{
		Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe") + "\" " + port + " " + settings)
		{
			UseShellExecute = false, RedirectStandardOutput = true
		});
		Assert.StartsWith("GameServer:", p.StandardOutput.ReadLine());
		return p;
	}
}

// What the game writes to the console while it is open.
sealed class ConsoleCapture : IDisposable
{
	readonly TextWriter old = Console.Out;
	readonly StringWriter text = new StringWriter();
	readonly TextWriter sync;

	public ConsoleCapture()
	{
		sync = TextWriter.Synchronized(text);
		Console.SetOut(sync);
	}

	public string Text
	{
		get { lock (sync) { return text.ToString(); } }
	}

	public void Dispose()
	{
		Console.SetOut(old);
	}
}
