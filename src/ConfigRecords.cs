/*
 * One plain class per table row, each with public fields set one by one, and several with
 * integer-keyed dictionaries. Only ItemGift does any work of its own: on every read, ItemDic
 * rebuilds its id-keyed contents as Item-keyed entries through ResourcesMgr. Cannon and
 * CannonLevel hand out their private dictionaries directly, so whoever fills or reads them works
 * on the live table rather than on a copy.
 */
using System;
using System.Collections.Generic;

// The records XmlUtil fills from the data tables.

public class Goods
{
	public int Id;
	public string Name;
	public string Description;
	public float Price;
	public int Amount;
	public int ItemId;
	public ItemType ItemType;
	public PaymentType PaymentType;
	public int FreeGive;
	public bool ShowInShop;
	public string Tag;
	public bool ShowNewShop;
	public int OrderId;
	public string Img;
	public string PayCode;
	public int SystemPlatform;
	public int PublishPlatform;
}

public class Item
{
	public int Id;
	public string Name;
	public string Description;
	public int ItemType;
	public int SkillId;
	// 道具效果值, 如体力包恢复的体力
	public float PowerValue;
	public int GoodsId;
	public int CannonId;
	public string Img;
}

public class ItemGift
{
	public int Id;
	// 礼包本身的道具id
	public int ItemId;
	/// <summary>
	/// Contained item id to amount per gift; Player.Grant multiplies each amount by the number of
	/// gifts, so granting 2 of a gift holding {5: 3} credits 6 of item 5.
	/// </summary>
	public Dictionary<int, int> ItemIdDic = new Dictionary<int, int>();

	public Dictionary<Item, int> ItemDic
	{
		get
		{
			// A new dictionary is built on every read, so changes to it never reach ItemIdDic.
			Dictionary<Item, int> dic = new Dictionary<Item, int>();
			foreach (KeyValuePair<int, int> pair in ItemIdDic)
			{
				// If GetItem gives the same Item for two ids, Add throws on the duplicate key; a
				// null Item as the key also makes Add throw.
				dic.Add(ResourcesMgr.Instance.GetItem(pair.Key), pair.Value);
			}
			return dic;
		}
	}
}

public class Cannon
{
	public int Id;
	public string Name;
	// 技能名：技能说明：炮台说明1：炮台说明2：升级项
	public string Description;
	public int Gold;
	public int Diamond;
	public int MaxLevel;
	public string Img;
	public int Order;
	public bool IsShow;
	/// <summary>
	/// Keyed by level; Player.GetCurCannonLevelInfo indexes this by the owned cannon's level, so a
	/// level with no row throws KeyNotFoundException there.
	/// </summary>
	private Dictionary<int, CannonLevel> levels = new Dictionary<int, CannonLevel>();

	public Dictionary<int, CannonLevel> GetCannonLevels()
	{
		return levels;
	}
}

public class CannonLevel
{
	public int CannonId;
	public int Level;
	// 从这一级升到下一级的金币
	public int Gold;
	public int Factor;
	/// <summary>
	/// Returned as the live table by GetSkillValueDic, so filling happens through that getter.
	/// </summary>
	private Dictionary<int, float> skillValues = new Dictionary<int, float>();

	public Dictionary<int, float> GetSkillValueDic()
	{
		return skillValues;
	}
}

public class SkillInfo
{
	public int Id;
	public string Name;
	public string Description;
	// 2 = 关卡准备界面的技能按钮
	public int SkillType;
}

public class Task
{
	public int Id;
	public string Name;
	public string Description;
	public string RewardDescription;
	// 1 = 周任务
	public int Type;
	public int DetailType;
	public int PreLevel;
	public int PreTask;
	public int Completion;
	public bool IsRepeat;
	public bool IsAdd;
	public string Reward;
	public int Activeness;
	public DateTime StartTime;
	public DateTime EndTime;
}

public class SpecialWave
{
	public int Id;
	public List<string> ElementList;
	public int FreeSkillId;
	public int ConditionA;
	public int ConditionB;
	public string ElementSeq;
	public string BuffList;
	public string FireElementList;
}

public class Turntable
{
	public int Id;
	public string Desc;
	public int Prob;
	public int ItemId;
	public int Amount;
	public string Img;
}

public class TurntableProp
{
	public int Id;
	public string Name;
	public int Prob;
	public int ItemId;
	public int Amount;
	public string Img;
}

public class Star
{
	public int Id;
	public int Amount;
	public Dictionary<int, int> ItemDic = new Dictionary<int, int>();
}

public class WeekTasks
{
	public int Id;
	public string Day;
	public string Description;
	// 大于10000为BOSS关
	public int StageId;
	public Dictionary<int, int> ItemDic = new Dictionary<int, int>();
}

public class NewbeeGift
{
	public int Id;
	public string Name;
	public int ItemId;
	public int Amount;
}

public class DailyLogin
{
	public int Id;
	public Dictionary<int, int> ItemDic = new Dictionary<int, int>();
}

public class DailyReward
{
	public int Id;
	public int ItemId;
	public int Amount;
	public string Img;
	public int CannonId;
	public string CannonImg;
}

public class Level
{
	public int Id;
	public int Exp;
	public Dictionary<int, int> Reward;
	public float ScoreAddition;
}

public class Notice
{
	public int Id;
	public string Title;
	public string Content;
	public int Type;
	public DateTime StartTime;
	public DateTime EndTime;
	public int StartLine;
	public int EndLine;
}

public class Error
{
	public int Id;
	public string Description;
}

public class Chapter
{
	public int Id;
	public string Name;
	public int Star;
}

public class GoldStage
{
	public int Id;
	public int StageId;
	// 通关需要收集的金币
	public int Gold;
}
