/*
 * Starts the game from a click. Outside Android it marks a platform login when a platform id
 * exists and broadcasts "StartGame", which LoginServer handles. On Android it calls enterGame on
 * the current activity through UnityPlayer instead.
 */
using UnityEngine;

public class StartButton:MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClick() {
		if (Application.platform != RuntimePlatform.Android) {
			
			if(Player.Instance.PlatformId!=null)
			{
				Player.Instance.IsPlatformLogin=true;
			}
			
			
			Messenger.Broadcast("StartGame");
		} else {
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject activityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			activityObject.Call("enterGame");
		}
	}
}
