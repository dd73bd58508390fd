/*
 * Keeps one object alive across scenes that polls the server with a HEARTBEAT command and passes
 * the reply on as Messenger broadcasts. Start lets only the first instance survive and send at
 * once. Every callback (success, fail or error) starts Schedule, which waits 30 seconds and sends
 * again, so the loop continues after failed requests too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartBeat : MonoBehaviour 
{
	/// <summary>
	/// Static, so a copy of this object created in a later scene sees the flag set and destroys
	/// itself.
	/// </summary>
	private static bool isStarted = false;

	void Start () {
		if(!isStarted)
		{
			DontDestroyOnLoad(gameObject);
			isStarted = true;
			SendHeartBeat();
		}else{
			Destroy(gameObject);
		}
	}
	
	void Update () {
	
	}
	
	IEnumerator Schedule()
	{
		yield return new WaitForSeconds(30);
		SendHeartBeat();
	}
	
	private void SendHeartBeat()
	{
		string cmd = CommandConstants.HEARTBEAT;
		
		Map<string,object> request = new Map<string,object>();
		
		CommandExecutor.SuccCallback  succCallback = (int cmdOrder) =>{
			StartCoroutine(Schedule());
			
			Dictionary<string, object> response = CommandExecutor.GetExecuteSuccData( CommandConstants.HEARTBEAT, cmdOrder );
			Player.Instance.IsFreeLottery = bool.Parse(response["is_freelottery"]+"");


			
			//task		
			DynamicButtonMgr.Instance.TaskId=-1;

			// Any missing key or unparsable value in this block is caught and dropped. The
			// broadcasts after that point, including OnHeartBeatSuccess with mail_amount, are then
			// skipped for this reply, and TaskId stays at the -1 set above.
			try
			{
				if(response.ContainsKey("has_task"))
				{
					bool hasTask = bool.Parse(response["has_task"]+"");
					if(hasTask)
					{
						//有任务
						
						Messenger.Broadcast("ShowTaskButton");
						DynamicButtonMgr.Instance.TaskId=int.Parse(response["task_id"].ToString());
						DynamicButtonMgr.Instance.TaskStatus=int.Parse(response["task_status"].ToString());
						
					}else{
						//没任务
						Messenger.Broadcast("HideTaskButton");
					}
				}
				
				if(response.ContainsKey("has_dailyTask")) //每日登录
				{
					bool hasTask = bool.Parse(response["has_dailyTask"]+"");
					if(hasTask)
					{
						Messenger.Broadcast("ShowDailyLoginRedPoint");
					}
					else
					{
						Messenger.Broadcast("CloseDailyLoginRedPoint");
					}
				}
				

				Messenger<int>.Broadcast("OnHeartBeatSuccess",int.Parse(response["mail_amount"].ToString()));
			}
			catch(System.Exception)
			{
				
			}
		} ;
		
		CommandExecutor.FailCallback failCallback = (int cmdOrder) =>{
			StartCoroutine(Schedule());
		};
		
		CommandExecutor.ErrorCallback errorCallback = (int cmdOrder) =>{
			StartCoroutine(Schedule());
		};
	
		CommandExecutor.Execute(cmd,request,succCallback,failCallback,errorCallback);
		
	}
}
