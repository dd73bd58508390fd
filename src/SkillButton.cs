/*
 * One selectable skill-goods button on the pre-level panel. Selecting it reserves the price from a
 * preview balance and adds the goods to the list that PreparePanel buys on start. SetUp resets the
 * shared preview money and goods list on every call, so configuring the buttons clears earlier
 * selections. OnDisable restores the gold display to the real balance.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {
	public GameObject buttonObj;
	
	public Dialog dialog;
	public Load load;

	public GoldInfosScript goldInfos;
	public UISprite bgSprite;
	
	public UILabel moneyLabel;
	private GoldShop goldShop;
	
	public UISprite plusSprite;
	public GameObject unlockObj;
	public UILabel unlockLabel;
	public GameObject unLockedSprite;
	public GameObject lockedSprite;
	public TweenScale tweenScale1;
	public TweenScale tweenScale2;
	public UISprite checkMarkSprite;
	
	private Goods _goods;
	private PlayerItem _playerItem;
	
	public GameObject bgObj;
	
	public UILabel skillNameLabel;

	private bool isChosen = false;

	public UILabel lockLabel;
	
	/// <summary>
	/// A null lockLabelTxt means unlocked. Any other text shows the locked state with that text.
	/// The check mark reflects only whether the player already owns the item, and isChosen is
	/// reset.
	/// </summary>
	public void SetUp(Goods goods, PlayerItem playerItem, string ImgStr, string lockLabelTxt) {
		this._goods = goods;
		this._playerItem = playerItem;
		bgSprite.spriteName = ImgStr;
		if (goods != null) {
			moneyLabel.text = goods.Price.ToString();
			skillNameLabel.text = goods.Name;
		}
		
		if (playerItem != null) {
			checkMarkSprite.gameObject.SetActive(true);
		}else {
			checkMarkSprite.gameObject.SetActive(false);
		}
		
		bool isUnLock = false;
		if(lockLabelTxt == null)
		{
			isUnLock = true;
		}
		else
		{
			lockLabel.text = lockLabelTxt;
		}
		buttonObj.gameObject.SetActive(isUnLock);
		unlockObj.SetActive(!isUnLock);
		lockedSprite.SetActive(!isUnLock);

		isChosen = false;
		Player.Instance.PrepareMoney = Player.Instance.GetGold();
		Player.Instance.PrepareGoodsList.Clear();
	}
	
	// Use this for initialization
	void Start () {
		SoundMgr.Instance.LoadSound("购买按钮");
		// Start replaces the inspector's lockLabel with the child at lockSprite/Label.
		this.goldShop = GameObject.Find("/UIRoot/Camera").transform.Find ("Panel/CenterAnchor/Shop/GoldShop").GetComponent<GoldShop> ();
		
		this.lockLabel = transform.Find ("lockSprite/Label").GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void Refresh() {
		this._playerItem = Player.Instance.GetPlayerItem(_goods.ItemId);
	}
	
	/// <summary>
	/// Toggles selection. For example, with 300 preview gold, choosing a 120 item leaves 180 and a
	/// 200 item then only flashes the price. Unchoosing the first restores 300. Each change
	/// broadcasts the new preview amount.
	/// </summary>
	public void buyButton()
	{
		ButtonAnim ();
		if(!isChosen)
		{
			if(Player.Instance.PrepareMoney >= (int)_goods.Price)
			{
				Player.Instance.PrepareMoney -= (int)_goods.Price;
				// isChosen is still false here, so the mark turns on. In the other branch it turns
				// off before the flag flips.
				this.checkMarkSprite.gameObject.SetActive(!isChosen);
				Player.Instance.PrepareGoodsList.Add(_goods);
				this.isChosen = !isChosen;
				
				Messenger<int>.Broadcast("GoldLabelRefresh",Player.Instance.PrepareMoney);
			}
			else {
				//游戏开始界面金币按钮呼吸特效
				MoneyLabelAnimation1 ();
			}
		}
		else {
			Player.Instance.PrepareMoney += (int)_goods.Price;
			this.checkMarkSprite.gameObject.SetActive(!isChosen);
			Player.Instance.PrepareGoodsList.Remove(_goods);
			this.isChosen = !isChosen;
			
			Messenger<int>.Broadcast("GoldLabelRefresh",Player.Instance.PrepareMoney);
		}
		
	}

	/// <summary>
	/// Flashes the price red, white, red, white at 0.2-second steps, about 0.6 seconds in all.
	/// </summary>
	private void MoneyLabelAnimation1()
	{
		this.moneyLabel.color = Color.red;
		this.Invoke("MoneyLabelAnimation2", 0.2f);
	}
	
	private void MoneyLabelAnimation2()
	{
		this.moneyLabel.color = Color.white;
		this.Invoke("MoneyLabelAnimation3", 0.2f);
	}
	
	private void MoneyLabelAnimation3()
	{
		this.moneyLabel.color = Color.red;
		this.Invoke("MoneyLabelAnimation4", 0.2f);
	}
	
	private void MoneyLabelAnimation4()
	{
		this.moneyLabel.color = Color.white;
	}
	
	/// <summary>
	/// Restarts the punch-scale tween from scale one, as in Prop.
	/// </summary>
	private void ButtonAnim()
	{
		iTween.StopByName (bgObj, bgObj.name);
		bgObj.transform.localScale = Vector3.one;
		this.Invoke("ButtonAnim1", 0.01f);
	}
	
	private void ButtonAnim1()
	{
		iTween.PunchScale (bgObj, iTween.Hash ("amount", new Vector3 (0.5f, 0.5f, 0.1f), "time", 1.5f, "name", bgObj.name));
	}
	
	/// <summary>
	/// Sends the real gold amount so labels stop showing the preview balance.
	/// </summary>
	void OnDisable ()
	{
		Messenger<int>.Broadcast("GoldLabelRefresh",Player.Instance.Gold);
	}
	
}
