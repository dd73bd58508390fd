/*
 * Handles iOS login callbacks. DidLogin takes a comma-separated string, stores the access token
 * and platform id in Player and PlayerPrefs, and clears the logout flag. The other callbacks only
 * log or do nothing.
 */
using UnityEngine;

public class TencentIOSReceiver : MonoBehaviour
{
	public LoginServer loginServer;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void DidLogin(string pa)
	{
		
		// Part 0 is the access token and part 1 the platform id. Fewer than two parts throws, and
		// nothing here catches it.
		string[] res = pa.Split(new char[]{','});
		Player player = Player.Instance;
		
		player.PlatformId = res[1];
		player.AccessToken= res[0];	
		
		player.IsCache = false;
		
		
		PlayerPrefs.SetString("openid", Player.Instance.PlatformId);
		PlayerPrefs.SetString("access_token", Player.Instance.AccessToken);
		
		LevelMgr.Instance.logoutEnter = false;
		
		Debugger.Log("DidLoginAuth");
	}	
	
	void LoginCancel(string pa)
	{
		Debugger.Log("LoginCancel");
	}
	
	void LoginFail(string pa)
	{
	}
	
	void NotNetWork(string pa)
	{
	}
	
	void UserInfoResponse(string message)
	{
		string[] arr = message.Split(new char[]{':'});
		
		foreach(string a in arr)
		{
			Debug.Log(a);
		}
	}
	
	void UserInfoResponseFail(string pa)
	{

	}
}
