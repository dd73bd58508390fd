/*
 * Holds the game's static data tables in one lazily created instance. Every list is filled by its
 * field initialiser, in declaration order, the first time Instance is read. The getters scan those
 * lists linearly by id and return the first match, or null when nothing matches. GetErrorMsg
 * returns the caller's default instead of null.
 */
using System.Collections.Generic;

/// <summary>
/// The data tables, loaded through XmlUtil on first use (a field initialiser may ask for it).
/// </summary>
public class ResourcesMgr
{
	private static readonly object locker = new object();
	private static ResourcesMgr instance;

	public static ResourcesMgr Instance
	{
		get
		{
			// Every read of Instance takes the lock, not only the first. If a loader throws,
			// instance stays null and the next read attempts the whole load again.
			lock (locker)
			{
				if (instance == null)
				{
					instance = new ResourcesMgr();
				}
				return instance;
			}
		}
	}

	// 程序版本, data/version 的第二项
	public readonly string Version = CompareVersion.GetLoaclVersion().Split(',')[1];
	/// <summary>
	/// These lists are readonly only as references. Callers can still add or remove rows after
	/// loading.
	/// </summary>
	public readonly List<Goods> GoodsList = XmlUtil.LoadGoodsList();
	public readonly List<Cannon> CannonList = XmlUtil.LoadCannonList();
	public readonly List<NewbeeGift> NewbeeGiftList = XmlUtil.LoadNewbeeGiftList();
	public readonly List<WeekTasks> WeekTasksList = XmlUtil.LoadWeekTasksList();
	private readonly List<Item> itemList = XmlUtil.LoadItemList();
	private readonly List<ItemGift> itemGiftList = XmlUtil.LoadItemGiftList();
	private readonly List<SkillInfo> skillInfoList = XmlUtil.LoadSkillInfoList();
	private readonly List<Stage> stageList = XmlUtil.LoadStagesXml(XmlUtil.LoadXmlFile("stages"));
	private readonly List<GoldStage> goldStageList = XmlUtil.LoadGoldStageList();
	private readonly List<Task> taskList = XmlUtil.LoadTaskList();
	private readonly List<Error> errorList = XmlUtil.LoadErrorList();

	public Goods GetGoods(int goodsId)
	{
		return GoodsList.Find(goods => goods.Id == goodsId);
	}

	public Item GetItem(int itemId)
	{
		return itemList.Find(item => item.Id == itemId);
	}

	public ItemGift GetItemGiftByItemId(int itemId)
	{
		return itemGiftList.Find(gift => gift.ItemId == itemId);
	}

	public Cannon GetCannon(int cannonId)
	{
		return CannonList.Find(cannon => cannon.Id == cannonId);
	}

	public SkillInfo GetSkillInfo(int skillId)
	{
		return skillInfoList.Find(info => info.Id == skillId);
	}

	/// <summary>
	/// Stage ids are unique over the chapters (boss stages, chapter 10000, above 10000).
	/// </summary>
	public Stage GetStage(int chapter, int level)
	{
		// The chapter argument is not consulted; level is matched against each Stage's GetId, so
		// the caller must pass the stage id as level.
		return stageList.Find(stage => stage.GetId() == level);
	}

	public GoldStage GetGoldStage(int stageId)
	{
		return goldStageList.Find(goldStage => goldStage.StageId == stageId);
	}

	public Task GetTask(int taskId)
	{
		return taskList.Find(task => task.Id == taskId);
	}

	public string GetErrorMsg(int code, string defaultMsg)
	{
		Error error = errorList.Find(e => e.Id == code);
		return error == null ? defaultMsg : error.Description;
	}
}
