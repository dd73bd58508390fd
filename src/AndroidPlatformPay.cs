/*
 * Starts an Android purchase by calling Pay on the current Unity activity through JNI, passing the
 * goods id as a string, then its price, name, description and pay code.
 */
using UnityEngine;
public class AndroidPlatformPay : BasePlatformPay
{
    public void Start()
    {
        base.Start();
    }

    public override void Pay(Goods goods)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("Pay", new object[] { goods.Id.ToString(), goods.Price, goods.Name, goods.Description, goods.PayCode });
            }
        }
    }
}
