// Stands in for the game's auth server, game server (HTTP commands and the framed TCP channel) and update file host; all state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayerProto;
using RequestMsgProto;
using ResponseMsgProto;

class PlayerRec
{
	public string Id;
	public int DataVersion;
	public JObject Data;	// the player JSON as last synced
	public HashSet<string> Friends = new HashSet<string>();
	public string Day;	// day the daily free lottery and daily login were last announced
	public int TaskId = -1, TaskStatus;
	public List<string> Logs = new List<string>();
}

class Mail { public long Id, Time; public int Type; public string From, To; }

class Conn { public NetworkStream S; public string PlayerId; }

static class GameServer
{
	static readonly object sync = new object();
	static readonly Dictionary<string, PlayerRec> players = new Dictionary<string, PlayerRec>();
	static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();	// device or platform id → player id
	static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();	// game auth → player id (null before LOGIN)
	static readonly Dictionary<string, Conn> online = new Dictionary<string, Conn>();
	static readonly List<Mail> mails = new List<Mail>();
	static readonly Random rnd = new Random();
	static long nextMailId = 1;
	static int port = 8600, tcpPort;
	static string bigVersion = "1.0.0", resVersion = "1.0", programVersion = "1.0.0", zipName;
	static byte[] zip;
	static readonly Dictionary<string, byte[]> stepZips = new Dictionary<string, byte[]>();	// "/version1.N.zip" for each step up to the current

	static void Main(string[] args)
	{
		foreach (string a in args)
		{
			string[] kv = a.Split(new[] { '=' }, 2);
			if (kv.Length == 1) port = int.Parse(a);
			else if (kv[0] == "version") bigVersion = kv[1];
			else if (kv[0] == "resource") resVersion = kv[1];
			else if (kv[0] == "program") programVersion = kv[1];
		}
		tcpPort = port + 1;
		zipName = "version" + resVersion + ".zip";
		string major = resVersion.Substring(0, resVersion.IndexOf('.') + 1);
		for (int n = 1; n <= int.Parse(resVersion.Substring(major.Length)); n++)
			stepZips["/version" + major + n + ".zip"] = zip = MakeZip("resource.txt", "resource-version:" + major + n + "\n");
		if (zip == null) zip = MakeZip("resource.txt", "resource-version:" + resVersion + "\n");

		TcpListener tcp = new TcpListener(IPAddress.Loopback, tcpPort);
		tcp.Start();
		Background(() => { while (true) { TcpClient c = tcp.AcceptTcpClient(); Background(() => Serve(c)); } });
		Background(Operator);
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		Console.WriteLine("GameServer: HTTP " + Url("") + ", TCP port " + tcpPort + ", version " + bigVersion + ", program_version " + programVersion
			+ ", resource_version resource-version:" + resVersion + " (" + zipName + ", " + zip.Length + " bytes)");
		while (true)
		{
			HttpListenerContext ctx = http.GetContext();
			try { Handle(ctx); }
			catch (Exception e) { Console.WriteLine("HTTP error: " + e.Message); ctx.Response.Abort(); }
		}
	}

	static void Background(ThreadStart f) { new Thread(f) { IsBackground = true }.Start(); }

	static string Url(string file) { return "http://127.0.0.1:" + port + "/" + file; }

	static byte[] MakeZip(string name, string text)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive z = new ZipArchive(ms, ZipArchiveMode.Create, true))
		using (StreamWriter w = new StreamWriter(z.CreateEntry(name).Open()))
			w.Write(text);
		return ms.ToArray();
	}

	static byte[] Gzip(byte[] data, CompressionMode mode)
	{
		MemoryStream ms = new MemoryStream();
		if (mode == CompressionMode.Compress)
			using (GZipStream g = new GZipStream(ms, mode)) g.Write(data, 0, data.Length);
		else
			using (GZipStream g = new GZipStream(new MemoryStream(data), mode)) g.CopyTo(ms);
		return ms.ToArray();
	}

	// ---- HTTP: POST / carries a command (4 bytes + gzip of JSON), GET serves version.txt and the resource zips
	static void Handle(HttpListenerContext ctx)
	{
		byte[] answer;
		string path = ctx.Request.Url.AbsolutePath;
		if (ctx.Request.HttpMethod == "GET")
		{
			if (path == "/version.txt")
				answer = Encoding.UTF8.GetBytes(new JObject {
					["program_version"] = programVersion,
					["resource_version"] = "resource-version:" + resVersion,
					["url"] = Url(zipName),
					["resource_version_size"] = new JArray(stepZips.Values.Select(z => z.Length))
				}.ToString(Formatting.None));
			else if (path == "/" + zipName) answer = zip;
			else if (stepZips.ContainsKey(path)) answer = stepZips[path];
			else { answer = new byte[0]; ctx.Response.StatusCode = 404; }
			Console.WriteLine("GET " + path + " " + ctx.Response.StatusCode);
		}
		else
		{
			MemoryStream body = new MemoryStream();
			ctx.Request.InputStream.CopyTo(body);
			JObject q = JObject.Parse(Encoding.UTF8.GetString(Gzip(body.ToArray().Skip(4).ToArray(), CompressionMode.Decompress)));
			JObject a = new JObject();
			string who = "-";
			int ret;
			lock (sync)
			{
				try { ret = Command(q, a, ref who); }
				catch (Exception) { ret = 1005; }
			}
			a["ret"] = ret;
			Console.WriteLine("HTTP " + q["cmd"] + " player " + who + " ret " + ret);
			byte[] gz = Gzip(Encoding.UTF8.GetBytes(a.ToString(Formatting.None)), CompressionMode.Compress);
			answer = new byte[4 + gz.Length];
			for (int i = 0; i < 4; i++) answer[i] = (byte)rnd.Next(128);
			Array.Copy(gz, 0, answer, 4, gz.Length);
		}
		ctx.Response.ContentLength64 = answer.Length;
		ctx.Response.OutputStream.Write(answer, 0, answer.Length);
		ctx.Response.Close();
	}

	static JToken P(JObject q, string key)
	{
		JToken t = q[key];
		if (t == null) throw new ArgumentException(key);
		return t;
	}

	static int Int(PlayerRec p, string key) { return (int?)p.Data[key] ?? 0; }

	static string Name(PlayerRec p) { return (string)p.Data["name"]; }

	static int Score(PlayerRec p, int stageId)
	{
		JArray stages = p.Data["stages"] as JArray ?? new JArray();
		return stages.Where(s => (int?)s["stageId"] == stageId).Select(s => (int?)s["score"] ?? 0).DefaultIfEmpty(0).Max();
	}

	static List<PlayerRec> Page(IEnumerable<PlayerRec> list, JObject q)
	{
		int page = (int)P(q, "page"), size = (int)P(q, "pageSize");
		return list.Skip((page - 1) * size).Take(size).ToList();
	}

	static int Command(JObject q, JObject a, ref string who)
	{
		string cmd = (string)q["cmd"];
		if (cmd == "AUTH")
		{
			string t = Guid.NewGuid().ToString("N");
			tokens[t] = null;
			a["gameAuth"] = t;
			a["ip"] = "127.0.0.1";
			a["port"] = port.ToString();
			a["version"] = bigVersion;
			a["url"] = bigVersion == "1.0.0" ? "null" : Url(zipName);
			a["tcpPort"] = tcpPort;
			return 0;
		}
		string token = (string)q["auth"], id;
		if (token == null || !tokens.TryGetValue(token, out id)) return 3;
		if (cmd == "LOGIN")
		{
			string account = q["platformId"] != null ? "platform:" + q["platformId"] : "device:" + P(q, "deviceId");
			if (!accounts.TryGetValue(account, out id))
			{
				do id = rnd.Next(100000, 1000000).ToString(); while (players.ContainsKey(id));
				// A new player starts at data version 1, so the client takes the name and id the server gave.
				players[id] = new PlayerRec { Id = id, DataVersion = 1, Data = new JObject { ["id"] = id, ["name"] = "玩家" + id, ["dataVersion"] = 1, ["curCannonId"] = 1 } };
				accounts[account] = id;
			}
			tokens[token] = who = id;
			a["dataVersion"] = players[id].DataVersion;
			a["id"] = id;
			a["player"] = players[id].Data;
			return 0;
		}
		if (id == null) return 2;	// authed but not logged in: the client logs in and repeats the command
		PlayerRec me = players[who = id], f;
		List<PlayerRec> circle = me.Friends.Select(x => players[x]).Concat(new[] { me }).ToList();
		switch (cmd)
		{
			case "SYCNDATA":
				JObject d = (JObject)q.DeepClone();
				d.Remove("cmd");
				d.Remove("auth");
				d["id"] = id;
				if (string.IsNullOrEmpty((string)d["name"])) d["name"] = Name(me);
				me.Data = d;
				me.DataVersion = (int?)d["dataVersion"] ?? 0;
				return 0;
			case "HEARTBEAT":
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				bool newDay = me.Day != today;
				me.Day = today;
				a["is_freelottery"] = newDay;
				a["has_dailyTask"] = newDay;
				a["has_task"] = me.TaskId >= 0;
				if (me.TaskId >= 0)
				{
					a["task_id"] = me.TaskId;
					a["task_status"] = me.TaskStatus;
				}
				a["mail_amount"] = mails.Count(m => m.To == id);
				return 0;
			case "LOGNEW":
				string[] lines = ((string)P(q, "log")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				me.Logs.AddRange(lines);
				Console.WriteLine("LOGNEW: " + lines.Length + " log lines arrived from player " + id + " (" + me.Logs.Count + " kept)");
				return 0;
			case "APPLYFRIEND":
				return Invite(me, (string)P(q, "friendId"));
			case "QUERYFRIENDS":
				a["friends"] = new JArray(Page(circle.OrderByDescending(p => Int(p, "totalStar")), q).Select(p => new JObject {
					["id"] = p.Id, ["name"] = Name(p), ["curCannonId"] = Int(p, "curCannonId"),
					["totalStar"] = Int(p, "totalStar"), ["maxStageId"] = Int(p, "maxStageId") }));
				return 0;
			case "REMOVEFRIENDS":
				foreach (JToken x in (JArray)P(q, "friendIdList"))
				{
					me.Friends.Remove((string)x);
					if (players.TryGetValue((string)x, out f)) f.Friends.Remove(id);
				}
				return 0;
			case "QUERYLEVELFRIENDS":
				int stageId = (int)P(q, "stageId");
				a["friends"] = new JArray(Page(circle.OrderByDescending(p => Score(p, stageId)), q).Select(p => new JObject {
					["name"] = Name(p), ["playerId"] = p.Id, ["curCannonId"] = Int(p, "curCannonId"), ["score"] = Score(p, stageId) }));
				return 0;
			case "QUERYMAIL":
				int type = (int)P(q, "type");
				a["playerMailList"] = new JArray(mails.Where(m => m.To == id && m.Type == type).Select(m => new JObject {
					["fromPlayerId"] = m.From, ["name"] = Name(players[m.From]), ["id"] = m.Id }));
				return 0;
			case "RECECIVEMAIL":
				int mailType = (int)P(q, "type");
				long mailId = (long)P(q, "mail_id");
				bool accepted = (bool)P(q, "is_accepted"), all = (bool)P(q, "is_all");
				List<Mail> chosen = mails.Where(m => m.To == id && m.Type == mailType && (all || m.Id == mailId)).ToList();
				if (!all && chosen.Count == 0) return 1004;
				foreach (Mail m in chosen)
				{
					mails.Remove(m);
					if (accepted && players.TryGetValue(m.From, out f))
					{
						f.Friends.Add(id);
						me.Friends.Add(f.Id);
					}
				}
				return 0;
		}
		return 1005;
	}

	// a friend invitation is a mail of type 1, pushed as NEWMAIL when the invitee is connected
	static int Invite(PlayerRec me, string friendId)
	{
		if (friendId == null || !players.ContainsKey(friendId)) return 1001;
		if (friendId == me.Id) return 1003;
		if (me.Friends.Contains(friendId)) return 1002;
		if (mails.Any(m => m.From == me.Id && m.To == friendId && m.Type == 1)) return 0;
		Mail mail = new Mail { Id = nextMailId++, Type = 1, From = me.Id, To = friendId, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
		mails.Add(mail);
		Push(friendId, "NEWMAIL", new PlayerMailMsg { id = mail.Id, type = 1, from_player_id = me.Id, title = Name(me), time = mail.Time });
		return 0;
	}

	// ---- TCP: frames of a 2-byte big-endian length and a protobuf message
	static byte[] ReadN(NetworkStream s, int n)
	{
		byte[] b = new byte[n];
		for (int got = 0, r; got < n; got += r)
			if ((r = s.Read(b, got, n - got)) <= 0) return null;
		return b;
	}

	static byte[] Encode(object msg)
	{
		MemoryStream ms = new MemoryStream();
		ProtoBuf.Serializer.NonGeneric.Serialize(ms, msg);
		return ms.ToArray();
	}

	static T Decode<T>(byte[] b) { return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(b ?? new byte[0])); }

	static void Send(Conn c, ResponseMsg m)
	{
		byte[] body = Encode(m), frame = new byte[body.Length + 2];
		frame[0] = (byte)(body.Length >> 8);
		frame[1] = (byte)body.Length;
		Array.Copy(body, 0, frame, 2, body.Length);
		c.S.Write(frame, 0, frame.Length);
	}

	// called under the lock; a push has seq 0
	static bool Push(string playerId, string cmd, object msg)
	{
		Conn c;
		if (!online.TryGetValue(playerId, out c)) return false;
		try { Send(c, new ResponseMsg { cmd = cmd, msg = msg == null ? null : Encode(msg) }); }
		catch (Exception e) { Console.WriteLine("push " + cmd + " to " + playerId + " failed: " + e.Message); return false; }
		Console.WriteLine("push " + cmd + " to player " + playerId);
		return true;
	}

	static void Serve(TcpClient client)
	{
		Conn c = new Conn { S = client.GetStream() };
		try
		{
			byte[] head, body;
			while ((head = ReadN(c.S, 2)) != null && (body = ReadN(c.S, (head[0] << 8) | head[1])) != null)
			{
				RequestMsg req = Decode<RequestMsg>(body);
				int ret;
				lock (sync)
				{
					try { ret = Tcp(c, req); }
					catch (Exception) { ret = 1005; }
					Send(c, new ResponseMsg { cmd = req.cmd, ret = ret, seq = req.seq });
					Console.WriteLine("TCP " + req.cmd + " player " + (c.PlayerId ?? "-") + " ret " + ret);
					if (req.cmd == "LOGIN" && ret == 0) Push(c.PlayerId, "LOADFRIENDS", null);
				}
			}
		}
		catch (Exception e) { Console.WriteLine("TCP connection closed: " + e.Message); }
		lock (sync)
		{
			Conn o;
			if (c.PlayerId != null && online.TryGetValue(c.PlayerId, out o) && o == c) online.Remove(c.PlayerId);
		}
		client.Close();
	}

	static int Tcp(Conn c, RequestMsg req)
	{
		switch (req.cmd)
		{
			case "LOGIN":
				RequestLoginCmd login = Decode<RequestLoginCmd>(req.msg);
				string id;
				if (login.game_auth == null || !tokens.TryGetValue(login.game_auth, out id) || id == null || id != login.player_id) return 3;
				c.PlayerId = id;
				online[id] = c;
				return 0;
			case "HEARTBEAT":
				return c.PlayerId == null ? 1006 : 0;
			case "ADDFRIEND":
				if (c.PlayerId == null) return 1006;
				return Invite(players[c.PlayerId], Decode<RequestAddFriendCmd>(req.msg).friend_id);
		}
		return 1005;
	}

	// ---- operator lines on stdin: "additem PLAYER ITEM AMOUNT" pushes ADDITEM, "newtask PLAYER TASK [STATUS] [PROGRESS]" gives a task and pushes NEWTASK
	static void Operator()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			lock (sync)
			{
				PlayerRec p;
				if (w.Length < 3 || !players.TryGetValue(w[1], out p))
					Console.WriteLine("usage: additem PLAYER ITEM AMOUNT | newtask PLAYER TASK [STATUS] [PROGRESS] (PLAYER must exist)");
				else if (w[0] == "additem" && w.Length == 4)
				{
					ResponseAddItemCmd add = new ResponseAddItemCmd();
					add.item_ids.Add(int.Parse(w[2]));
					add.amounts.Add(int.Parse(w[3]));
					if (!Push(p.Id, "ADDITEM", add)) Console.WriteLine("player " + p.Id + " is not connected");
				}
				else if (w[0] == "newtask")
				{
					p.TaskId = int.Parse(w[2]);
					p.TaskStatus = w.Length > 3 ? int.Parse(w[3]) : 0;
					Push(p.Id, "NEWTASK", new PlayerTaskMsg { task_id = p.TaskId, progress = w.Length > 4 ? int.Parse(w[4]) : 0, is_complete = p.TaskStatus == 1, time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
					Console.WriteLine("player " + p.Id + " has task " + p.TaskId + " status " + p.TaskStatus);
				}
			}
		}
	}
}
