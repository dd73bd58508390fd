using System;
using System.Collections.Generic;

/// <summary>
/// The player's purchases and uses on this machine. A purchase the player cannot pay throws
/// ResponseException with the error table's code (2001 diamonds, 2002 gold, 2003 lives, 2004 full
/// level, 2005 items). Each purchase and cannon upgrade is written to the upload log.
/// </summary>
public partial class PlayerDAO
{
	public Dictionary<int, int> BuyGoods(Player player, Goods goods)
	{
		return BuyGoods(player, new List<Goods> { goods });
	}

	/// <summary>
	/// Charges every goods in its payment type (nothing for cash, paid through the platform), then
	/// grants them. Returns item id to amount granted, a gift's items one by one.
	/// </summary>
	public Dictionary<int, int> BuyGoods(Player player, List<Goods> goodsList)
	{
		Dictionary<int, int> granted = new Dictionary<int, int>();
		lock (player)
		{
			int gold = 0;
			int diamond = 0;
			foreach (Goods goods in goodsList)
			{
				if (goods.PaymentType == PaymentType.Gold)
				{
					gold += (int)goods.Price;
				}
				else if (goods.PaymentType == PaymentType.Diamond)
				{
					// The lives refill (43) costs what BuyLiveDialog shows: 1.8 diamonds a missing life.
					diamond += goods.Id == 43 ? (int)((Constants.maxLiveAmount - player.Live) * 1.8) : (int)goods.Price;
				}
			}
			Pay(player, gold, diamond);
			foreach (Goods goods in goodsList)
			{
				player.Grant(goods.ItemId, goods.Amount + goods.FreeGive, granted);
				LogFactory.LogBuyGoods(goods.Id, 1);
			}
		}
		player.SaveData();
		return granted;
	}

	/// <summary>
	/// Paid in diamonds when the cannon has a diamond price, otherwise in gold.
	/// </summary>
	public void BuyCannon(Player player, Cannon cannon)
	{
		lock (player)
		{
			if (cannon.Diamond > 0)
			{
				Pay(player, 0, cannon.Diamond);
			}
			else
			{
				Pay(player, cannon.Gold, 0);
			}
			player.AddCannon(cannon.Id);
		}
		LogFactory.LogUpgradeCannon(cannon.Id, 1);
		player.SaveData();
	}

	/// <summary>
	/// Costs the gold of the cannon's current level.
	/// </summary>
	public void UpgradeCannon(Player player, PlayerCannon playerCannon)
	{
		Cannon cannon = ResourcesMgr.Instance.GetCannon(playerCannon.CannonId);
		lock (player)
		{
			if (playerCannon.Level >= cannon.MaxLevel)
			{
				throw Fail(2004);
			}
			Pay(player, cannon.GetCannonLevels()[playerCannon.Level].Gold, 0);
			playerCannon.Level++;
		}
		LogFactory.LogUpgradeCannon(cannon.Id, playerCannon.Level);
		player.SaveData();
	}

	/// <summary>
	/// Uses owned items outside a stage (stageId 0); a life pack gives its lives.
	/// </summary>
	public void UseItem(Player player, int stageId, int itemId, int amount)
	{
		lock (player)
		{
			PlayerItem playerItem = player.GetPlayerItem(itemId);
			if (playerItem == null || playerItem.Amount < amount)
			{
				throw Fail(2005);
			}
			playerItem.Amount -= amount;
			Item item = ResourcesMgr.Instance.GetItem(itemId);
			if ((ItemType)item.ItemType == ItemType.LiveItem)
			{
				player.AddLive((int)item.PowerValue * amount);
			}
		}
		player.SaveData();
	}

	public void NewbeeGift(Player player, Dictionary<int, int> itemIdToAmount)
	{
		foreach (KeyValuePair<int, int> pair in itemIdToAmount)
		{
			player.AddItem(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Spends a life unless unlimited lives are running; the refill clock starts when the lives drop
	/// below the maximum.
	/// </summary>
	public void StartGame(Player player, int chapter, int level)
	{
		lock (player)
		{
			bool unlimited = player.IsUnlimitLive && (DateTime.Now - player.RegisterTime).TotalSeconds < Constants.unlimitCdTime;
			if (!unlimited)
			{
				if (player.Live <= 0)
				{
					throw Fail(2003);
				}
				if (player.Live >= Constants.maxLiveAmount)
				{
					player.LiveUpdateTime = DateTime.Now;
				}
				player.Live--;
			}
		}
		player.SaveData();
	}

	public void SaveData(Player player)
	{
		player.SaveData();
	}

	private static void Pay(Player player, int gold, int diamond)
	{
		if (player.Gold < gold)
		{
			throw Fail(2002);
		}
		if (player.Diamond < diamond)
		{
			throw Fail(2001);
		}
		player.Gold -= gold;
		player.Diamond -= diamond;
	}

	private static ResponseException Fail(int code)
	{
		return new ResponseException(code, ResourcesMgr.Instance.GetErrorMsg(code, code.ToString()));
	}
}
