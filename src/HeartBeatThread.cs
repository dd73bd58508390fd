/*
 * A singleton background loop drains the server-push queues about once a second and sends a
 * heartbeat every two minutes. The pushes it drains are item grants, new tasks and new mail, and
 * it writes them into the shared Player. It reads each push with a zero timeout, so every drain
 * returns as soon as its queue is empty or absent. Other code sees the results only through the
 * Player fields and flags set here.
 */
using System;
using System.Threading;
using UnityEngine;

public class HeartBeatThread {
	private HeartBeatThread() {
	}

	public static HeartBeatThread INSTANCE = new HeartBeatThread();
	
	private Thread thread;
	private bool isStop;
	
	public void Start() {
		thread = new Thread(() => {
			Player player = Player.Instance;
			DateTime lastPlayerHeartBeatTime = DateTime.Now;
			while (!isStop) {
				try {
					TimeSpan timeSpan = DateTime.Now - lastPlayerHeartBeatTime;
					// The heartbeat runs on its own short-lived thread, so a slow network call
					// does not hold up the push draining.
					if (timeSpan.TotalSeconds >= 2 * 60) {//2分钟发送heartbeat
						lastPlayerHeartBeatTime = DateTime.Now;
						new Thread(() => {
							player.GetPlayerDao().HeartBeat(player);
						}).Start();
					}
					// With 0 ms the manager returns null at once when no ADDITEM queue exists or
					// it is empty, so these loops never block.
					DataPackage dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
						"ADDITEM", 0);
					while (dataPackage != null) {
						ResponseMsgProto.ResponseMsg responseMsg = ProtobufUtility.DeserializeProtobuf<ResponseMsgProto.ResponseMsg>(dataPackage.bytes);
						ResponseMsgProto.ResponseAddItemCmd respAddItem = ProtobufUtility.DeserializeProtobuf<ResponseMsgProto.ResponseAddItemCmd>(responseMsg.msg);
						// item_ids and amounts are paired by index. For example, ids [5,9] with
						// amounts [1,3] add one of item 5 and three of item 9.
						for (int i = 0, len = respAddItem.item_ids.Count; i < len; ++i) {
							player.AddItem(respAddItem.item_ids[i], respAddItem.amounts[i]);
						}
						dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
							"ADDITEM", 0);
						// These flags are set after each package so the display side knows gold
						// and diamond counts may have changed.
						player.needRefreshDiamond = true;
						player.needRefreshGold = true;
					}
					dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
						"NEWTASK", 0);
					while (dataPackage != null) {
						ResponseMsgProto.ResponseMsg responseMsg = ProtobufUtility.DeserializeProtobuf<ResponseMsgProto.ResponseMsg>(dataPackage.bytes);
						PlayerProto.PlayerTaskMsg respNewTask = ProtobufUtility.DeserializeProtobuf<PlayerProto.PlayerTaskMsg>(responseMsg.msg);
						PlayerTask task = new PlayerTask();
						task.IsComplete = respNewTask.is_complete;
						task.Progress = respNewTask.progress;
						task.Time = DateUtil.ConvertServerTimeToDateTime(respNewTask.time);
						task.TaskId = respNewTask.task_id;
						player.AddPlayerTask(task);
						player.updateTaskCount = true;
						dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
							"NEWTASK", 0);
						Debugger.Log("NEWTASK " + task.TaskId + " " + task.Progress + " " + task.IsComplete);
					}
					dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
						"NEWMAIL", 0);
					while (dataPackage != null) {
						ResponseMsgProto.ResponseMsg responseMsg = ProtobufUtility.DeserializeProtobuf<ResponseMsgProto.ResponseMsg>(dataPackage.bytes);
						PlayerProto.PlayerMailMsg respNewMail = ProtobufUtility.DeserializeProtobuf<PlayerProto.PlayerMailMsg>(responseMsg.msg);
						PlayerMail mail = new PlayerMail();
						mail.Id = respNewMail.id;
						mail.ItemId = respNewMail.item_id;
						mail.Amount = respNewMail.amount;
						mail.Time = DateUtil.ConvertServerTimeToDateTime(respNewMail.time);
						mail.Type = respNewMail.type;
						mail.FromPlayerId = respNewMail.from_player_id;
						mail.Name = respNewMail.title;
						player.playerMailList.Add(mail);
						// Sorts newest first by Time, so the highest index holds the oldest mail.
						player.playerMailList.Sort((playerMail1, playerMail2) => {
							return playerMail2.Time.CompareTo(playerMail1.Time);
						});
						// Each pass adds one mail, so removing one entry keeps the list at 50. The
						// 51st entry, the oldest after the sort, is the one dropped.
						if (player.playerMailList.Count > 50) {
							player.playerMailList.RemoveAt(50);
						}
						player.mailCount = player.playerMailList.Count;
						player.updateMailCount = true;
						Debug.Log(player.playerMailList.Count + " " + player.updateMailCount);
						dataPackage = NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
							"NEWMAIL", 0);
					}
					Thread.Sleep(1000);
				}
				catch (Exception e) {
					// Any failure is logged and the loop goes on with the next round.
					Debug.Log(e.Message + ": " + e.StackTrace);
					
				}
			}
			Debugger.Log("HeartBeat stop;");
		});
		thread.Start();
	}

	public void Stop() {
		if (thread.IsAlive) {
			thread.Abort();
			// isStop is set only while the thread is alive. The loop checks it at the top of each
			// round.
			isStop = true;
		}
	}
}
