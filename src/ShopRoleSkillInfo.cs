/*
 * Shows a shop cannon's skill icon, name and description, plus the max-level purchase button that
 * ShopRolePowerInfo toggles through ShowBtn and HideBtn.
 */
using UnityEngine;
using System.Collections.Generic;
using UserData;

public class ShopRoleSkillInfo : MonoBehaviour 
{
	
	private UISprite skillSprite;
	private UILabel nameLabel;
	private UILabel descriptionLabel;
	private UIButton maxLevelBtn;
	
	private bool isInited;
	
	// Use this for initialization
	void Start () {
		
		if(!isInited)
		{
			skillSprite = transform.Find("SkillSprite").GetComponent<UISprite>();
			nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
			descriptionLabel = transform.Find("DescriptionLabel").GetComponent<UILabel>();
			maxLevelBtn = transform.Find("Button").GetComponent<UIButton>();
			
			isInited = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Refresh(Cannon cannon)
	{
		if(!isInited)
		{
			Start();
		}
		
		Skill skill = Skill.SCOREPOWER;
		
		// Picks the first skill at level 1 that is not SCOREPOWER, and keeps SCOREPOWER when it is
		// the only skill. The icon name is skill followed by that skill's number.
		foreach(KeyValuePair<int,float>  pair  in cannon.GetCannonLevels()[1].GetSkillValueDic())
		{
			if(pair.Key != (int)Skill.SCOREPOWER)
			{
			 skill = (Skill)pair.Key;
			  break;
			}
		}
		skillSprite.spriteName = "skill"+(int)skill;
		
		 //skill 信息
      SkillInfo skillInfo=ResourcesMgr.Instance.GetSkillInfo(((int)skill));
		
		
		// Elements 0 and 1 of the colon-split Description give the skill's name and text.
		string[] skillDescriptionStrings = cannon.Description.Split('：');
		nameLabel.text = skillDescriptionStrings[0];
		descriptionLabel.text = skillDescriptionStrings[1]; 
		
		// Hidden on every refresh; ShopRolePowerInfo.ShowBtn shows it again below max level.
		maxLevelBtn.gameObject.SetActive(false);
	}
	
	public void ShowBtn( ){
		maxLevelBtn.gameObject.SetActive(true);
	}
	
	public void HideBtn()
	{
		maxLevelBtn.gameObject.SetActive(false);
	}
	
	public void Buy()
	{
	    PlatformPay.INSTANCE.Pay(ResourcesMgr.Instance.GetGoods(78));
	}
}
