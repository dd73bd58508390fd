/*
 * Models one stage and its sub-records as mutable objects that are filled one setter at a time.
 * Stage keeps its id, skill lists, goods, rewards and three star thresholds, the thresholds as raw
 * strings. Wave accumulates probability and timing rows through its Add methods. The list getters
 * return the internal lists themselves, so callers fill a stage by adding to them directly; the
 * element, wave and victory-condition setters store the caller's list by reference.
 */
using System.Collections.Generic;

// A stage as stages.xml describes it, and its parts.
public class Stage
{
	private int id;
	// 过关目标, 用'|'分隔
	public string Description;
	private List<int> freeSkillList = new List<int>();
	private List<int> consumeSkillList = new List<int>();
	private List<StageGoods> goodsList = new List<StageGoods>();
	private List<StageItem> rewardList = new List<StageItem>();
	/// <summary>
	/// Three slots, indexes 0 to 2, filled by SetStar1Value through SetStar3Value. A slot that is
	/// never set stays null.
	/// </summary>
	private string[] starValues = new string[3];
	/// <summary>
	/// These three lists stay null until their setters run, unlike the lists above, which start
	/// empty.
	/// </summary>
	private List<string> elementList;
	private List<Wave> waveList;
	private List<VictoryCondition> victoryConditionList;

	public void SetId(string id)
	{
		// int.Parse throws on non-numeric text or values outside the int range. It accepts
		// surrounding whitespace and a sign, so " -5 " becomes -5.
		this.id = int.Parse(id);
	}

	public int GetId()
	{
		return id;
	}

	public List<int> GetFreeSkillList()
	{
		return freeSkillList;
	}

	public List<int> GetConsumeSkillList()
	{
		return consumeSkillList;
	}

	public List<StageGoods> GetGoodsList()
	{
		return goodsList;
	}

	public List<StageItem> GetRewardList()
	{
		return rewardList;
	}

	public void SetStar1Value(string value)
	{
		starValues[0] = value;
	}

	public void SetStar2Value(string value)
	{
		starValues[1] = value;
	}

	public void SetStar3Value(string value)
	{
		starValues[2] = value;
	}

	public void SetElementList(List<string> elementList)
	{
		this.elementList = elementList;
	}

	public void SetWaveList(List<Wave> waveList)
	{
		this.waveList = waveList;
	}

	public void SetVictoryConditionList(List<VictoryCondition> victoryConditionList)
	{
		this.victoryConditionList = victoryConditionList;
	}
}

public class StageGoods
{
	public int Id;
	public int Amount;
}

public class StageItem
{
	public int Id;
	public int Amount;
}

public class Wave
{
	public int Id;
	public float Speed;
	public int ElementNum;
	public float AddTime;
	public List<string> ElementList = new List<string>();
	public List<AppearTime> AppearTimes = new List<AppearTime>();
	public List<SameProb> SameProbs = new List<SameProb>();
	public List<BuffAppearProb> BuffAppearProbs = new List<BuffAppearProb>();
	public List<BuffAppearRule> BuffAppearRules = new List<BuffAppearRule>();
	public List<BuffProb> BuffProbs = new List<BuffProb>();
	public List<SkillProb> SkillProbs = new List<SkillProb>();

	/// <summary>
	/// Each Add method appends in call order and keeps duplicates. The lists are also public, so
	/// rows can be added to them directly.
	/// </summary>
	public void AddAppearTime(AppearTime appearTime)
	{
		AppearTimes.Add(appearTime);
	}

	public void AddSameProb(SameProb sameProb)
	{
		SameProbs.Add(sameProb);
	}

	public void AddBuffAppearProb(BuffAppearProb buffAppearProb)
	{
		BuffAppearProbs.Add(buffAppearProb);
	}

	public void AddBuffAppearRule(BuffAppearRule buffAppearRule)
	{
		BuffAppearRules.Add(buffAppearRule);
	}

	public void AddBuffProb(BuffProb buffProb)
	{
		BuffProbs.Add(buffProb);
	}

	public void AddSkillProb(SkillProb skillProb)
	{
		SkillProbs.Add(skillProb);
	}
}

public class AppearTime
{
	public int AppearProb;
	public int Time;
}

public class SameProb
{
	public int AppearProb;
	public int Prob;
	public int ProbReduce;
	public int OutSameProb;
}

public class BuffAppearProb
{
	public int AppearProb;
	public int StartScope;
	public int EndScope;
}

public class BuffAppearRule
{
	public int BuffId;
	public int Scope;
	public int Count;
}

public class BuffProb
{
	public int BuffId;
	public int Prob;
}

public class SkillProb
{
	public int AppearProb;
	public int StartScope;
	public int EndScope;
}

public class VictoryCondition
{
	public int Id;
	public int VictoryConditionId;
	public int Value1;
	public int Value2;
	public string Description;
}

public class StageConfig
{
	/// <summary>
	/// Three star score thresholds at indexes 0 to 2; the length is fixed at 3 and every entry
	/// starts at 0.
	/// </summary>
	public int[] StarConditionScores = new int[3];
	public int TimeLimit;
	public int ScoreDist;
}
