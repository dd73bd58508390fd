/*
 * Receives the Android login result as a JSON string. It copies openid, both tokens, pf and pfkey
 * into Player and PlayerPrefs, then clears the logout flag. Any parse or lookup failure opens the
 * dialog asking the player to retry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 腾讯 登陆 安卓端返回
/// </summary>
public class TencentAndroidReceiver : MonoBehaviour
{
	public LoginServer loginServer;
	public Dialog dialog;
	private string returnStr=string.Empty;
	// Use this for initialization
	void Start ()
	{
		Debugger.Log("CameraScript start");
		Debugger.Log("CameraScript end");
	}
	void Update(){
		
	}
		
	void LoginMessage(string str)
	{
		try{
			
			returnStr = str;
			
			Debugger.Log("starzuma: login message received");
			
			// The cast requires a JSON object at the top level; an array or a missing key throws
			// and lands in the catch.
			Dictionary<string,object> loginDic = (Dictionary<string,object>)MiniJSON.Json.Deserialize(str);
			
			foreach(KeyValuePair<string,object> kv in loginDic)
			{
				returnStr = returnStr + kv.Key + ": " + kv.Value.ToString() + "\n";
			}
			
			Player player = Player.Instance;
			
			player.PlatformId = (string)loginDic["openid"];
			player.AccessToken = (string)loginDic["access_token"];
			player.PayToken = (string)loginDic["pay_token"];
			player.Pf = (string)loginDic["pf"];
			player.PfKey = (string)loginDic["pfkey"];
			
			player.IsCache = false;
			
			// PlayerPrefs keeps these values across restarts, under keys that match the payload
			// field names.
			PlayerPrefs.SetString("openid", Player.Instance.PlatformId);
			PlayerPrefs.SetString("access_token", Player.Instance.AccessToken);
			PlayerPrefs.SetString("pay_token", Player.Instance.PayToken);
			PlayerPrefs.SetString("pf", Player.Instance.Pf);
			PlayerPrefs.SetString("pfkey", Player.Instance.PfKey);
			
			LevelMgr.Instance.logoutEnter = false;
		}catch(System.Exception){
			dialog.Open("QQ 拉取信息失败，请重试",null);
		}
		
	}
	
	void CancelMessage(string str)
	{
		
	}
	
	
	
}
