/*
 * Shows the level stats and action button for the cannon picked in the shop, and handles buying,
 * upgrading, equipping and the paid full-level upgrade. Refresh stores the cannon, takes the
 * player's level for it (1 when not owned) and passes it to ShowBtn and ShowLabel. Buy, FullLevel
 * and Fight change player data, then call the same pair together with ShopRoleManager and
 * ShopRoleInfo refreshes. FullLevel runs on the FullLevel broadcast registered in Start and
 * applies to the equipped cannon. SetRoleManager must be called before any button action, because
 * those actions go through roleManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UserData;
public class ShopRolePowerInfo : MonoBehaviour 
{
	private bool isInited;
	
	private UILabel skillLabel;
	private UILabel scoreLabel;
	
	private UIButton fightBtn;
	private UIButton upgradeBtn;
	private UIButton noSaleBtn ;
	private UILabel priceLabel;
	private GameObject  diamondObj;
	private GameObject goldObj;
	private UILabel activeLabel;
	/// <summary>
	/// The last cannon passed to Refresh; Buy and Fight act on it.
	/// </summary>
	private Cannon cannon;
	private GoldShop goldShop;
	private ParticleSystem levelUpPar;
	private ShopRoleManager roleManager;
	
		
	void Start ()
	{
		if(!isInited)
		{
			goldShop = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop").transform.Find("GoldShop").GetComponent<GoldShop>();
			
			levelUpPar = transform.Find("VFX_shengji").GetComponent<ParticleSystem>();
			skillLabel = transform.Find("SkillLabel").GetComponent<UILabel>();
			scoreLabel = transform.Find("ScoreLabel").GetComponent<UILabel>();
			
			fightBtn = transform.Find("FightButton").GetComponent<UIButton>();
			upgradeBtn = transform.Find("UpgradeButton").GetComponent<UIButton>();
			noSaleBtn = transform.Find("NoSaleButton").GetComponent<UIButton>();
			 
			
			
			priceLabel = transform.Find("UpgradeButton/PriceLabel").GetComponent<UILabel>();
			activeLabel = transform.Find("UpgradeButton/Label").GetComponent<UILabel>();
			goldObj = transform.Find("UpgradeButton/GoldSprite").gameObject;
			
			diamondObj = transform.Find("UpgradeButton/DiamondSprite").gameObject;
			
			
			
			Messenger.AddListener("FullLevel",FullLevel);
			
			
			
			isInited = true;
		}
	}
	
	
	void Update ()
	{
		
	}
	
	public void SetRoleManager(ShopRoleManager roleManager)
	{
		this.roleManager=roleManager;
	}
	
	public void Refresh(Cannon cannon)
	{
		if(!isInited)
		{
			Start();
		}
		
		this.cannon = cannon;
		
		PlayerCannon playerCannon = Player.Instance.GetPlayerCannon(cannon.Id);
		// An unowned cannon is shown with its level 1 stats.
		int level = 1; //默认为1
		if(playerCannon != null)
		{
			level = playerCannon.Level;
		}else{
			activeLabel.text = "购买";
		}
		
		ShowBtn(cannon,level);
		ShowLabel(cannon,level);
	}
	
	
	public void ShowLabel(Cannon cannon,int level)
	{
		// Levels are indexed by level number. The next level's table is read only below MaxLevel,
		// so at max nextCannonLevel stays null.
		CannonLevel curCannonLevel = cannon.GetCannonLevels()[level];
		CannonLevel nextCannonLevel = null ;
		if(level < cannon.MaxLevel)
		{
			nextCannonLevel =  cannon.GetCannonLevels()[level+1];
		}
		
		bool isChoice = false;
		if(cannon.Id == Player.Instance.CurCannonId){
				isChoice = true;
		}
		
		
        // Split on the full-width colon. Element 4 is the prefix for the non-score skill, so
        // Description needs at least five parts.
        string[] skillDescriptionStrings = cannon.Description.Split('：');
                    
        // Every non-score skill writes to the same skillLabel, so when there are several, only the
        // last one's text remains.
        foreach(KeyValuePair<int,float>  pair  in curCannonLevel.GetSkillValueDic())
        {
			UILabel tmpLabel = skillLabel;
			float nextValue = 0f;
			if(level < cannon.MaxLevel)
			{
				nextValue = nextCannonLevel.GetSkillValueDic()[pair.Key];
			}
			
			if(pair.Key == (int)Skill.SCOREPOWER)
			{
			   tmpLabel = scoreLabel;
			   tmpLabel.text="积分增加 ";
			}else{
			   tmpLabel.text=skillDescriptionStrings[4]+" ";
			}
            // Values are scaled per skill: score skills by 100 as a percent (0.25 shows 25%), the
            // rocket count by 2 (3 shows 6), and frozen time and sniper as they are. The arrow
            // with the next value appears only for the equipped cannon below max level. The
            // bracketed codes are NGUI colour tags.
            if(pair.Key == (int)Skill.CRITICAL_SCORE || pair.Key ==  (int)Skill.SCOREPOWER)
            {
                if(isChoice && level < cannon.MaxLevel)
                {
                    tmpLabel.text += "[dffe03]"+(pair.Value*100f)+"%[-] [06fa00]→ "+(nextValue*100f)+"%[-]";
                }else{
                    tmpLabel.text += "[dffe03]"+(pair.Value*100f)+"%[-]";
                }
            }else if(pair.Key == (int)Skill.MAX_ROCKET){
                if(isChoice && level < cannon.MaxLevel)
                {
                    tmpLabel.text += "[dffe03]"+(pair.Value*2f)+"个[-] [06fa00]→ "+(nextValue*2f)+"个[-]";
                }else{
                    tmpLabel.text += "[dffe03]"+(pair.Value*2f)+"个[-]";
                }
            }
            else if(pair.Key == (int)Skill.FROZEN_TIME){
                if(isChoice && level < cannon.MaxLevel)
                {
                    tmpLabel.text += "[dffe03]"+pair.Value+"秒[-] [06fa00]→ "+nextValue+"秒[-]";
                }else{
                    tmpLabel.text += "[dffe03]"+pair.Value+"秒[-]";
                }
            }
            else if(pair.Key == (int)Skill.SNIPER){
                if(isChoice && level < cannon.MaxLevel)
                {
                    tmpLabel.text += "[dffe03]"+pair.Value+"倍[-] [06fa00]→ "+nextValue+"倍[-]";
                }else{
                    tmpLabel.text += "[dffe03]"+pair.Value+"倍[-]";
                }
            }
        }
			
	}
	
	public void ShowBtn(Cannon cannon,int level)
	{
				
		bool isChoice = false;
		if(cannon.Id == Player.Instance.CurCannonId){
				isChoice = true;
		}
		
		// There are three cases. The equipped cannon shows upgrade, an owned but unequipped one
		// shows fight, and an unowned one shows buy, except cannon 1, which gets the no-sale
		// button.
		PlayerCannon playerCannon = Player.Instance.GetPlayerCannon(cannon.Id);
		noSaleBtn.gameObject.SetActive(false);
		if(isChoice)
		{
			//装备中
			fightBtn.gameObject.SetActive(false);
			upgradeBtn.gameObject.SetActive(true);
			
			if(playerCannon != null)
			{
				if(level < cannon.MaxLevel)
				{
					CannonLevel curCannonLevel =  cannon.GetCannonLevels()[level];
					diamondObj.SetActive(false);
					goldObj.SetActive(true);
					
					// The upgrade price is the current level's Gold; when Gold is 0, the label
					// keeps its previous text.
					if(curCannonLevel.Gold > 0)
					{
						priceLabel.text = curCannonLevel.Gold.ToString();
					}   
					
					   activeLabel.text = "升级";
				}else{
					upgradeBtn.gameObject.SetActive(false);
					
				}
				 // Below max, this shows the skill panel's max-level button again, since
				 // ShopRoleSkillInfo.Refresh hides it every time.
				 if(playerCannon.Level < cannon.MaxLevel)
				{
					upgradeBtn.gameObject.SetActive(true);
					this.roleManager.GetShopRoleSkillInfo().ShowBtn();
				}
			}
		}else{
			
			if(playerCannon != null)
			{
				fightBtn.gameObject.SetActive(true);
				upgradeBtn.gameObject.SetActive(false);
			}
			else if(cannon.Id != 1)
			{
				fightBtn.gameObject.SetActive(false);
				upgradeBtn.gameObject.SetActive(true);
				// A cannon with a Diamond price is sold for diamonds; otherwise its Gold price is
				// shown.
				if(cannon.Diamond>0)
				{
					goldObj.SetActive(false);
					diamondObj.SetActive(true);
					priceLabel.text = cannon.Diamond.ToString();
				}
				else
				{
					goldObj.SetActive(true);
					diamondObj.SetActive(false);
					
					priceLabel.text = cannon.Gold.ToString();
				}
									
				activeLabel.text = "购买";
			}else{
				fightBtn.gameObject.SetActive(false);
				upgradeBtn.gameObject.SetActive(false);
				noSaleBtn.gameObject.SetActive(true);
			}
			
		}
		
		
	}
	
	
	public void Buy()
	{
		Player player = Player.Instance;
		PlayerCannon playerCannon = Player.Instance.GetPlayerCannon(cannon.Id);
		if(playerCannon == null)
		{
			//买
			try
			{
				// A ResponseException from the purchase opens the gold shop with Open; the same
				// exception from an upgrade opens it with OpenGold.
				player.GetPlayerDao().BuyCannon(player,cannon);
				roleManager.RefreshRoleCell();
				
				//刷新顶部信息				
				UIManager.Instance.diamondInfosScript.Refresh();
				
				 DataEyeController.Instance.BuyItem(cannon.Name, cannon.Name, 1,cannon.Diamond, DataEyePayType.Diamond, string.Empty);
			}
			catch(ResponseException)
			{
				goldShop.Open();
			}
			 
		}else{
			//升级
			try
			{
				player.GetPlayerDao().UpgradeCannon(player,playerCannon);
				this.levelUpPar.Play();
				roleManager.GetShopRoleInfo().Refresh(cannon);
				Refresh(cannon);
				if(playerCannon.Level >= cannon.MaxLevel)
				{
				   roleManager.GetShopRoleSkillInfo().HideBtn();
				}
				// Reads the level below the one now held to get the logged price: a cannon now at
				// level 3 logs level 2's Gold.
				CannonLevel curCannonLevel = cannon.GetCannonLevels()[playerCannon.Level-1];
				//刷新顶部信息				
				UIManager.Instance.goldInfosScript.Refresh();
								
				 DataEyeController.Instance.BuyItem(cannon.Name+playerCannon.Level.ToString(), cannon.Name+playerCannon.Level.ToString(), 1,curCannonLevel.Gold, DataEyePayType.Gold, string.Empty);
			}
			catch(ResponseException)
			{
				goldShop.OpenGold();
			}
			
		}
		
		// Runs after both branches, including when the purchase or upgrade threw.
		Refresh(cannon);
	}
	
	public void BuyFullLevel()
	{	
		// Goods 78 is the same id that FullLevel logs.
		PlatformPay.INSTANCE.Pay(ResourcesMgr.Instance.GetGoods(78));
	}
	
	public void FullLevel()
	{
		Player player = Player.Instance;
		PlayerCannon playerCannon = player.GetCurPlayerCannon();
		// Acts on the equipped cannon, not this.cannon, and sets its level straight to MaxLevel
		// before saving.
		Cannon cannon=ResourcesMgr.Instance.GetCannon(playerCannon.CannonId);
		
		playerCannon.Level = cannon.MaxLevel;
		
		player.GetPlayerDao().SaveData(player);
		this.levelUpPar.Play();
		//升级界面
		roleManager.GetShopRoleInfo().Refresh(cannon);
		
		Refresh(cannon);
				
		roleManager.GetShopRoleSkillInfo().HideBtn();
		//日志
		LogFactory.LogBuyGoods(78,1);
		LogFactory.LogUpgradeCannon(cannon.Id,cannon.MaxLevel);
	}
	
	public void Fight()
	{
		Player player = Player.Instance;
		PlayerCannon playerCannon = player.GetPlayerCannon(cannon.Id);
		if(playerCannon!=null)
		{
			// Only an owned cannon can be equipped. The head sprite on the level map is then
			// renamed btn_cannon_ plus the new id.
			player.CurCannonId = cannon.Id;
			//按钮状态
			ShowBtn(cannon,playerCannon.Level);
			ShowLabel(cannon,playerCannon.Level);
			roleManager.RefreshRoleCell();
			
			UISprite headSprite=GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite").GetComponent<UISprite>();
			headSprite.spriteName="btn_cannon_"+Player.Instance.CurCannonId;
			
		}
	}
	
	
	
}
