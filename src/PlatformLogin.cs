using UnityEngine;

/// <summary>
/// Asks the platform's sign-in service to sign in; its answer comes back to the receiver scripts
/// (TencentAndroidReceiver.LoginMessage).
/// </summary>
public class PlatformLogin : MonoBehaviour
{
	public void Login()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("Login");
			}
		}
	}
}
