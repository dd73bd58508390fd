// Stands in for the DataEye analytics SDK's DCAgent.
using UnityEngine;

public class DCAgent
{
	// The SDK's user id for this device: the device's own id.
	public static string getUID()
	{
		string uid = SystemInfo.deviceUniqueIdentifier;
		Debug.Log("DCAgent.getUID: " + uid);
		return uid;
	}
}
