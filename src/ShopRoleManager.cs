/*
 * Drives the cannon shop panel: three head buttons, one per cannon by Order, and three detail
 * panels that refresh together for the chosen cannon. Start wires everything once, and Open calls
 * it first if Unity has not yet done so. Open then borrows the top bar's diamond, lives and gold
 * widgets by reparenting them under this panel. Close hands them back and removes the
 * LevelChooseController entry keyed by this object's ToString.
 */
using UnityEngine;
public class ShopRoleManager : MonoBehaviour 
{
	private ShopRoleSkillInfo skillInfo;
	private ShopRolePowerInfo powerInfo;
	private ShopRoleInfo roleInfo;
	
	private CannonGiftDialog cannonGift;
	
	private bool isInited;
	
	private Transform diamondInfoParent;
	private Transform liveInfosParent;
	private Transform goldInfosParent;
	private GameObject diamondInfoObj;
	private GameObject liveInfosObj;
	private GameObject goldInfosObj;
	
	/// <summary>
	/// Slot i-1 holds Button i, which is refreshed with the cannon whose Order equals i.
	/// </summary>
	private ShopRoleHeadCell[] shopRoleHeadCells = new ShopRoleHeadCell[3];
	
	
	void Start () {
		if(!isInited)
		{
			gameObject.transform.localPosition = Vector3.zero;
			Cannon curCannon = ResourcesMgr.Instance.GetCannon(Player.Instance.CurCannonId);
			ShopRoleHeadCell curShopRoleHeadCell = null;
			for(int i=1;i<=3;i++)
			{
				shopRoleHeadCells[i-1] = transform.Find("HeadButtons/Button"+i).GetComponent<ShopRoleHeadCell>();
				if(shopRoleHeadCells[i-1])
				{
					shopRoleHeadCells[i-1].SetRoleManager(this);
					foreach(Cannon cannon in ResourcesMgr.Instance.CannonList)
					{
						if(cannon.Order == i)
						{
							shopRoleHeadCells[i-1].Refresh(cannon);
							if(curCannon.Id == cannon.Id)
							{
								curShopRoleHeadCell = shopRoleHeadCells[i-1];
							}
							break;
						}
					}
				}
			}
			roleInfo = transform.Find("CannonInfo").GetComponent<ShopRoleInfo>();
		skillInfo = transform.Find("Skill/SkillInfo").GetComponent<ShopRoleSkillInfo>();
		powerInfo = transform.Find("Skill/PowerInfo").GetComponent<ShopRolePowerInfo>();
		powerInfo.SetRoleManager(this);
		RefreshRoleCell(curShopRoleHeadCell);
			diamondInfoObj = GameObject.Find("/UIRoot/Camera/Panel/TopAnchor/DiamondInfo");
			liveInfosObj = GameObject.Find("/UIRoot/Camera/Panel/TLAnchor/LiveInfos");
			goldInfosObj = GameObject.Find("/UIRoot/Camera/Panel/TRAnchor/GoldInfos");
			
			
			// Registers the parameterless overload, which only redraws the cells and closes an
			// open cannon gift dialog.
			Messenger.AddListener("RefreshRoleCell",RefreshRoleCell);
			
			isInited = true; 
		}
		
	}
	
	
	void Update () {
	}
	
	public void Open()
	{
		if(!isInited)
		{
			Start();
		}
		
		//设置标题栏
		SetTopTitle();
		
		gameObject.SetActive(true);	
		
		LevelChooseController.PutForbitDic( this.ToString(),1);
		
		
		//是否解锁炮塔礼包
		int i;
		for(i=0;i<shopRoleHeadCells.Length;i++)
		{
			// Selects the equipped cannon's cell again each time the panel opens, since Fight may
			// have changed the equipped cannon.
			if(shopRoleHeadCells[i].GetCannon().Id == Player.Instance.CurCannonId)
			{
				this.RefreshRoleCell(shopRoleHeadCells[i]);
				break;
			}
		}
		Player player=Player.Instance;
		// Checks the cannons with ids 3 and 5. OpenCannonGift is invoked by name, so renaming it
		// breaks this call.
		if(player.GetPlayerCannon(3)==null
			|| player.GetPlayerCannon(5)==null)
		{
			Invoke("OpenCannonGift",0.6f);
		}
		
		//刷新主界面工具栏状态
		UIManager.Instance.liveInfosScript.StartCountdown();
	}
	
	public void OpenCannonGift()
	{
	}
	
	public void Close()
	{           
		Messenger.Broadcast("RefreshHeadSprite");
		gameObject.SetActive(false);
		LevelChooseController.RemoveForbitDic( this.ToString());
		//重置标题栏
		ResetTopTitle();
		UIManager.Instance.liveInfosScript.StartCountdown();
	}
	
	public ShopRoleInfo GetShopRoleInfo()
	{
		return roleInfo;
	}
	
	public ShopRoleSkillInfo GetShopRoleSkillInfo()
	{
		return skillInfo;
	}
	
	public void RefreshRoleCell(ShopRoleHeadCell roleHeadCell)
	{
		Cannon cannon = roleHeadCell.GetCannon();
		
		foreach(ShopRoleHeadCell _shopRoleHeadCell in shopRoleHeadCells)
		{
			// Keeps each cell's x and moves only y: 40 for the chosen cell, 0 for the rest.
			float value = _shopRoleHeadCell.transform.localPosition.x;
			_shopRoleHeadCell.Refresh();
			
			if(_shopRoleHeadCell == roleHeadCell)
			{
				//选中状态
				_shopRoleHeadCell.transform.localPosition = new Vector3(value,40,0f);
				_shopRoleHeadCell.Choice();
				
			}else{
				//非选中状态
				_shopRoleHeadCell.transform.localPosition = new Vector3(value,0,0f);
				_shopRoleHeadCell.Reset();
			}
		}
			
		// The skill panel must refresh before the power panel. ShopRoleSkillInfo.Refresh hides its
		// max-level button, and ShopRolePowerInfo.ShowBtn may show it again.
		roleInfo.Refresh(cannon);
		skillInfo.Refresh(cannon);
		powerInfo.Refresh(cannon);
		
		
		
	}
	
	public void RefreshRoleCell()
	{
		foreach(ShopRoleHeadCell _shopRoleHeadCell in shopRoleHeadCells)
		{
			
				_shopRoleHeadCell.Refresh();
			
			
		}
		
		if(cannonGift != null && cannonGift.gameObject.activeSelf)
		{
			cannonGift.Close();
		}
		
		
	}
	
	
	private void SetTopTitle()
	{
		// Open and Close must alternate. A second SetTopTitle without ResetTopTitle in between
		// would store this panel as the original parents.
		this.diamondInfoParent=diamondInfoObj.transform.parent;
		this.liveInfosParent=liveInfosObj.transform.parent;
		this.goldInfosParent=goldInfosObj.transform.parent;
		diamondInfoObj.transform.parent=this.transform;
		liveInfosObj.transform.parent=this.transform;
		goldInfosObj.transform.parent=this.transform;
	}
	
	private void ResetTopTitle()
	{
		diamondInfoObj.transform.parent=this.diamondInfoParent;
		liveInfosObj.transform.parent=this.liveInfosParent;
		goldInfosObj.transform.parent=this.goldInfosParent;
	}
}
