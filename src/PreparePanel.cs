/*
 * Drives the pre-level panel. SetUp fills stars, level title, best score, task text with matching
 * icons, and the skill-goods buttons for one stage. OnStart buys the goods the player ticked on
 * those buttons and asks the DAO to start the game. It then flies a life icon to the play button,
 * and its completion chain ends in Play, which loads the level and records last-level info on
 * Player. Start caches child objects once, and SetUp and OnStart call it themselves in case Unity
 * has not yet done so. Stage ids above 10000 are treated as boss stages throughout.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreparePanel : BaseDialog {
	
	
	public UISprite[] stars;
	
	public UILabel LevelText;
	public UILabel descriptionText1;
	public UILabel descriptionText2;

	public SkillButton[] skillButton;
	
	public Dialog dialog;
	public Load load;
	public GameObject live;
	public Transform playButtonTransform;
	public ParticleSystem playParticle;
	public ShieldPlayButton shieldPlayButton;
	
	private LiveInfosScript liveInfos;
	/// <summary>
	/// Static, so other code can read the stage most recently shown in this panel.
	/// </summary>
	public static int CurOpenLevel = 1;
	
	public GameObject LBAnchor;
	public GameObject RDAnchor;
	public BuyLiveDialog buyLiveDialog;
	
	public UISprite taskSprite1;
	public UISprite taskSprite2;
	
	public GameObject helpObj;
	
	public UILabel bestScoreLabel; 
	
	private GameObject bottomLineObj;
	
	private bool isInit = false;

	private int level = 1;
	private int chapter = 1;

	private GameObject goldTaskObj;
	private UILabel goldLabel;
	
	/// <summary>
	/// An id of 0 does nothing. Boss ids read stars from the boss record. Other ids map to their
	/// chapter by rounding up stageId / chapterStageNum: with a chapter size of N, stage N falls in
	/// chapter 1 and stage N+1 in chapter 2. A missing record leaves the star count at 0.
	/// </summary>
	public void SetUp(int stageId) {
		Player player = Player.Instance;
		if (stageId != 0) {
			int starCount = 0;
			if (stageId > 10000) {
				PlayerBossStage playerBossStage = player.GetPlayerBossStage(stageId);
				if (playerBossStage != null) {
					starCount = playerBossStage.Star;
				}
			} else {
				int chapter = 0;
				if (stageId % Constants.chapterStageNum == 0) {
					chapter = stageId / Constants.chapterStageNum;
				}
				else {
					chapter = stageId / Constants.chapterStageNum + 1;
				}
				PlayerStage playerStage = player.GetPlayerStage(chapter,stageId);
				if (playerStage != null) {
					starCount = playerStage.Star;
				}
			}
			this.SetUp(stageId, starCount);
		}
	}
	
	/// <summary>
	/// Runs Start first if needed because the cached task objects used below are only found there.
	/// </summary>
	public void SetUp(int numLevel, int numStars)
	{
		if(!isInit)
			Start();
		this.Open();
		this.PutToBaseDialogMgr();
		//设置星星的显示

		for (int i = 0; i < 3; ++i) {
			// Shows the first numStars of the three star sprites, so 2 stars shows slots 0 and 1
			// and hides slot 2.
			if(i < numStars)
			{
				stars[i].gameObject.SetActive(true);
			}
			else
			{
				stars[i].gameObject.SetActive(false);
			}
		}
		//设置文字的显示
		level = numLevel;
		PreparePanel.CurOpenLevel = this.level;

		Body.transform.Find("LevelFriendPanel").gameObject.GetComponent<LevelFriendPanel>().RequestFriends();
		// Boss stages use the fixed chapter 10000. Normal stages use (level - 1) / chapterStageNum
		// + 1, which gives the same chapter as the rounding in SetUp(int).
		if (numLevel > 10000) {
			LevelText.text = "BOSS 关";
			this.chapter = 10000;
		}else {
			LevelText.text = "第 " + this.level + " 关";
			this.chapter = (level - 1) / Constants.chapterStageNum + 1;
		}
		LevelMgr.Instance.CurChapter = this.chapter;
		Stage curStage = ResourcesMgr.Instance.GetStage (this.chapter, this.level);
		// The best score is shown only when the stage already has stars. It is read from the boss
		// record or from the single-argument stage lookup.
		if(numStars>0)
		{
			bestScoreLabel.gameObject.SetActive(true);

			int playerScore = 0;
			if(numLevel > 10000)
			{
				playerScore = Player.Instance.GetPlayerBossStage(numLevel).Score;
			}
			else
			{
				playerScore = Player.Instance.GetPlayerStage(numLevel).Score;
			}
			bestScoreLabel.text = playerScore + string.Empty;
		}
		else
		{
			bestScoreLabel.gameObject.SetActive(false);
		}

		//提示词
		GoldStage goldStage = ResourcesMgr.Instance.GetGoldStage(numLevel);
		// Gold stages replace the task text with the gold still to collect. That is the goal minus
		// gold already earned, floored at 0: goal 500 with 320 earned shows 180, and 600 earned
		// shows 0.
		if(goldStage != null)
		{
			descriptionText1.gameObject.SetActive(false);
			descriptionText2.gameObject.SetActive (false);
			taskSprite1.gameObject.SetActive (false);
			taskSprite2.gameObject.SetActive (false);

			bottomLineObj.gameObject.SetActive(false);

			goldTaskObj.SetActive(true);

			PlayerStage playerStage = Player.Instance.GetPlayerStage(numLevel);

			int currentGold = goldStage.Gold;
			if(playerStage != null)
			{
				currentGold = Mathf.Max(0, goldStage.Gold - playerStage.Gold);
			}

			goldLabel.text = currentGold.ToString();
		}
		else {
			// Descriptions are '|'-separated tasks shown two at a time on the same two labels, so
			// each pair overwrites the previous one. "A|B|C|D" ends showing C and D, and in
			// "A|B|C" the unpaired C is never shown.
			string[] description = curStage.Description.Split('|');

			bottomLineObj.gameObject.SetActive(true);
			goldTaskObj.SetActive(false);

			if(description.Length > 1)
			{
				for(int i=0;i<description.Length-1;i+=2)
				{
					descriptionText1.gameObject.SetActive(true);
					descriptionText2.gameObject.SetActive (true);
					descriptionText1.text = description[i];
					descriptionText2.text = description[i+1];
					taskSprite1.gameObject.SetActive (true);
					taskSprite2.gameObject.SetActive (true);
					ChooseSprite(taskSprite1,description[i]);
					ChooseSprite(taskSprite2,description[i+1]);
				}
			}
			else
			{
				descriptionText1.gameObject.SetActive(true);
				descriptionText2.gameObject.SetActive (false);
				descriptionText1.text = curStage.Description;
				taskSprite1.gameObject.SetActive (true);
				taskSprite2.gameObject.SetActive (false);

				ChooseSprite(taskSprite1, curStage.Description);
			}
		}

		//第一步，轮询出所有含有技能的道具，如果含有技能，保存基础信息
		List<StageGoods> stageGoodsList = curStage.GetGoodsList ();
		List<StageGoods> skillGoodsList = new List<StageGoods> ();
		
		foreach (var sg in stageGoodsList) {
			Goods goods = ResourcesMgr.Instance.GetGoods(sg.Id);
			Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
			SkillInfo skillInfo = ResourcesMgr.Instance.GetSkillInfo(item.SkillId);
			if (skillInfo.SkillType == 2) {
				skillGoodsList.Add(sg);
			}
		}
		
		// Each guide override only applies when the player is exactly one stage past the previous
		// maximum and before a given guide step. The first replaces the list outright. The others
		// remove the entry at index 1, 2 or 3 and append a fixed goods id, so the filtered list
		// must already hold more entries than that index.
		if(curStage.GetId() == 5 && Player.Instance.GuideStep<11 &&Player.Instance.MaxStageId== 4)
		{
			Debugger.Log ("DDDDDDDD");
			skillGoodsList.Clear();
			StageGoods newbielight = new StageGoods();
			newbielight.Id = 72;
			newbielight.Amount = 1;
			skillGoodsList.Add(newbielight);
		}
		if(curStage.GetId() == 11 && Player.Instance.GuideStep<15 && Player.Instance.MaxStageId == 10 )
		{
			skillGoodsList.RemoveAt(1);
			StageGoods newbielight = new StageGoods();
			newbielight.Id = 73;
			newbielight.Amount = 1;
			skillGoodsList.Add(newbielight);
		}
		if(curStage.GetId() == 13 && Player.Instance.GuideStep<19 && Player.Instance.MaxStageId == 12 )
		{
			skillGoodsList.RemoveAt(2);
			StageGoods newbielight = new StageGoods();
			newbielight.Id = 77;
			newbielight.Amount = 1;
			skillGoodsList.Add(newbielight);
		}
		if(curStage.GetId() == 27 && Player.Instance.GuideStep<23 && Player.Instance.MaxStageId == 26 )
		{
			skillGoodsList.RemoveAt(3);
			StageGoods newbielight = new StageGoods();
			newbielight.Id = 75;
			newbielight.Amount = 1;
			skillGoodsList.Add(newbielight);
		}
		
		// Buttons beyond the available goods are locked. Their label shows an unlock hint for
		// slots 0, 2 and 3 while the current stage is below 5, 13 and 27 respectively, and
		// otherwise the default text. Slot 1 never gets a hint.
		for (int i = 0; i < skillButton.GetLength(0); ++i) {
			if(i < skillGoodsList.Count)
			{
				Goods goods = ResourcesMgr.Instance.GetGoods(skillGoodsList[i].Id);
				Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
				SkillInfo skillInfo = ResourcesMgr.Instance.GetSkillInfo(item.SkillId);
				PlayerItem playerItem = Player.Instance.GetPlayerItem(goods.ItemId);
				skillButton[i].SetUp(goods, playerItem, goods.Img, null);
			}
			else {
				int maxStageId = Player.Instance.MaxStageId;
				string lockLabelTxt = "暂停使用";
				int tmpStageId = curStage.GetId();
				if(i == 0 && tmpStageId< 5)
				{
					lockLabelTxt = "5关开启";
				}
				else if(i == 2 && tmpStageId < 13)
				{
					lockLabelTxt = "13关开启";
				}
				else if(i == 3 && tmpStageId<27)
				{
					lockLabelTxt = "27关开启";
				}

				skillButton[i].SetUp (null, null, "UnLock",lockLabelTxt);
			}
		}
	}

	/// <summary>
	/// The first keyword that matches in this chain picks the icon, so a text containing several
	/// keywords gets the earliest one. Unmatched text and combo counts outside 2–5 hide the sprite.
	/// Callers re-enable it before each call.
	/// </summary>
	private void ChooseSprite(UISprite sprite,string str)
	{
		if(str.Contains ("击败"))
		{
			sprite.spriteName = "Boss";
		}
		else if(str.Contains ("飞碟"))
		{
			sprite.spriteName = "FeiDie";
		}
		else if(str.Contains ("积分"))
		{
			sprite.spriteName ="战斗界面UI_技能条滑块";
		}
		else if(str.Contains ("连消")) {
			if(str.Contains ("2连消"))
			{
				sprite.spriteName = "1";
			}
			else if(str.Contains("3连消"))
			{
				sprite.spriteName  = "2";
			}
			else if(str.Contains("4连消"))
			{
				sprite.spriteName = "3";
			}
			else if(str.Contains("5连消"))
			{
				sprite.spriteName = "4";
			}
			else {
				sprite.gameObject.SetActive (false);
			}

		}
		else if(str.Contains ("绿色"))
		{
			sprite.spriteName = "GREEN";
		}
		else if(str.Contains ("红色"))
		{
			sprite.spriteName = "RED";
		}
		else if(str.Contains ("黄色"))
		{
			sprite.spriteName = "YELLOW";
		}
		else if(str.Contains ("蓝色"))
		{
			sprite.spriteName = "BLUE";
		}
		else if(str.Contains ("紫色"))
		{
			sprite.spriteName = "PURPLE";
		}
		else if(str.Contains ("橙色"))
		{
			sprite.spriteName = "ORANGE";
		}
		else if(str.Contains ("冰块"))
		{
			sprite.spriteName = "SHEILD";
		}
		else if(str.Contains ("泡泡"))
		{
			sprite.spriteName = "EAT";
		}
		else if(str.Contains ("眩晕"))
		{
			sprite.spriteName = "ROLL";
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}
	}
	
	public void OnStart()
	{
		if(!isInit)
			Start();
		// Snaps a guide step inside a band up to the band's end: 8–11 becomes 11, 12–15 becomes
		// 15, 16–19 becomes 19, 20–23 becomes 23. For example, 9 becomes 11. Each check runs after
		// the previous one, and a snapped value falls outside the next band.
		if(Player.Instance.GuideStep >7 && Player.Instance.GuideStep <= 11)
		  Player.Instance.GuideStep =11;
		if(Player.Instance.GuideStep >11 && Player.Instance.GuideStep <= 15)
		  Player.Instance.GuideStep = 15;
		if(Player.Instance.GuideStep >15 && Player.Instance.GuideStep <= 19)
			Player.Instance.GuideStep = 19;
		if(Player.Instance.GuideStep >19 && Player.Instance.GuideStep <= 23)
			Player.Instance.GuideStep = 23;
		
		Player player = Player.Instance;
		LevelMgr.Instance.CurChapter = chapter;


		// A failed purchase of the ticked goods is swallowed, and the game still starts.
		try{
			if(player.PrepareGoodsList.Count > 0)
			{
				player.GetPlayerDao().BuyGoods(player, player.PrepareGoodsList);
			}
		}catch(ResponseException) {}


		// If starting the game fails, the buy-lives dialog opens and the life animation and level
		// load are skipped.
		try {
			player.GetPlayerDao().StartGame(player, chapter, level);
		} catch(ResponseException) {
			buyLiveDialog.Open();
			return;
		}
		liveInfos.Refresh();
		live.SetActive(true);
		shieldPlayButton.OpenButton();
		UISprite liveSprite = liveInfos.GetLiveSprite();
		// The level is loaded only through this tween's completion callback. When no life sprite
		// is returned, Play is not reached from here.
		if(liveSprite != null) {
			live.SetActive(true);
			Vector3 startPos = liveSprite.transform.position;
			live.transform.position = startPos;
			iTween.MoveTo(live, iTween.Hash("position", playButtonTransform.position, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "LiveMoveOnComplete", "oncompletetarget", this.gameObject));
		}
	}
	
	/// <summary>
	/// Called by iTween on this object's GameObject, by name, when the life icon arrives. After the
	/// effect and sound it schedules Play half a second later.
	/// </summary>
	private void LiveMoveOnComplete()
	{
		live.SetActive(false);
		playParticle.Play();
		SoundMgr.Instance.PlaySound("体力", false);
		this.Invoke("Play", 0.5f);
	}

	/// <summary>
	/// Records whether the run is on a new frontier stage. The stage right after MaxStageId gets
	/// star 0 and isMaxStage true. A cleared normal stage copies its stars. A boss stage counts as
	/// max when it has no record or no stars.
	/// </summary>
	private void Play()
	{
		LevelMgr.Instance.LoadLevelByLoading (this.level.ToString());
		Player.Instance.LastLevel = this.level;

		//0为达到过，1,2,3星
		if(this.level == Player.Instance.MaxStageId + 1 )
		{
			Player.Instance.LastLevelStar = 0;
			Player.Instance.isMaxStage = true;
		}
		else if(this.level < 10000)
		{
			Player.Instance.LastLevelStar =Player.Instance.GetPlayerStage(chapter,this.level).Star;
			Player.Instance.isMaxStage = false;
		}
		else if(this.level > 10000)
		{
			if (Player.Instance.GetPlayerBossStage(this.level) == null)
			{
				Debugger.Log("GetPlayerBossStagenull");
				Player.Instance.isMaxStage = true;
			}
			else if(Player.Instance.GetPlayerBossStage(this.level).Star >0)
			{
				Player.Instance.isMaxStage = false;
			}
			else
			{
				Player.Instance.isMaxStage = true;
			}
		}


	}

	public void OpenSkillInfo()
	{
		helpObj.SetActive(true);
		SkillInfoMgr.Instance.SetUp(chapter,level);
	}

	public void CloseSkillInfo()
	{
		helpObj.SetActive(false);
	}

	/// <summary>
	/// Besides closing, it rewinds guide step 4 to 2 when no stage has been cleared, then asks the
	/// guide to re-check.
	/// </summary>
	public void OnBack()
	{
		Close();
		RemoveFromBaseDialogMgr();
		Messenger.Broadcast ("HideHandNgui");
		if(Player.Instance.MaxStageId==0 && Player.Instance.GuideStep == 4)
		{
			Player.Instance.GuideStep = 2;
			Messenger.Broadcast("CheckGuideStep");
		}
	}
	
	
	// Use this for initialization
	void Start() {
		// One-time caching of Body, task objects, gold label and life display. The isInit flag
		// makes the later Unity Start call, or repeated manual calls, do nothing.
		if(!isInit)
		{
			SoundMgr.Instance.LoadSound("体力");
			shieldPlayButton.CloseButton ();
			Body = this.transform.Find("Body").gameObject;
			this.isInit = true;
			this.bottomLineObj = this.transform.Find ("Body/Task/BG/Line").gameObject;

			this.goldTaskObj = this.transform.Find("Body/Task/GoldTask").gameObject;
			this.goldLabel = this.goldTaskObj.transform.Find ("GoldLabel").GetComponent<UILabel>();

			this.liveInfos = UIManager.Instance.liveInfosScript;
		}
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	/// <summary>
	/// Enabling blocks level-choice input under this object's ToString key, and disabling removes
	/// the same key.
	/// </summary>
	void OnEnable()
	{
		LevelChooseController.PutForbitDic(this.ToString(),1);
	}

	void OnDisable()
	{
		LevelChooseController.RemoveForbitDic(this.ToString());
	}
}
