/*
 * Starts an Android purchase by calling the current activity's Pay through JNI, with the goods pay
 * code as its only argument.
 */
using UnityEngine;
public class EvvanoPlatformPay : AndroidPlatformPay
{
    public EvvanoPlatformPay() : base()
    {

    }

    public new void Start()
    {
        base.Start();
    }

    public override void Pay(Goods goods)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Pay", new object[] { goods.PayCode });
    }
}
