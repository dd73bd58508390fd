using UnityEngine;
using Xunit;

// The platform pay component. Its Pay reaches the billing stand-in (answers unpaid); the billing's answers
// PaySucc, PayFail and PayCancel are called here directly.
[Collection("game")]
public class PayTests
{
	readonly Game game;

	public PayTests(Game game)
	{
		this.game = game;
	}

	// The start refuses the billing's answers and the handlers that only a payment's success runs.
	[Fact]
	public void SendRefusesPaymentResultsAndPaidHandlers()
	{
		foreach (string line in new[] { "/PlatformPay PaySucc 51", "/PlatformPay PayFail 51", "/PlatformPay PayCancel 51",
			"CenterAnchor/NewbeeGift Recieve", "Shop/RoleShopNew FullLevel", "Shop/RoleShop/Skill/PowerInfo FullLevel",
			"Shop/FirstPayBundle CloseAndHideButton", "Shop/StarGiftDialog CloseAndHideButton" })
		{
			Assert.EndsWith("is the billing service's answer, it cannot be sent", Commands.Run("send " + line));
		}
	}

	[Fact]
	public void PaymentResultsGrantPerGoodsAndFailuresGrantNothing()
	{
		PlatformPay pay = PlatformPay.INSTANCE;
		Assert.Same(pay, GameObject.Find("/PlatformPay").GetComponent<AndroidPlatformPay>());
		Player p = Player.Instance;
		int diamond = p.Diamond, gold = p.Gold;
		int continued = 0;
		Callback onContinue = () => continued++;
		Messenger.AddListener("TimeContinue", onContinue);
		try
		{
			// A diamond pack: granted, the shop closes and the bonus dialog shows it.
			game.Run("send Shop/GoldShop Open");
			pay.PaySucc("51");
			Assert.Equal(diamond + 60, p.Diamond);
			Assert.False(ShopTests.Active(ShopTests.Shop + "GoldShop"));
			Assert.Contains("\"钻石 x60\"", game.Run("show /PlatformPay/BonusDialog"));

			// The first-pay bundle: its items, and the bundle closes for good.
			game.Run("send Shop/FirstPayBundle Open");
			pay.PaySucc("87");
			Assert.Equal(diamond + 160, p.Diamond);
			Assert.Equal(gold + 20000, p.Gold);
			Assert.True(p.IsBuyFirstPayGift);
			Assert.False(ShopTests.Active(ShopTests.Shop + "FirstPayBundle"));

			// Failure and cancel grant nothing; for the revive (33) the paused level goes on.
			pay.PayFail("51");
			pay.PayCancel("87");
			Assert.Equal(diamond + 160, p.Diamond);
			Assert.Equal(0, continued);
			pay.PayFail("33");
			pay.PayCancel("33");
			Assert.Equal(2, continued);
		}
		finally
		{
			Messenger.RemoveListener("TimeContinue", onContinue);
			game.Run("send /PlatformPay/BonusDialog Close");
			p.Diamond = diamond;
			p.Gold = gold;
			p.IsBuyFirstPayGift = false;
		}
	}
}
