/*
 * Instance builds the one player lazily under instanceLocker, first from the sign-in kept in
 * PlayerPrefs and then from the save file, and Clear swaps in a fresh player. Grant routes each
 * credit by item type and expands gifts recursively. ToJsonString and LoadLocalData are the two
 * halves of one save format, in which boss stages are told apart by a stage id above 10000. The
 * Gold and Diamond setters and taskCount raise the volatile refresh flags, and no member shown
 * here clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player of this machine. Kept in persistentDataPath/player.json (the JSON of ToJsonString) and
/// loaded from there on first use. Worker threads (heartbeat pushes, network) credit items, tasks
/// and mails too, so changes to the player's goods take the player's lock.
/// </summary>
public class Player
{
	private static readonly object instanceLocker = new object();
	private static Player instance;

	public static Player Instance
	{
		get
		{
			lock (instanceLocker)
			{
				// Only the first call builds the player; after that, only Clear replaces it.
				if (instance == null)
				{
					instance = new Player();
					// The platform sign-in that the sign-in receivers stored is kept from one start to the next.
					string openid = PlayerPrefs.GetString("openid");
					// Only a stored openid brings in the other four sign-in values and marks the
					// player IsCache.
					if (openid != string.Empty)
					{
						instance.PlatformId = openid;
						instance.AccessToken = PlayerPrefs.GetString("access_token");
						instance.PayToken = PlayerPrefs.GetString("pay_token");
						instance.Pf = PlayerPrefs.GetString("pf");
						instance.PfKey = PlayerPrefs.GetString("pfkey");
						instance.IsCache = true;
					}
					// The file is read after PlayerPrefs; LoadLocalData never touches the sign-in
					// fields, so both sources survive together.
					if (File.Exists(SavePath))
					{
						// instance is already set before this read, so a read or cast that throws
						// still leaves a player with default values for later calls.
						instance.LoadLocalData(instance, (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(SavePath)));
					}
				}
				return instance;
			}
		}
	}

	private static string SavePath
	{
		get { return Application.persistentDataPath + "/player.json"; }
	}

	// 身份与登录
	public string Id;
	public string Name;
	public string deviceId;
	public string Auth;
	public int TcpPort;
	public int DataVersion;
	public bool IsAuthed;
	public bool IsLogined;
	public bool IsCanLogin;
	public bool IsPlatformLogin;
	public string PlatformId;
	// The platform's access token, sent in AUTH.
	public string PlatformAuth { get { return AccessToken; } }
	public string AccessToken;
	public string PayToken;
	public string Pf;
	public string PfKey;
	public bool IsCache;

	// 货币与体力
	private int gold = 1000;
	private int diamond = 100;
	public int Live = Constants.maxLiveAmount;
	public DateTime LiveUpdateTime = DateTime.Now;
	// 无限体力从此时起计时
	public DateTime RegisterTime = DateTime.Now;
	public bool IsUnlimitLive;

	// 进度
	public int CurCannonId = 1;
	public int MaxStageId;
	public int GuideStep = 1;
	public int LastLevel;
	public int LastLevelStar;
	public bool isMaxStage;

	// 礼包与抽奖
	public bool IsFreeLottery;
	public bool HasReceivedNewbeeGift;
	public bool IsGetNewbeeGift_Free;
	public bool AutoOpenNewbeeGift;
	public bool IsBuyFirstPayGift;

	// 关卡准备界面选中的金币与道具
	public int PrepareMoney;
	public List<Goods> PrepareGoodsList = new List<Goods>();

	// 界面轮询的刷新标记
	public volatile bool needRefreshDiamond;
	public volatile bool needRefreshGold;
	public volatile bool needRefreshReward;
	public volatile bool updateMailCount;
	public volatile bool updateTaskCount;
	public int mailCount;
	private int claimableTaskCount;

	// The claimable task count; the gift's wobble is told when it changes.
	public int taskCount
	{
		get { return claimableTaskCount; }
		set
		{
			// Only a real change raises the flag: going from 2 to 2 leaves it alone, while going
			// from 2 to 3 sets it.
			if (value != claimableTaskCount)
			{
				needRefreshReward = true;
			}
			claimableTaskCount = value;
		}
	}

	public List<PlayerMail> playerMailList = new List<PlayerMail>();
	// Replaced, never changed in place, so the main thread can enumerate it while a push arrives.
	public Dictionary<int, PlayerTask> playerTaskDict = new Dictionary<int, PlayerTask>();

	private Dictionary<int, PlayerItem> items = new Dictionary<int, PlayerItem>();
	private Dictionary<int, PlayerCannon> cannons = new Dictionary<int, PlayerCannon>();
	private Dictionary<int, PlayerStage> stages = new Dictionary<int, PlayerStage>();
	private Dictionary<int, PlayerBossStage> bossStages = new Dictionary<int, PlayerBossStage>();
	private List<int> bossMoveIdList = new List<int>();
	private static readonly PlayerDAO playerDao = new PlayerDAO();

	/// <summary>
	/// Every player, including the one Clear makes, starts by owning cannon 1 at level 1.
	/// </summary>
	public Player()
	{
		AddCannon(CurCannonId);
	}

	public string PlayerId
	{
		get { return Id; }
	}

	public int Gold
	{
		get { return gold; }
		// Every set raises the flag, even when the value is unchanged; Grant and LoadLocalData
		// both go through this setter.
		set { gold = value; needRefreshGold = true; }
	}

	public int Diamond
	{
		get { return diamond; }
		set { diamond = value; needRefreshDiamond = true; }
	}

	public int GetGold()
	{
		return Gold;
	}

	public int GetDiamond()
	{
		return Diamond;
	}

	// 当前开放到的章节
	public int MaxChapterId
	{
		// Stages fill chapters of 15: a MaxStageId of 0 or 14 gives chapter 1, 15 gives 2, and 30
		// gives 3.
		get { return MaxStageId / Constants.chapterStageNum + 1; }
	}

	public PlayerDAO GetPlayerDao()
	{
		return playerDao;
	}

	/// <summary>
	/// Lives never go above the maximum.
	/// </summary>
	public void AddLive(int amount)
	{
		lock (this)
		{
			// With Live at 28, adding 5 gives 30; a negative amount lowers Live with no floor.
			Live = Math.Min(Live + amount, Constants.maxLiveAmount);
		}
	}

	public void AddItem(int itemId, int amount)
	{
		Grant(itemId, amount, null);
	}

	/// <summary>
	/// Credits by the item's type; a gift credits each of its items. Adds what was credited to
	/// granted (item id to amount) when given.
	/// </summary>
	public void Grant(int itemId, int amount, Dictionary<int, int> granted)
	{
		lock (this)
		{
			// The gift check comes first, so a gift's own id is never stored as an item. The
			// recursive calls take this same lock again, which C# allows on the thread that
			// already holds it.
			ItemGift gift = ResourcesMgr.Instance.GetItemGiftByItemId(itemId);
			if (gift != null)
			{
				foreach (KeyValuePair<int, int> pair in gift.ItemIdDic)
				{
					Grant(pair.Key, pair.Value * amount, granted);
				}
				// The return skips the granted update, so granted records only the contained
				// items, never the gift's id.
				return;
			}
			Item item = ResourcesMgr.Instance.GetItem(itemId);
			// An id with no Item is switched on as type 0.
			switch (item == null ? 0 : (ItemType)item.ItemType)
			{
				case ItemType.Gold:
					Gold += amount;
					break;
				case ItemType.Diamond:
					Diamond += amount;
					break;
				case ItemType.Live:
					AddLive(amount);
					break;
				case ItemType.Cannon:
					// A cannon ignores amount and leaves a cannon already owned at its level, but
					// granted still records amount for it.
					AddCannon(item.CannonId);
					break;
				default:
					PlayerItem playerItem = GetPlayerItem(itemId);
					if (playerItem == null)
					{
						playerItem = new PlayerItem { ItemId = itemId };
						items[itemId] = playerItem;
					}
					playerItem.Amount += amount;
					break;
			}
			if (granted != null)
			{
				int before;
				// When the id is not in granted yet, TryGetValue leaves before at 0.
				granted.TryGetValue(itemId, out before);
				granted[itemId] = before + amount;
			}
		}
	}

	/// <summary>
	/// No lock is taken here; Grant calls this while it holds the player's lock, and the
	/// constructor calls it before the player is shared.
	/// </summary>
	public void AddCannon(int cannonId)
	{
		if (GetPlayerCannon(cannonId) == null)
		{
			cannons[cannonId] = new PlayerCannon { CannonId = cannonId, Level = 1 };
		}
	}

	public void AddPlayerTask(PlayerTask task)
	{
		lock (this)
		{
			// A copy is changed and then swapped in, so a reader keeps enumerating the old
			// dictionary undisturbed.
			Dictionary<int, PlayerTask> tasks = new Dictionary<int, PlayerTask>(playerTaskDict);
			tasks[task.TaskId] = task;
			playerTaskDict = tasks;
		}
	}

	public PlayerItem GetPlayerItem(int itemId)
	{
		PlayerItem playerItem;
		items.TryGetValue(itemId, out playerItem);
		return playerItem;
	}

	public PlayerCannon GetPlayerCannon(int cannonId)
	{
		PlayerCannon playerCannon;
		cannons.TryGetValue(cannonId, out playerCannon);
		return playerCannon;
	}

	public PlayerCannon GetCurPlayerCannon()
	{
		return GetPlayerCannon(CurCannonId);
	}

	public CannonLevel GetCurCannonLevelInfo()
	{
		// Throws KeyNotFoundException when the owned cannon's level has no CannonLevel row.
		return ResourcesMgr.Instance.GetCannon(CurCannonId).GetCannonLevels()[GetCurPlayerCannon().Level];
	}

	public PlayerStage GetPlayerStage(int stageId)
	{
		PlayerStage playerStage;
		stages.TryGetValue(stageId, out playerStage);
		return playerStage;
	}

	public PlayerStage GetPlayerStage(int chapter, int stageId)
	{
		return GetPlayerStage(stageId);
	}

	public PlayerBossStage GetPlayerBossStage(int stageId)
	{
		PlayerBossStage playerBossStage;
		bossStages.TryGetValue(stageId, out playerBossStage);
		return playerBossStage;
	}

	/// <summary>
	/// Computed on every call from both stage tables, so the totalStar written by ToJsonString is
	/// never read back by LoadLocalData.
	/// </summary>
	public int GetTotalStar()
	{
		int total = 0;
		foreach (PlayerStage stage in stages.Values)
		{
			total += stage.Star;
		}
		foreach (PlayerBossStage stage in bossStages.Values)
		{
			total += stage.Star;
		}
		return total;
	}

	public List<int> GetBossMoveIdList()
	{
		return bossMoveIdList;
	}

	/// <summary>
	/// Keeps the player on this machine; each save raises DataVersion.
	/// </summary>
	public void SaveData()
	{
		lock (this)
		{
			// The version is raised before writing, so a player at version 4 saves a file holding
			// 5.
			DataVersion++;
			File.WriteAllText(SavePath, ToJsonString());
		}
	}

	/// <summary>
	/// A fresh player in place of this one (Instance from now on), keeping who this machine is and
	/// the platform sign-in.
	/// </summary>
	public Player Clear()
	{
		// The fresh player comes from the constructor, so its Id, Name, goods, stages and IsCache
		// are back to their defaults; only the fields copied below carry over.
		Player player = new Player();
		player.deviceId = deviceId;
		player.TcpPort = TcpPort;
		player.IsPlatformLogin = IsPlatformLogin;
		player.PlatformId = PlatformId;
		player.AccessToken = AccessToken;
		player.PayToken = PayToken;
		player.Pf = Pf;
		player.PfKey = PfKey;
		lock (instanceLocker)
		{
			instance = player;
		}
		return player;
	}

	public string ToJsonString()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["id"] = Id;
		data["name"] = Name;
		data["dataVersion"] = DataVersion;
		data["curCannonId"] = CurCannonId;
		data["totalStar"] = GetTotalStar();
		data["maxStageId"] = MaxStageId;
		data["gold"] = Gold;
		data["diamond"] = Diamond;
		data["live"] = Live;
		// Times are stored as tick counts; LoadLocalData rebuilds them with new DateTime(ticks),
		// which has Kind Unspecified.
		data["liveUpdateTime"] = LiveUpdateTime.Ticks;
		data["registerTime"] = RegisterTime.Ticks;
		data["isUnlimitLive"] = IsUnlimitLive;
		data["guideStep"] = GuideStep;
		data["hasReceivedNewbeeGift"] = HasReceivedNewbeeGift;
		data["isGetNewbeeGiftFree"] = IsGetNewbeeGift_Free;
		data["isBuyFirstPayGift"] = IsBuyFirstPayGift;
		List<object> stageList = new List<object>();
		foreach (PlayerStage stage in stages.Values)
		{
			// Normal and boss stages share the one "stages" list, and boss entries carry no gold;
			// on load they are told apart by stage id alone.
			stageList.Add(new Dictionary<string, object> { { "stageId", stage.StageId }, { "star", stage.Star }, { "score", stage.Score }, { "gold", stage.Gold } });
		}
		foreach (PlayerBossStage stage in bossStages.Values)
		{
			stageList.Add(new Dictionary<string, object> { { "stageId", stage.StageId }, { "star", stage.Star }, { "score", stage.Score } });
		}
		data["stages"] = stageList;
		List<object> cannonList = new List<object>();
		foreach (PlayerCannon cannon in cannons.Values)
		{
			cannonList.Add(new Dictionary<string, object> { { "cannonId", cannon.CannonId }, { "level", cannon.Level } });
		}
		data["cannons"] = cannonList;
		List<object> itemList = new List<object>();
		foreach (PlayerItem item in items.Values)
		{
			itemList.Add(new Dictionary<string, object> { { "itemId", item.ItemId }, { "amount", item.Amount } });
		}
		data["items"] = itemList;
		return MiniJSON.Json.Serialize(data);
	}

	/// <summary>
	/// Fills player from the JSON of ToJsonString (LOGIN's "player"); a key that is absent keeps the
	/// player's value.
	/// </summary>
	public void LoadLocalData(Player player, Dictionary<string, object> data)
	{
		// Each read passes the player's current value as the fallback, so a key missing from data
		// leaves that field as it was.
		player.Id = Get(data, "id", player.Id);
		player.Name = Get(data, "name", player.Name);
		player.DataVersion = Get(data, "dataVersion", player.DataVersion);
		player.CurCannonId = Get(data, "curCannonId", player.CurCannonId);
		player.MaxStageId = Get(data, "maxStageId", player.MaxStageId);
		player.Gold = Get(data, "gold", player.Gold);
		player.Diamond = Get(data, "diamond", player.Diamond);
		player.Live = Get(data, "live", player.Live);
		player.LiveUpdateTime = new DateTime(Get(data, "liveUpdateTime", player.LiveUpdateTime.Ticks));
		player.RegisterTime = new DateTime(Get(data, "registerTime", player.RegisterTime.Ticks));
		player.IsUnlimitLive = Get(data, "isUnlimitLive", player.IsUnlimitLive);
		player.GuideStep = Get(data, "guideStep", player.GuideStep);
		player.HasReceivedNewbeeGift = Get(data, "hasReceivedNewbeeGift", player.HasReceivedNewbeeGift);
		player.IsGetNewbeeGift_Free = Get(data, "isGetNewbeeGiftFree", player.IsGetNewbeeGift_Free);
		player.IsBuyFirstPayGift = Get(data, "isBuyFirstPayGift", player.IsBuyFirstPayGift);
		// The loop casts each list entry to Dictionary<string, object>, so an entry that is not an
		// object makes the load throw.
		foreach (Dictionary<string, object> stage in Get(data, "stages", new List<object>()))
		{
			int stageId = Get(stage, "stageId", 0);
			// Ids above 10000 go to the boss table; 10000 itself is a normal stage.
			if (stageId > 10000)
			{
				player.bossStages[stageId] = new PlayerBossStage { StageId = stageId, Star = Get(stage, "star", 0), Score = Get(stage, "score", 0) };
			}
			else
			{
				player.stages[stageId] = new PlayerStage { StageId = stageId, Star = Get(stage, "star", 0), Score = Get(stage, "score", 0), Gold = Get(stage, "gold", 0) };
			}
		}
		foreach (Dictionary<string, object> cannon in Get(data, "cannons", new List<object>()))
		{
			int cannonId = Get(cannon, "cannonId", 0);
			// A cannon entry with no level is read as level 1.
			player.cannons[cannonId] = new PlayerCannon { CannonId = cannonId, Level = Get(cannon, "level", 1) };
		}
		foreach (Dictionary<string, object> item in Get(data, "items", new List<object>()))
		{
			int itemId = Get(item, "itemId", 0);
			player.items[itemId] = new PlayerItem { ItemId = itemId, Amount = Get(item, "amount", 0) };
		}
	}

	private static T Get<T>(Dictionary<string, object> data, string key, T defaultValue)
	{
		object value;
		if (!data.TryGetValue(key, out value) || value == null)
		{
			return defaultValue;
		}
		// MiniJSON gives whole numbers as long, so Convert.ChangeType turns 1000L into the int
		// 1000 and throws OverflowException outside the int range; a List<object> default is
		// returned as it is through the first branch.
		return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
	}
}
