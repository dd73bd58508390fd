using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The level preparation panel.
[Collection("game")]
public class PrepareTests
{
	const string Panel = "LevelChooseMoudule/PreparePanel";
	readonly Game game;

	public PrepareTests(Game game)
	{
		this.game = game;
	}

	// A tap on a level button, the tutorial at the given step meanwhile (23: over, so its steps stay out of the way).
	void Choose(int stageId, int guideStep = 23)
	{
		Player p = Player.Instance;
		int step = p.GuideStep;
		p.GuideStep = guideStep;
		game.Run("send /UIRoot/LevelChooseMap/LevelChooseController ChooseLevel " + stageId);
		p.GuideStep = step;
	}

	// A level not reached yet, or not in the stage table, is refused: the panel stays closed.
	[Fact]
	public void ChooseLevelRefusesLevelsNotReachedOrNotInTheStageTable()
	{
		Player p = Player.Instance;
		int maxStage = p.MaxStageId;
		try
		{
			p.MaxStageId = 15;
			foreach (int stageId in new[] { 17, 16, 0, 10002 })
			{
				Choose(stageId);
				Assert.False(ShopTests.Active("/UIRoot/Camera/" + Panel), "level " + stageId);
			}
		}
		finally
		{
			p.MaxStageId = maxStage;
		}
	}

	[Fact]
	public void PreparePanelShowsTheLevelBuysChosenBoostsSpendsALifeAndLoadsTheLevel()
	{
		Player p = Player.Instance;
		int maxStage = p.MaxStageId, gold = p.Gold, scopes = ShopTests.Amount(21);
		try
		{
			p.Gold = 500;
			p.Live = 30;
			// The tutorial's stage 5 offers the scope free while the guide has not passed it.
			p.MaxStageId = 4;
			Choose(5, 10);
			Assert.Contains("moneyLabel \"0\"", game.Run("show " + Panel + "/Body/ObjButtons/SkillButton1"));
			game.Run("send " + Panel + " OnBack");
			p.MaxStageId = 11;

			// A gold stage played before (2 stars, 1000 of its 3000 gold, best score 4321): its stars, best score and the
			// gold still to collect.
			p.LoadLocalData(p, Stage(10, 2, 1000, 4321));
			Choose(10);
			Assert.Contains("GoldLabel \"2000\"", game.Run("show " + Panel + "/Body/Task"));
			Assert.Contains("bestScoreLabel \"4321\"", game.Run("show " + Panel));
			string stars = game.Run("show " + Panel + "/Body/Stars");
			Assert.True(stars.Contains("Star2") && !stars.Contains("Star3"), stars);
			game.Run("send " + Panel + " OnBack");
			Assert.False(ShopTests.Active("/UIRoot/Camera/" + Panel));

			Choose(12);
			string shown = game.Run("show " + Panel);
			Assert.Contains("LevelText \"第 12 关\"", shown);
			Assert.Contains("descriptionText1 \"消除30个黄色\"", shown);
			Assert.Contains("descriptionText2 \"获得4500积分\"", shown);
			Assert.Contains("taskSprite1 [YELLOW]", shown);
			Assert.DoesNotContain("Star1", shown);
			Assert.DoesNotContain("bestScoreLabel", shown);
			string buttons = game.Run("show " + Panel + "/Body/ObjButtons");
			Assert.Contains("skillNameLabel \"瞄准镜\"", buttons);
			Assert.Contains("moneyLabel \"400\"", buttons);
			// The lock texts go to each button's lockSprite/Label, from the panel's first open on.
			Assert.Contains("Label \"13关开启\"", buttons);
			Assert.DoesNotMatch("lockLabel \"[^\"]", buttons);
			game.Run("send " + Panel + " OpenSkillInfo");
			Assert.Contains("infoLabel \"瞄准镜: 显示瞄准线并加快发射速度\n炸弹: 炸掉一片小球\"", game.Run("show " + Panel + "/Body/SkillInfoMgr"));
			game.Run("send " + Panel + " CloseSkillInfo");

			// Boosts are chosen against the gold: 300 of 500, then 400 more is refused; a second tap takes one back.
			game.Run("send " + Panel + "/Body/ObjButtons/SkillButton1 buyButton");
			game.Run("send " + Panel + "/Body/ObjButtons/SkillButton2 buyButton");
			Assert.Equal(200, p.PrepareMoney);
			Assert.Single(p.PrepareGoodsList);
			Assert.Contains("goldLabel \"200\"", game.Run("show TRAnchor/GoldInfos"));
			game.Run("send " + Panel + "/Body/ObjButtons/SkillButton1 buyButton");
			Assert.Equal(500, p.PrepareMoney);
			game.Run("send " + Panel + "/Body/ObjButtons/SkillButton1 buyButton");

			game.Run("send " + Panel + " OnStart");
			Assert.Equal(200, p.Gold);
			Assert.Equal(scopes + 1, ShopTests.Amount(21));
			Assert.Equal(29, p.Live);
			Assert.True(ShopTests.Active("/UIRoot/Camera/" + Panel + "/live"));
			Assert.True(ShopTests.Active("/UIRoot/Camera/" + Panel + "/Body/ShieldPlayButton"));
			Assert.True(game.WaitUntil(() => Application.loadedLevelName == "12", 4));
			Assert.True(p.LastLevel == 12 && p.isMaxStage);
		}
		finally
		{
			p.LoadLocalData(p, Stage(10, 0, 0));
			p.MaxStageId = maxStage;
			p.Gold = gold;
			p.Live = 30;
			// Back from the level, as the game returns to the menu.
			LevelMgr.Instance.LoadLevelByLoading("MainScene");
			game.WaitUntil(() => Application.loadedLevelName == "MainScene", 4);
			game.Run("wait 0.3");
		}
		Choose(1);
		Assert.Contains("LevelText \"第 1 关\"", game.Run("show " + Panel));
		game.Run("send " + Panel + " OnBack");
	}

	static Dictionary<string, object> Stage(int id, int star, int gold, int score = 0)
	{
		Dictionary<string, object> stage = new Dictionary<string, object> { { "stageId", id }, { "star", star }, { "gold", gold }, { "score", score } };
		return new Dictionary<string, object> { { "stages", new List<object> { stage } } };
	}

	[Fact]
	public void WithNoLivesStartOpensTheBuyLivesDialogAndTheLevelStays()
	{
		Player p = Player.Instance;
		try
		{
			p.Live = 0;
			Choose(1);
			game.Run("send " + Panel + " OnStart");
			Assert.True(ShopTests.Active(ShopTests.Shop + "BuyLiveDialog"));
			Assert.Equal(0, p.Live);
			Assert.False(ShopTests.Active("/UIRoot/Camera/" + Panel + "/Body/ShieldPlayButton"));
			game.Run("wait 1.8");
			Assert.Equal("MainScene", Application.loadedLevelName);
		}
		finally
		{
			p.Live = 30;
			game.Run("send Shop/BuyLiveDialog Close");
			game.Run("send " + Panel + " OnBack");
		}
	}

	[Fact]
	public void OwnedItemBadgeShowsTheItemAndItsInfo()
	{
		Choose(1);
		Prop prop = Game.Find<Prop>("/UIRoot/Camera/" + Panel + "/Body/Props/Prop1");
		prop.SetUp(new PlayerItem { ItemId = 23, Amount = 4 });
		Assert.Contains("propNumber \"x 4\"", game.Run("show " + Panel + "/Body/Props/Prop1"));
		game.Run("send " + Panel + "/Body/Props/Prop1 OpenPropInfo");
		Assert.Contains("infoLabel \"关卡时间增加15秒\"", game.Run("show " + Panel + "/Body/PropInfo"));
		game.Run("send " + Panel + "/Body/PropInfo Sure");
		Assert.False(ShopTests.Active("/UIRoot/Camera/" + Panel + "/Body/PropInfo"));
		prop.SetUp(null);
		Assert.False(prop.boxCollider.enabled);
		game.Run("send " + Panel + " OnBack");
	}
}
