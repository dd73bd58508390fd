using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// The player's requests on the game server's TCP channel. Each request waits for the reply with
/// its seq; a failure reply becomes a ResponseException with the server's code.
/// </summary>
public partial class PlayerDAO
{
	private static int seq;
	private static readonly object sessionLocker = new object();
	private static bool heartBeatStarted;

	/// <summary>
	/// Connects to the game server's TCP port and logs in; the server then pushes LOADFRIENDS.
	/// </summary>
	public void Login(Player player)
	{
		NetworkCommunicationMgr.INSTANCE.GetNetworkCommunication(SERVER.GameServer).ConnectAndStartThread(HttpClient.gameServerAddress.Ip, player.TcpPort);
		RequestMsgProto.RequestLoginCmd login = new RequestMsgProto.RequestLoginCmd();
		login.player_id = player.Id;
		login.game_auth = player.Auth;
		Request("LOGIN", ProtobufUtility.SerializeProtobuf(login));
	}

	/// <summary>
	/// Runs on its own thread (HeartBeatThread), so a failure is only logged.
	/// </summary>
	public void HeartBeat(Player player)
	{
		try
		{
			Request("HEARTBEAT", null);
		}
		catch (Exception e)
		{
			Debugger.Log("HEARTBEAT failed: " + e.Message);
		}
	}

	public void SendAddFriend(Player player, string friendId)
	{
		RequestMsgProto.RequestAddFriendCmd addFriend = new RequestMsgProto.RequestAddFriendCmd();
		addFriend.friend_id = friendId;
		Request("ADDFRIEND", ProtobufUtility.SerializeProtobuf(addFriend));
	}

	private static void Request(string cmd, byte[] msg)
	{
		RequestMsgProto.RequestMsg request = new RequestMsgProto.RequestMsg();
		request.cmd = cmd;
		request.seq = Interlocked.Increment(ref seq);
		request.msg = msg;
		NetworkCommunicationMgr.INSTANCE.GetNetworkCommunication(SERVER.GameServer).Send(ProtobufUtility.SerializeProtobuf(request));
		DataPackage reply = NetworkCommunicationMgr.INSTANCE.GetDataPackage(request.seq, 10000);
		if (reply == null)
		{
			NetworkCommunicationMgr.INSTANCE.RemoveDataPackage(request.seq);
			throw new ResponseException(-3, cmd + " 网络不给力，接收数据失败。");
		}
		if (reply.ret != (int)ReturnStatus.SUCC)
		{
			throw new ResponseException(reply.ret, ResourcesMgr.Instance.GetErrorMsg(reply.ret, cmd + " " + reply.ret));
		}
	}

	/// <summary>
	/// Called once the HTTP LOGIN succeeded: logs in on the TCP channel on a worker thread, takes the
	/// LOADFRIENDS push and starts the heartbeat thread the first time. A failure is only logged.
	/// </summary>
	public static void StartTcpSession()
	{
		Thread thread = new Thread(() => {
			lock (sessionLocker)
			{
				try
				{
					Player player = Player.Instance;
					player.GetPlayerDao().Login(player);
					NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage("LOADFRIENDS", 10000);
					if (!heartBeatStarted)
					{
						heartBeatStarted = true;
						HeartBeatThread.INSTANCE.Start();
					}
				}
				catch (Exception e)
				{
					Debugger.Log("TCP login failed: " + e.Message);
				}
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}
}
