/*
 * Drives the login screen. A "StartGame" message starts authentication, the response may trigger a
 * downloaded resource update, and a login then reconciles local and server player data. Progress
 * is a bar split into five segments of 0.2: setStepMove unlocks segments, and Update fills each
 * unlocked one over about a second, then resets startTime for the next. Every path, failures
 * included, ends by unlocking all steps, so the bar reaches 1 and the main scene loads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class LoginServer : MonoBehaviour
{
	private int totalLoadMilliseconds = 4000;

	public UIProgressBar bar ;
	public UILabel label;

	private bool isLoading;
	private DateTime startTime;
	private bool step1move;
	private bool step2move;
	private bool step3move;
	private bool step4move;
	private bool step5move;

	// 前台展示信息
	public UILabel tipLabel;

	/// <summary>
	/// Set while the server still reports authing and StartGame is being retried; it keeps the
	/// retry from restarting the bar.
	/// </summary>
	private bool reCall = false;	//是否需要重新请求

	private bool isQuit = false;
	private bool hasBigVersion = false;
	private Dialog dialog;

	private int step = 1;

	private bool continueEnter = true;

	public GameObject buttonsObj;


	private bool isWaitFromServer = true;
	
	void 	Start (){	

		Player player = Player.Instance;
		// The device id sent in both requests is the Unity device identifier plus a fixed suffix.
		player.deviceId = SystemInfo.deviceUniqueIdentifier + "MM";
		
		dialog = transform.Find("Dialog").GetComponent<Dialog>();
		Messenger.AddListener("StartGame",StartGame);

	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("StartGame",StartGame);
	}

	void Update (){

		if(isQuit)
		{
			return;
		}

		if(isLoading)
		{
			TimeSpan ts = DateTime.Now-startTime;
			float ms = (float)ts.TotalMilliseconds;
			float sec = ms/1000;

			// Segment one fills at 0.2 per second from startTime, so it reaches 0.2 after one
			// second. During a retry it jumps straight to 0.2.
			if(step1move && bar.value<0.2f)
			{
				if(!reCall)
				{
					bar.value = Math.Min(sec*0.2f,0.2f);
					
					// Math.Min returns the cap value itself once the product reaches it, which the
					// equality check catches. Resetting startTime here starts the next segment
					// from zero seconds.
					if(bar.value==0.2f)
					{
						startTime = DateTime.Now;
					}
				}
				else
				{
					bar.value = 0.2f;
				}
				
				// 前台展示信息
				tipLabel.text = "正在校验数据，请稍后...";
			}
			else if(step2move && bar.value>=0.2f && bar.value<0.4f)
			{
				bar.value = Math.Min(0.2f + sec*0.2f,0.4f);
				if(bar.value==0.4f)
				{
					startTime = DateTime.Now;
				}
				
				tipLabel.text = "正在更新关卡数据，请稍后...";
			}
			else if(step3move && bar.value>=0.4f && bar.value<0.6f)
			{
				bar.value = Math.Min(0.4f + sec*0.2f,0.6f);
				if(bar.value==0.6f)
				{
					startTime = DateTime.Now;
				}
				
				tipLabel.text = "正在登录服务器，请稍后...";
			}
			else if(step4move && bar.value>=0.6f && bar.value<0.8f)
			{
				bar.value = Math.Min(0.6f + sec*0.2f,0.8f);
				if(bar.value==0.8f)
				{
					startTime = DateTime.Now;
				}
				tipLabel.text = "正在同步数据，请稍后...";
			}
			else if(step5move && bar.value>=0.8f )
			{
				bar.value = Math.Min(0.8f + sec*0.2f,1f);
				
				tipLabel.text = "正在加载游戏场景资源，请稍后...";
				
			}

			// At 1 the main scene loads and the label shows 100%. Otherwise the label shows the
			// truncated percentage, e.g. 0.37 gives 37%.
			if(bar.value>=1)
			{
				LoadMainSecen();
				label.text = "100%";
			}
			else
			{
				label.text = (int)(bar.value*100)+"%";
			}
			
			// Five seconds since the last startTime reset unlock all steps, so loading finishes
			// without the server. From then on the tip text is cleared.
			if(ts.TotalSeconds > 5)
			{
				setStepMove(true, true, true, true, true);
				isWaitFromServer = false;
			}
			
			if(!isWaitFromServer)
			{
				tipLabel.text = string.Empty;
			}
		}
	}
	
	public void StartGame()
	{
		Map<string, object> loginParamMap = new Map<string, object>();	

		Player player = Player.Instance;
		
		loginParamMap.Put("deviceId", player.deviceId);
		
		if(player.IsPlatformLogin)
		{
			loginParamMap.Put("platformId", player.PlatformId);
			loginParamMap.Put("platformAuth",player.PlatformAuth);
		}
		
		
		// Only the first call starts the bar; a retry leaves progress where it is.
		if(reCall == false)
		{
			isLoading = true;
			bar.value = 0;
			startTime = DateTime.Now;
			setStepMove(true, false, false, false, false);
		}
		
		CommandExecutor.Execute(CommandConstants.AUTH, loginParamMap,delegate(int authSeq)
		{
			Dictionary<string, object> authRespDataDic = CommandExecutor.GetExecuteSuccData(CommandConstants.AUTH,authSeq);
			
			// An "authing" key means authentication is still in progress, so StartGame runs again
			// after two seconds with the same parameters.
			if (authRespDataDic.ContainsKey("authing"))
			{
				reCall = true;
				base.Invoke("StartGame",2);
			}
			else
			{
				reCall = false;
				setStepMove(true, true, false, false, false);
				
				player.Auth = (string)authRespDataDic["gameAuth"];
				
				Debugger.Log("player.Auth received");
				
				String host = authRespDataDic["ip"]+"";
				int port = int.Parse(authRespDataDic["port"]+"");
				HttpClient.gameServerAddress = new ServerAddress(host,port);
				
				// The login request gets a new map, so platformAuth from the auth request is not
				// sent again.
				loginParamMap = new Map<string, object>();		// empty
				

				Debugger.Log("player.IsPlatformLogin: " + player.IsPlatformLogin + " player.PlatformId: " + player.PlatformId);
				if(player.IsPlatformLogin)
				{
					loginParamMap.Put("platformId", player.PlatformId);
				}
				
				string version = (string)authRespDataDic["version"];
				string url = (string)authRespDataDic["url"];
				
				loginParamMap.Put("dataVersion", player.DataVersion);
				loginParamMap.Put("deviceId", player.deviceId);
				
				
				player.IsAuthed = true;
				
				// 是否需要进入大版本更新
				int versionCheck = VersionController.CheckVersion(VersionController.GetVersion(), version);

				// Result 2 (behind only in the patch part) with a url other than "null" downloads
				// the update before login. Result 1 marks a major update and still logs in.
				// Results 0 and 3 go straight to login.
				if(versionCheck == 2 && !url.Equals("null"))
				{
					StartCoroutine(Downloader(loginParamMap,authRespDataDic));
				}
				else
				{
					if(versionCheck==1)
					{
						hasBigVersion = true;
						continueEnter = false;
					}
					setStepMove(true, true, true, false, false);
					
					Login(loginParamMap,authRespDataDic);
				}
			}
			
		},delegate(int seq)
			{
				// Both failure callbacks unlock every step, so the bar completes and the main
				// scene still loads.
				reCall = false;
				setStepMove(true, true, true, true, true);
			},
			delegate(int seq)
			{
				reCall = false;
				setStepMove(true, true, true, true, true);
		});
		
	}
	
	void LoadMainSecen()
	{
		LevelMgr.Instance.FindDestroyResource();
		LevelMgr.Instance.LoadLevelByLoading("MainScene");
		
	}

	void setStepMove(bool step1, bool step2, bool step3, bool step4, bool step5)
	{
		startTime = DateTime.Now;
		step1move = step1;
		step2move = step2;
		step3move = step3;
		step4move = step4;
		step5move = step5;
	}
	
	void Login(Map<string, object> loginParamMap, Dictionary<string, object> authRespDataDic)
	{
		Player player = Player.Instance;
		
		CommandExecutor.Execute(CommandConstants.LOGIN, loginParamMap,delegate(int loginSeq)
		{

			setStepMove(true, true, true, false, false);
			
			Dictionary<string, object> respObj = CommandExecutor.GetExecuteSuccData(CommandConstants.LOGIN,loginSeq);
			
			int serverDataVersion = int.Parse(respObj["dataVersion"]+"");
			string id = respObj["id"]+"";
			
			player.Id = id;
			player.IsLogined = true;
			player.IsCanLogin = true;
			
			
			// If the server data is newer, the local player is cleared and rebuilt from the
			// server's player object. The id and auth just received are kept, and the result is
			// saved. Equal versions keep the local data as it is.
			if(serverDataVersion>=player.DataVersion)
			{
				if(serverDataVersion>player.DataVersion)
				{
					player = player.Clear();
					
					player.Id = id;
					player.Auth = (string)authRespDataDic["gameAuth"];
					player.IsLogined = true;
					player.IsCanLogin = true;
					player.IsAuthed = true;
						
					// 加载本地数据
					player.LoadLocalData(player, (Dictionary<string, object>)respObj["player"]);
						
					// 初始化关卡信息
					for(int i=1;i<=player.MaxChapterId;i++)
					{
						player.GetBossMoveIdList().Add(i);
					}
						
					PlayerDAO playerDao = player.GetPlayerDao();
					playerDao.SaveData(player);
				}
				setStepMove(true, true, true, true, true);
			}
			else if(player.DataVersion>serverDataVersion)
			{
				// 服务器的数据需要更新
				CommandExecutor.Execute(CommandConstants.SYCNDATA, MiniJSON.Json.Deserialize(Player.Instance.ToJsonString()) as Dictionary<string, object>, delegate(int syncSeq)
				{
					setStepMove(true, true, true, true, true);
				},delegate(int syncSeq)
				{
					setStepMove(true, true, true, true, true);
				}
				,delegate(int syncSeq)
				{
					setStepMove(true, true, true, true, true);
				});
			}
				
		},delegate(int loginSeq)
		{
			setStepMove(true, true, true, true, true);
		},delegate(int loginSeq)
		{
			setStepMove(true, true, true, true, true);
		});
		
	}

	/// <summary>
	/// Downloads the zip at the auth url and writes it under persistentDataPath. It clears the
	/// previous update, unzips into persistentDataPath and records the new version; a download
	/// error is only logged. Login runs afterwards in every case.
	/// </summary>
	private IEnumerator Downloader(Map<string, object> loginParamMap,Dictionary<string, object> authRespDataDic)
	{
		string url = (string)authRespDataDic["url"];
		
		WWW www = new WWW(url);

		yield return www;

		if (www.error == null) {
			
			try{
				string filePath = Application.persistentDataPath + "/downloader.zip";
				File.WriteAllBytes(filePath, www.bytes);
				
				VersionController.DeleteVersionResources();
				
				
				ZipUtil.UnZipFile(filePath, Application.persistentDataPath);
				
				VersionController.WriteVersion((string)authRespDataDic["version"]);
				File.Delete(filePath);
			}catch(Exception e){
				Debugger.LogError(e.Message);
				// A failed unpack leaves no update behind: the shipped version and tables stay, and the next
				// start downloads it again.
				VersionController.DeleteVersionResources();
			}
			
		} else {
			Debugger.Log(www.error);
		}
		setStepMove(true, true, true, false, false);
		
		Login(loginParamMap,authRespDataDic);
	}
}
