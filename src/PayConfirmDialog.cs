using UnityEngine;

/// <summary>
/// Asks before paying for goods; Confirm pays (while this dialog is still open, so a platform that
/// confirms first pays at once), Close cancels.
/// </summary>
public class PayConfirmDialog : BaseDialog
{
	private Goods goods;

	public void Open(Goods goods)
	{
		this.goods = goods;
		transform.Find("Body/NameLabel").GetComponent<UILabel>().text = goods.Name;
		transform.Find("Body/PriceLabel").GetComponent<UILabel>().text = goods.Price + " 元";
		base.Open();
	}

	public void Confirm()
	{
		PlatformPay.INSTANCE.Pay(goods);
		Close();
	}
}
