using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// Sends HTTP commands through HttpClient as JSON {"cmd", "auth", "id", ...parameters}. The
/// callbacks get the command's order number, with which GetExecuteSuccData/GetExecuteFailMsg read
/// the answer while the callback runs.
/// </summary>
public class CommandExecutor
{
	public delegate void SuccCallback(int cmdOrder);
	public delegate void FailCallback(int cmdOrder);
	public delegate void ErrorCallback(int cmdOrder);

	private static int order;

	public static int Execute(string cmd, object param, SuccCallback succCallback, FailCallback failCallback, ErrorCallback errorCallback)
	{
		return Execute(cmd, param, succCallback, failCallback, errorCallback, false);
	}

	/// <summary>
	/// When the player is not authed or not logged in (HttpClient clears the flags after a token or
	/// cookie error), AUTH and LOGIN run first and the command is sent after them.
	/// </summary>
	public static int Execute(string cmd, object param, SuccCallback succCallback, FailCallback failCallback, ErrorCallback errorCallback, bool isShowLoad)
	{
		Player player = Player.Instance;
		if (cmd != CommandConstants.AUTH && cmd != CommandConstants.LOGIN && (!player.IsAuthed || !player.IsLogined))
		{
			SuccCallback retry = (int stepOrder) => Execute(cmd, param, succCallback, failCallback, errorCallback, isShowLoad);
			return player.IsAuthed ? Execute(CommandConstants.LOGIN, LoginParams(false), retry, failCallback, errorCallback)
				: Execute(CommandConstants.AUTH, LoginParams(true), retry, failCallback, errorCallback);
		}
		if (cmd == CommandConstants.AUTH || cmd == CommandConstants.LOGIN)
		{
			succCallback = OnLoginStep(cmd, succCallback);
		}
		Dictionary<string, object> request = new Dictionary<string, object>();
		if (param is IDictionary)
		{
			foreach (DictionaryEntry entry in (IDictionary)param)
			{
				request[entry.Key + string.Empty] = entry.Value;
			}
		}
		request["cmd"] = cmd;
		if (cmd != CommandConstants.AUTH)
		{
			request["auth"] = player.Auth;
			request["id"] = player.Id;
		}
		byte[] postData = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(request));
		return HttpClient.INSTANCE.Post(cmd, postData, param, ++order, succCallback, failCallback, errorCallback, isShowLoad);
	}

	/// <summary>
	/// Keeps what AUTH and LOGIN answer on the player; after a LOGIN the TCP session starts.
	/// </summary>
	private static SuccCallback OnLoginStep(string cmd, SuccCallback succCallback)
	{
		return (int cmdOrder) => {
			Player player = Player.Instance;
			Dictionary<string, object> data = GetExecuteSuccData(cmd, cmdOrder);
			if (cmd == CommandConstants.AUTH && data.ContainsKey("gameAuth"))
			{
				player.Auth = (string)data["gameAuth"];
				HttpClient.gameServerAddress = new ServerAddress(data["ip"] + string.Empty, int.Parse(data["port"] + string.Empty));
				player.TcpPort = int.Parse(data["tcpPort"] + string.Empty);
				player.IsAuthed = true;
			}
			else if (cmd == CommandConstants.LOGIN)
			{
				player.Id = data["id"] + string.Empty;
				player.IsLogined = true;
				player.IsCanLogin = true;
			}
			if (succCallback != null)
			{
				succCallback(cmdOrder);
			}
			if (cmd == CommandConstants.LOGIN)
			{
				PlayerDAO.StartTcpSession();
			}
		};
	}

	private static Map<string, object> LoginParams(bool isAuth)
	{
		Player player = Player.Instance;
		Map<string, object> map = new Map<string, object>();
		map.Put("deviceId", player.deviceId);
		if (player.IsPlatformLogin)
		{
			map.Put("platformId", player.PlatformId);
			if (isAuth)
			{
				map.Put("platformAuth", player.PlatformAuth);
			}
		}
		if (!isAuth)
		{
			map.Put("dataVersion", player.DataVersion);
		}
		return map;
	}

	public static Dictionary<string, object> GetExecuteSuccData(string cmd, int cmdOrder)
	{
		return HttpClient.INSTANCE.GetResponseData(cmd, cmdOrder);
	}

	/// <summary>
	/// The error table's text for the answer's ret; with no answer, the network failure text.
	/// </summary>
	public static string GetExecuteFailMsg(string cmd, int cmdOrder)
	{
		Map<string, object> data = HttpClient.INSTANCE.GetResponseData(cmd, cmdOrder);
		int ret = data == null ? -100 : int.Parse(data["ret"] + string.Empty);
		return ResourcesMgr.Instance.GetErrorMsg(ret, string.Empty);
	}

	/// <summary>
	/// Reads data/server.xml: the auth server's address (GAME_SERVER_PORT overrides the port) and
	/// the version file's url on the same server.
	/// </summary>
	public static void LoadServerSetting()
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(new MemoryStream(((TextAsset)Resources.Load("data/server", typeof(TextAsset))).bytes));
		XmlElement server = doc.DocumentElement;
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		if (string.IsNullOrEmpty(port))
		{
			port = server.GetAttribute("port");
		}
		HttpClient.authServerAddress = new ServerAddress(server.GetAttribute("ip"), int.Parse(port));
		UriBuilder versionUrl = new UriBuilder(server.GetAttribute("versionUrl"));
		versionUrl.Port = int.Parse(port);
		CompareVersion.serverVersionUrl = versionUrl.ToString();
	}
}
