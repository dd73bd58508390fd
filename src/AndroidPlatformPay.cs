using UnityEngine;
public class AndroidPlatformPay : BasePlatformPay
{
    public void Start()
    {
        base.Start();
    }

    public override void Pay(Goods goods)
    {
        using (AndroidJavaClass jo1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo2 = jo1.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo2.Call("Pay", new object[] { goods.Id.ToString(), goods.Price, goods.Name, goods.Description, goods.PayCode });
            }
        }
    }
}
