/*
 * Lets the player buy lives. Open finds the child objects once, registers the dialog and calls
 * Refresh. Refresh fills three shop items from goods 69 to 71 and switches the top area by the
 * current live count. BuyLive purchases goods 43 through PlayerDAO and refreshes, falling back to
 * the gold shop on any exception. A "BuyLiveDialogRefresh" message also triggers Refresh.
 */
using UnityEngine;

public class BuyLiveDialog : BaseDialog
{

	public UISprite closeBtnSprite;
	private int price;
	private UILabel priceLabel;

	private GameObject bodyObj;

	private GameObject closeObj;
	private GameObject closeBtnObj;
	private GameObject buyBtnObj;
	private BuyLiveItem buyLiveItem1;
	private BuyLiveItem buyLiveItem2;
	private BuyLiveItem buyLiveItem3;
	private GameObject timeLabelsObj;
	private GameObject enoughtLabelObj;
	private BuyLiveTimeLabel buyLiveTimeLabel;
	private UILabel liveLabel;

	private bool isInit = false;

	void Awake()
	{
		if(!isInit)
		{
			Goods goods = ResourcesMgr.Instance.GetGoods(43);
			
				Body = transform.Find("Body").gameObject;
				CloseButton = transform.Find("CloseButton").gameObject;
				
				closeBtnObj = transform.Find("Body/Top/CloseButton").gameObject;
				buyBtnObj = transform.Find("Body/Top/BuyButton").gameObject;
				timeLabelsObj = transform.Find("Body/Top/Lives/Labels").gameObject;
				priceLabel = transform.Find("Body/Top/BuyButton/PriceLabel").GetComponent<UILabel>();
				enoughtLabelObj = transform.Find("Body/Top/Lives/Label").gameObject;
				buyLiveTimeLabel = transform.Find("Body/Top/Lives/Labels/TimeLabel").GetComponent<BuyLiveTimeLabel>();
				liveLabel = transform.Find("Body/Top/Lives/Live/LiveLabel").GetComponent<UILabel>();
				buyLiveItem1 = transform.Find("Body/Bottom/Item1").GetComponent<BuyLiveItem>();
				buyLiveItem2 = transform.Find("Body/Bottom/Item2").GetComponent<BuyLiveItem>();
				buyLiveItem3 = transform.Find("Body/Bottom/Item3").GetComponent<BuyLiveItem>();

				
				Messenger.AddListener("BuyLiveDialogRefresh", Refresh);
			
			isInit = true;
		}
		
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
		// The listener is added only inside the isInit block of Awake, so it is removed only when
		// that block ran.
		if(isInit){
			Messenger.RemoveListener("BuyLiveDialogRefresh", Refresh);
		}
	}

	public void Open()
	{
		if(!isInit){
			Awake();
		}

		base.Open();

		LevelChooseController.PutForbitDic(this.ToString(), 1);

		Refresh();

		PutToBaseDialogMgr();
	}

	public void Refresh()
	{
		buyLiveItem1.Refresh(ResourcesMgr.Instance.GetGoods(69));
		buyLiveItem2.Refresh(ResourcesMgr.Instance.GetGoods(70));
		buyLiveItem3.Refresh(ResourcesMgr.Instance.GetGoods(71));
         
		// At or above the maximum, the refill timer is hidden and the full-lives label is shown.
		if(Player.Instance.Live>=Constants.maxLiveAmount)
		{
			timeLabelsObj.SetActive(false);
			enoughtLabelObj.SetActive(true);
		}
		else
		{
			timeLabelsObj.SetActive(true);
			enoughtLabelObj.SetActive(false);
		}

		// With five or more lives the dialog offers only the close button. Below five it shows the
		// buy button, priced by the number of missing lives.
		if(Player.Instance.Live>=5)
		{
			closeBtnObj.SetActive(true);
			buyBtnObj.SetActive(false);
		}else
		{
			closeBtnObj.SetActive(false);
			buyBtnObj.SetActive(true);
			// The price is 1.8 per missing life, truncated by the cast: 27 missing lives give
			// 48.6, shown as 48.
			priceLabel.text = (int)((Constants.maxLiveAmount-Player.Instance.Live)*1.8)+"";
		}
		
		
		

		buyLiveTimeLabel.Refresh();
		liveLabel.text = Player.Instance.Live+"/30";

	}

	public void Close()
	{
		LevelChooseController.RemoveForbitDic(this.ToString());

		RemoveFromBaseDialogMgr();
		base.Close();
	}
	
	public void BuyLive()
	{
		Player player = Player.Instance;

		Goods goods = ResourcesMgr.Instance.GetGoods(43);
		try
		{
			// On success the counts are redrawn. On failure the dialog stays as it was and the
			// gold shop opens.
			player.GetPlayerDao().BuyGoods(player, goods);
			Refresh();
		}
		catch(System.Exception e)
		{
			Debugger.Log(e.Message);
			UIManager.Instance.goldShop.Open();
		}
	}
	

}
