using UnityEngine;

/// <summary>
/// The prepare panel's help: the name and description of each skill the level offers.
/// </summary>
public class SkillInfoMgr : SingletonDestroyable<SkillInfoMgr>
{
	public UILabel infoLabel;

	public static SkillInfoMgr Instance
	{
		get { return (SkillInfoMgr)mInstance; }
	}

	public void SetUp(int chapter, int level)
	{
		ResourcesMgr res = ResourcesMgr.Instance;
		string text = string.Empty;
		foreach (StageGoods stageGoods in res.GetStage(chapter, level).GetGoodsList())
		{
			SkillInfo info = res.GetSkillInfo(res.GetItem(res.GetGoods(stageGoods.Id).ItemId).SkillId);
			text += info.Name + ": " + info.Description + "\n";
		}
		infoLabel.text = text.TrimEnd('\n');
	}
}
