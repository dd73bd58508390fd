/*
 * Drives the running game's shop and gift dialogs with text commands and checks what the views
 * show. It also checks how the player's gold, diamonds, lives, items and cannons change. Each test
 * sends messages with game.Run("send ..."), reads the views back with "show ..." and compares the
 * text to ResourcesMgr table values or to worked amounts. Billing purchases are checked only
 * through the Pay line that Logged captures, and some are then completed with
 * PlatformPay.INSTANCE.PaySucc and the goods id. All tests share Player.Instance and the scene, so
 * any test that changes them restores them in a finally block and closes the dialogs it opened.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The shops, the gift dialogs, the starter gift, lives and the bag cells.
[Collection("game")]
public class ShopTests
{
	/// <summary>
	/// Full scene path of the shop root. Active needs full paths, so child names are appended to
	/// this, while game.Run also accepts the shorter "Shop/..." form.
	/// </summary>
	public const string Shop = "/UIRoot/Camera/Panel/CenterAnchor/Shop/";
	/// <summary>
	/// Game harness shared through the "game" collection. Every command, show and wait goes through
	/// it.
	/// </summary>
	readonly Game game;

	public ShopTests(Game game)
	{
		this.game = game;
	}

	/// <summary>
	/// Reads activeInHierarchy, so a child of a closed dialog counts as inactive even if its own
	/// flag is on.
	/// </summary>
	public static bool Active(string path)
	{
		return GameObject.Find(path).activeInHierarchy;
	}

	// What the game logs while the command runs: a buy ending at the billing stand-in logs its Pay call.
	public static string Logged(Game game, string line)
	{
		return MainLog.During(() => game.Run(line));
	}

	[Fact]
	public void GoldShopShowsTheTablesGoodsOnTwoTabsAndPaysAtTheBilling()
	{
		Player p = Player.Instance;
		game.Run("send Shop/GoldShop Open");
		Assert.Contains("DiamondNum \"" + p.Diamond + "\"", game.Run("show Shop/GoldShop/Background"));
		// The expected goods are the table's shop-visible entries of each type, in table order.
		// The first three of each type must fill Item1 to Item3 of their grid.
		Goods[] diamonds = ResourcesMgr.Instance.GoodsList.Where(g => g.ShowInShop && g.ItemType == ItemType.Diamond).ToArray();
		Goods[] golds = ResourcesMgr.Instance.GoodsList.Where(g => g.ShowInShop && g.ItemType == ItemType.Gold).ToArray();
		for (int i = 0; i < 3; i++)
		{
			string row = game.Run("show Shop/GoldShop/Contents/Grid/Diamond/Item" + (i + 1));
			Assert.Contains("Name \"" + diamonds[i].Name + "\"", row);
			Assert.Contains("PriceLabel \"" + diamonds[i].Price + " 元\"", row);
			Assert.Contains("NumberLabel \"" + diamonds[i].Amount + "钻\"", row);
			Assert.Contains("Name \"" + golds[i].Name + "\"", game.Run("show Shop/GoldShop/Contents/Grid/Gold/Item" + (i + 1)));
		}
		// At first only the diamond tab's selection marker is on.
		Assert.True(Active(Shop + "GoldShop/Tabs/DiamondChoice") && !Active(Shop + "GoldShop/Tabs/GoldChoice"));

		game.Run("send Shop/GoldShop ChoiceGold");
		Assert.True(Active(Shop + "GoldShop/Tabs/GoldChoice") && !Active(Shop + "GoldShop/Tabs/DiamondChoice"));
		Assert.Contains("TitleSpr [购买金币]", game.Run("show Shop/GoldShop"));
		// After the switch, the same DiamondNum label shows gold instead of diamonds.
		Assert.Contains("DiamondNum \"" + p.Gold + "\"", game.Run("show Shop/GoldShop/Background"));
		int gold = p.Gold;
		// Item2 is the second gold good. The click sends its id, price and name to Pay and grants
		// no gold by itself.
		string log = Logged(game, "send Shop/GoldShop/Contents/Grid/Gold/Item2 OnClick");
		Assert.Contains("Pay(" + golds[1].Id + ", " + golds[1].Price + ", " + golds[1].Name, log);
		Assert.Equal(gold, p.Gold);
		game.Run("send Shop/GoldShop Close");
		Assert.False(Active(Shop + "GoldShop"));
	}

	[Fact]
	public void RoleShopNewUpgradesWithGoldAndBuysWithDiamonds()
	{
		Player p = Player.Instance;
		// Saved so the finally block can put the shared player back.
		int gold = p.Gold, diamond = p.Diamond;
		PlayerCannon first = p.GetCurPlayerCannon();
		int level = first.Level;
		try
		{
			// Fixed balances and level 1 make the worked amounts below exact.
			p.Gold = 5000;
			p.Diamond = 100;
			first.Level = 1;
			game.Run("send Shop/RoleShopNew OpenRolePanel");
			// The button label is given up to 2 seconds to show, because the panel fills it after
			// opening.
			Assert.True(game.ShowsWithin("Shop/RoleShopNew/In/BuyButton", "PriceLabel \"升级\"", 2));
			Assert.Contains("PriceLabelN \"200\"", game.Run("show Shop/RoleShopNew/In/BuyButton"));
			// An upgrade from level 1 costs 200 gold: 5000 − 200 = 4800, and the level goes to 2.
			game.Run("send Shop/RoleShopNew OnButton");
			Assert.Equal(4800, p.Gold);
			Assert.Equal(2, first.Level);
			Assert.Contains("levelLabel \"2\"", game.Run("show Shop/RoleShopNew/In/ScrollBar"));

			// An unowned cannon: its diamond price; without enough diamonds the gold shop opens instead.
			Game.Find<RoleShopNew>(Shop + "RoleShopNew").OnRefresh(ResourcesMgr.Instance.GetCannon(5));
			string button = game.Run("show Shop/RoleShopNew/In/BuyButton");
			Assert.Contains("PriceLabel \"购买\"", button);
			Assert.Contains("PriceLabelN \"120\"", button);
			// 100 diamonds is less than 120, so the gold shop opens and neither the diamonds nor
			// the owned cannons change.
			game.Run("send Shop/RoleShopNew OnButton");
			Assert.True(Active(Shop + "GoldShop"));
			Assert.Equal(100, p.Diamond);
			Assert.Null(p.GetPlayerCannon(5));
			game.Run("send Shop/GoldShop Close");

			// With 150 diamonds the purchase goes through: 150 − 120 = 30. Cannon 5 becomes owned
			// and equipped, and the button turns back to upgrading.
			p.Diamond = 150;
			game.Run("send Shop/RoleShopNew OnButton");
			Assert.Equal(30, p.Diamond);
			Assert.NotNull(p.GetPlayerCannon(5));
			Assert.Equal(5, p.CurCannonId);
			Assert.Contains("PriceLabel \"升级\"", game.Run("show Shop/RoleShopNew/In/BuyButton"));
		}
		finally
		{
			// The test equipped cannon 5, so cannon 1 is set back as current.
			p.CurCannonId = 1;
			first.Level = level;
			p.Gold = gold;
			p.Diamond = diamond;
			game.Run("send Shop/RoleShopNew CloseRolePanel");
		}
	}

	[Fact]
	public void FullLevelIsPaidAtTheBillingAndThenStopsTheUpgrades()
	{
		Player p = Player.Instance;
		PlayerCannon cannon = p.GetCurPlayerCannon();
		int level = cannon.Level, gold = p.Gold;
		try
		{
			game.Run("send Shop/RoleShopNew OpenRolePanel");
			// Lets the panel finish opening before the button is pressed.
			game.Run("wait 0.2");
			// The full-level button sends goods 83 to billing and leaves the level unchanged until
			// success is reported.
			Assert.Contains("Pay(83, ", Logged(game, "send Shop/RoleShopNew FullLevelButton"));
			Assert.Equal(level, cannon.Level);

			// Reporting success for "83" raises the current cannon to the MaxLevel of its table
			// entry.
			PlatformPay.INSTANCE.PaySucc("83");
			Assert.Equal(ResourcesMgr.Instance.GetCannon(p.CurCannonId).MaxLevel, cannon.Level);
			string shown = game.Run("show Shop/RoleShopNew/In");
			Assert.Contains("levelLabel \"" + cannon.Level + "\"", shown);
			// At max level the BuyButton is gone from the shown tree, and OnButton then spends no
			// gold.
			Assert.DoesNotContain("BuyButton", shown);
			game.Run("send Shop/RoleShopNew OnButton");
			Assert.Equal(gold, p.Gold);
		}
		finally
		{
			cannon.Level = level;
			game.Run("send Shop/RoleShopNew CloseRolePanel");
		}
	}

	[Fact]
	public void OldRoleShopBuysFightsAndUpgradesFromTheHeadCells()
	{
		Player p = Player.Instance;
		int gold = p.Gold, diamond = p.Diamond;
		try
		{
			p.Gold = 5000;
			p.Diamond = 100;
			game.Run("send Shop/RoleShop Open");
			string heads = game.Run("show Shop/RoleShop/HeadButtons");
			// Line endings are normalised so the newline in the match works either way. The
			// expectation is that lockObj directly follows cannon 3's head sprite.
			Assert.Contains("headSprite [btn_cannon_3]\n    lockObj", heads.Replace("\r", ""));
			// While RoleShop is open, the shared diamond info widget sits under it. The check
			// after the finally block expects it back under TopAnchor.
			Assert.Equal("RoleShop", UIManager.Instance.diamondInfosScript.transform.parent.name);

			game.Run("send Shop/RoleShop/HeadButtons/Button2 OnClick");
			Assert.Contains("levelLabel \"未拥有\"", game.Run("show Shop/RoleShop/CannonInfo"));
			string power = game.Run("show Shop/RoleShop/Skill/PowerInfo");
			Assert.Contains("PriceLabel \"60\"", power);
			Assert.Contains("Label \"购买\"", power);
			// Buying costs 60 diamonds (100 → 40). Afterwards the fight button appears and the
			// head cell's lock hides.
			game.Run("send Shop/RoleShop/Skill/PowerInfo Buy");
			Assert.Equal(40, p.Diamond);
			Assert.NotNull(p.GetPlayerCannon(3));
			Assert.True(Active(Shop + "RoleShop/Skill/PowerInfo/FightButton"));
			Assert.False(Active(Shop + "RoleShop/HeadButtons/Button2/lockObj"));

			// Fight equips cannon 3, and the same button turns to upgrading. The upgrade costs 200
			// gold (5000 → 4800) and shows level 2 of 5.
			game.Run("send Shop/RoleShop/Skill/PowerInfo Fight");
			Assert.Equal(3, p.CurCannonId);
			Assert.Contains("Label \"升级\"", game.Run("show Shop/RoleShop/Skill/PowerInfo"));
			game.Run("send Shop/RoleShop/Skill/PowerInfo Buy");
			Assert.Equal(4800, p.Gold);
			Assert.Contains("levelLabel \"Lv.2/5\"", game.Run("show Shop/RoleShop/CannonInfo"));
		}
		finally
		{
			game.Run("send Shop/RoleShop Close");
			p.CurCannonId = 1;
			p.Gold = gold;
			p.Diamond = diamond;
		}
		// Outside the try, so it runs only after the body has passed and Close has been sent.
		Assert.Equal("TopAnchor", UIManager.Instance.diamondInfosScript.transform.parent.name);
	}

	[Fact]
	public void GiftPacksBoughtWithDiamondsGrantTheirItemsAndShowThem()
	{
		Player p = Player.Instance;
		int diamond = p.Diamond, gold = p.Gold;
		try
		{
			// 200 is the base of the running diamond total in this test: 200, 170, 164, 104.
			p.Diamond = 200;
			game.Run("send /UIRoot/Camera/Panel OpenMist");
			string mist = game.Run("show Shop/BuyGiftDialog");
			Assert.Contains("mistSpr1 [skill12]", mist);
			Assert.Contains("mistNum3 \"X 5\"", mist);
			// The mist gift sends goods 84 to billing and takes no diamonds.
			Assert.Contains("Pay(84, ", Logged(game, "send Shop/BuyGiftDialog Buy"));
			Assert.Equal(200, p.Diamond);
			game.Run("send Shop/BuyGiftDialog Close");

			// The overflow gift (goods 45) is paid in diamonds at once.
			game.Run("send /UIRoot/Camera/Panel OpenOverFlowGiftDialog");
			Assert.True(Active(Shop + "BuyGiftDialog/overflowGift") && !Active(Shop + "BuyGiftDialog/mistGift"));
			// Costs 30 diamonds (200 → 170), adds 10000 gold and closes the dialog.
			game.Run("send Shop/BuyGiftDialog Buy");
			Assert.Equal(170, p.Diamond);
			Assert.Equal(gold + 10000, p.Gold);
			Assert.False(Active(Shop + "BuyGiftDialog"));
			// The new gift (goods 44, 6 diamonds): its item-gift holds no diamonds.
			game.Run("send Shop/BuyGiftDialog Open 1");
			// Costs 6 diamonds (170 → 164) and adds 5000 gold, so gold is now 15000 above the
			// start.
			game.Run("send Shop/BuyGiftDialog Buy");
			Assert.Equal(164, p.Diamond);
			Assert.Equal(gold + 15000, p.Gold);

			// Pack 55 through the confirm dialog.
			int scopes = Amount(21), bombs = Amount(22);
			game.Run("send /UIRoot/Camera/Panel OpenOverFlowGiftDialog");
			// Buy1 opens the confirm dialog rather than buying at once.
			game.Run("send Shop/BuyGiftDialog Buy1");
			string sure = game.Run("show Shop/BuyGiftDialog/SureBuyDialog");
			Assert.Contains("nameLabel \"小礼包\"", sure);
			Assert.Contains("itemLabel \"瞄准镜x2  炸弹x2\"", sure);
			Assert.Contains("priceLabel \"60\"", sure);
			// Confirming charges 60 diamonds (164 → 104), adds two each of items 21 and 22, and
			// lists both in the bonus dialog.
			game.Run("send Shop/BuyGiftDialog/SureBuyDialog BuyPack");
			Assert.Equal(104, p.Diamond);
			Assert.Equal(scopes + 2, Amount(21));
			Assert.Equal(bombs + 2, Amount(22));
			string bonus = game.Run("show /PlatformPay/BonusDialog");
			Assert.Contains("\"瞄准镜 x2\"", bonus);
			Assert.Contains("\"炸弹 x2\"", bonus);
			// The confirm dialog closes by itself after the purchase, so the test waits for that
			// instead of checking at once.
			Assert.True(game.WaitUntil(() => !Active(Shop + "BuyGiftDialog/SureBuyDialog"), 2));
		}
		finally
		{
			// The bonus dialog lives under /PlatformPay, outside the shop, and has to be closed on
			// its own.
			game.Run("send /PlatformPay/BonusDialog Close");
			game.Run("send Shop/BuyGiftDialog Close");
			p.Diamond = diamond;
			p.Gold = gold;
		}
	}

	public static int Amount(int itemId)
	{
		PlayerItem item = Player.Instance.GetPlayerItem(itemId);
		// An item the player has never held counts as 0, so before-and-after differences work from
		// zero.
		return item == null ? 0 : item.Amount;
	}

	[Fact]
	public void WithoutEnoughDiamondsTheGoldShopOpensAndNothingIsCharged()
	{
		Player p = Player.Instance;
		int diamond = p.Diamond, live = p.Live, lifeItems = Amount(31);
		try
		{
			// 5 diamonds is too few for each purchase tried here, so every one opens the gold shop
			// instead of charging.
			p.Diamond = 5;
			p.Live = 2;
			game.Run("send /UIRoot/Camera/Panel OpenOverFlowGiftDialog");
			game.Run("send Shop/BuyGiftDialog Buy3");
			Assert.True(Active(Shop + "GoldShop"));
			// A short balance skips the confirm dialog entirely.
			Assert.False(Active(Shop + "BuyGiftDialog/SureBuyDialog"));
			game.Run("send Shop/GoldShop Close");
			game.Run("send Shop/BuyGiftDialog Close");

			game.Run("send Shop/BuyLiveDialog Open");
			game.Run("send Shop/BuyLiveDialog/Body/Bottom/Item1 BuyItem");
			Assert.True(Active(Shop + "GoldShop"));
			game.Run("send Shop/GoldShop Close");
			// The life refill fails the same way the item buy did. Afterwards diamonds, lives and
			// the count of item 31 are all unchanged.
			game.Run("send Shop/BuyLiveDialog BuyLive");
			Assert.True(Active(Shop + "GoldShop"));
			Assert.Equal(5, p.Diamond);
			Assert.Equal(2, p.Live);
			Assert.Equal(lifeItems, Amount(31));
		}
		finally
		{
			// Closing again here covers an assertion that failed while the gold shop was open.
			game.Run("send Shop/GoldShop Close");
			game.Run("send Shop/BuyLiveDialog Close");
			p.Diamond = diamond;
			p.Live = live;
		}
	}

	[Fact]
	public void OtherGiftDialogsShowTheirGoodsAndPayAtTheBilling()
	{
		game.Run("send Shop/AutoOpenGiftDialog Open");
		string auto = game.Run("show Shop/AutoOpenGiftDialog");
		// The auto-open dialog shows one of two packs. Its shown name decides whether goods 55 or
		// 56 is expected.
		Goods pack = ResourcesMgr.Instance.GetGoods(auto.Contains("小礼包") ? 55 : 56);
		Assert.Contains("newPriceLabel \"" + pack.Price + " 元\"", auto);
		Assert.Contains("Pay(" + pack.Id + ", ", Logged(game, "send Shop/AutoOpenGiftDialog Buy"));
		game.Run("send Shop/AutoOpenGiftDialog Close");

		game.Run("send Shop/CannonGiftDialog Open");
		Assert.Contains("priceLabel \"现价:￥25\"", game.Run("show Shop/CannonGiftDialog"));
		Assert.Contains("Pay(85, ", Logged(game, "send Shop/CannonGiftDialog Buy"));
		game.Run("send Shop/CannonGiftDialog Close");

		game.Run("send /UIRoot/Camera/Panel OpenStarRewardDialog");
		string star = game.Run("show Shop/StarGiftDialog");
		Assert.Contains("itemLabel1 \"x30\"", star);
		Assert.Contains("newPriceLabel \"8 元\"", star);
		Assert.Contains("Pay(86, ", Logged(game, "send Shop/StarGiftDialog Buy"));
		game.Run("send Shop/StarGiftDialog Close");

		game.Run("send Shop/FirstPayBundle Open");
		Assert.Contains("newPriceLabel \"1 元\"", game.Run("show Shop/FirstPayBundle"));
		Assert.Contains("Pay(87, ", Logged(game, "send Shop/FirstPayBundle Buy"));
		game.Run("send Shop/FirstPayBundle Close");

		// The shop's gift confirm turns the shop's taps off while open.
		ShopManager shop = Game.Find<ShopManager>(Shop);
		// Open takes the shop as owner and disables it until Close re-enables it.
		Game.Find<GiftConfirmDialog>(Shop + "GiftConfirmDialog").Open(ResourcesMgr.Instance.GetGoods(56), shop);
		Assert.Contains("giftName \"中礼包120 元\"", game.Run("show Shop/GiftConfirmDialog"));
		Assert.False(shop.enabled);
		Assert.Contains("Pay(56, ", Logged(game, "send Shop/GiftConfirmDialog Buy"));
		game.Run("send Shop/GiftConfirmDialog Close");
		Assert.True(shop.enabled);
		// No dialog may stay open, because later tests reuse the scene.
		Assert.All(new[] { "AutoOpenGiftDialog", "CannonGiftDialog", "StarGiftDialog", "FirstPayBundle", "GiftConfirmDialog" },
			name => Assert.False(Active(Shop + name)));
	}

	[Fact]
	public void StarterGiftIsReceivedOnThePurchaseMessageAndItsTenthIsFree()
	{
		Player p = Player.Instance;
		int gold = p.Gold, diamond = p.Diamond, scopes = Amount(21);
		try
		{
			game.Run("send CenterAnchor/NewbeeGift Open");
			// The free panel stays hidden while the starter gift has not been received.
			Assert.False(Active("/UIRoot/Camera/Panel/CenterAnchor/NewbeeGift/Body/FreeGift"));
			string rows = game.Run("show CenterAnchor/NewbeeGift/grid");
			Assert.Contains("amountLabel \"x5000\"", rows);
			Assert.Contains("nameLabel \"钻石\"", rows);
			// Pay gets goods 44 at price 6, and gold is unchanged until success is reported.
			Assert.Contains("Pay(44, 6, ", Logged(game, "send CenterAnchor/NewbeeGift Pay"));
			Assert.Equal(gold, p.Gold);

			// Success for "44" grants 5000 gold, 100 diamonds and 5 of item 21. It also marks the
			// gift received and closes the dialog.
			PlatformPay.INSTANCE.PaySucc("44");
			Assert.Equal(gold + 5000, p.Gold);
			Assert.Equal(diamond + 100, p.Diamond);
			Assert.Equal(scopes + 5, Amount(21));
			Assert.True(p.HasReceivedNewbeeGift);
			Assert.False(Active("/UIRoot/Camera/Panel/CenterAnchor/NewbeeGift"));

			// The free panel, shown in the starter gift's dialog, grants a tenth and closes the dialog.
			game.Run("send CenterAnchor/NewbeeGift Open");
			game.Run("send NewbeeGift/Body/FreeGift Open");
			// RecieveFree adds 500 gold, 10 diamonds and 5 more of item 21, then closes the whole
			// starter gift dialog.
			game.Run("send NewbeeGift/Body/FreeGift RecieveFree");
			Assert.False(Active("/UIRoot/Camera/Panel/CenterAnchor/NewbeeGift"));
			Assert.Equal(gold + 5500, p.Gold);
			Assert.Equal(diamond + 110, p.Diamond);
			Assert.Equal(scopes + 10, Amount(21));
			Assert.True(p.IsGetNewbeeGift_Free);
		}
		finally
		{
			p.Gold = gold;
			p.Diamond = diamond;
			// Both flags are cleared so the gift can be received again.
			p.HasReceivedNewbeeGift = p.IsGetNewbeeGift_Free = false;
		}
	}

	[Fact]
	public void LivesAreBoughtWithDiamondsOrItemsAndRefillOnTheClock()
	{
		Player p = Player.Instance;
		int diamond = p.Diamond;
		try
		{
			p.Diamond = 100;
			p.Live = 2;
			// With the last update 100 seconds ago, the dialog's countdown reads 02:18 and some
			// seconds.
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-100);
			game.Run("send Shop/BuyLiveDialog Open");
			string top = game.Run("show Shop/BuyLiveDialog/Body/Top");
			// The cap is 30 lives, and 28 are missing: 28 × 1.8 = 50.4, shown as 50.
			Assert.Contains("LiveLabel \"2/30\"", top);
			Assert.Contains("PriceLabel \"50\"", top);
			Assert.Contains("TimeLabel (BuyLiveTimeLabel) \"02:18:", top);

			// The item costs 10 diamonds (100 → 90) and adds one to the cell's amount.
			game.Run("send Shop/BuyLiveDialog/Body/Bottom/Item1 BuyItem");
			Assert.Equal(90, p.Diamond);
			Assert.True(game.ShowsWithin("Shop/BuyLiveDialog/Body/Bottom/Item1", "amountLabel \"1\"", 2));
			// Using the item adds 5 lives (2 → 7), and the cell shows its price button again.
			game.Run("send Shop/BuyLiveDialog/Body/Bottom/Item1 UseItem");
			Assert.Equal(7, p.Live);
			Assert.True(game.ShowsWithin("Shop/BuyLiveDialog/Body/Bottom/Item1", "priceBtnObj", 2));

			// The refill costs 1.8 diamonds a missing life, as the dialog shows: 23 missing, 41.
			game.Run("send Shop/BuyLiveDialog BuyLive");
			// The refill leaves 90 − 41 = 49 diamonds and fills lives to the cap of 30.
			Assert.Equal(49, p.Diamond);
			Assert.Equal(30, p.Live);
			Assert.Contains("LiveLabel \"30/30\"", game.Run("show Shop/BuyLiveDialog/Body/Top"));
			Assert.True(Active(Shop + "BuyLiveDialog/Body/Top/Lives/Label"));
			game.Run("send Shop/BuyLiveDialog Close");

			// The badge counts down to the next life and refills the lives whose time has come.
			p.Live = 28;
			// With 28 lives and the last update 130 seconds ago, the badge countdown starts with
			// 2:4.
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-130);
			Assert.True(game.ShowsWithin("TLAnchor/LiveInfos", "timeLabel \"2:4", 2));
			Assert.Contains("amountLabel \"28\"", game.Run("show TLAnchor/LiveInfos"));
			// Moving the last update 650 seconds back lets the clock refill both missing lives
			// without any command, so the test waits for it.
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-650);
			Assert.True(game.WaitUntil(() => p.Live == 30, 2));
			Assert.True(game.ShowsWithin("TLAnchor/LiveInfos", "amountLabel \"30\"", 2));
		}
		finally
		{
			game.Run("send Shop/BuyLiveDialog Close");
			p.Diamond = diamond;
			// Lives go back to the cap of 30, since the starting value was not saved.
			p.Live = 30;
		}
	}

	[Fact]
	public void BagCellShowsAPlayerItemAndItsInfo()
	{
		ShopBagCell cell = Game.Find<ShopBagCell>(Shop + "Bag/Cell1");
		// Item 22 with amount 3 fills the sprite, name and count labels.
		cell.Refresh(new PlayerItem { ItemId = 22, Amount = 3 });
		string shown = game.Run("show Shop/Bag/Cell1");
		Assert.Contains("ItemSprite [skill12]", shown);
		Assert.Contains("NameLabel \"炸弹\"", shown);
		Assert.Contains("Label \"3\"", shown);

		Game.Find<ShopBagCellInfo>(Shop + "Bag/CellInfo").Refresh(cell.GetItem(), new Vector3(10, 20, 0));
		Assert.Contains("InfoLabel \"炸掉一片小球\"", game.Run("show Shop/Bag/CellInfo"));
		game.Run("send Shop/Bag/CellInfo Click");
		Assert.False(Active(Shop + "Bag/CellInfo"));
		// Clean empties the cell, so its name label leaves the shown tree.
		cell.Clean();
		Assert.DoesNotContain("NameLabel", game.Run("show Shop/Bag/Cell1"));
	}
}
