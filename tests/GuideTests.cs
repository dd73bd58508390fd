using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial on the main screen (MainSceneGuide), walked by the taps it asks for.
[Collection("game")]
public class GuideTests
{
	const string Guide = "/UIRoot/GuidePanel", Prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel";
	const string Levels = "/UIRoot/LevelChooseMap/LevelChooseController";
	readonly Game game;

	public GuideTests(Game game)
	{
		this.game = game;
	}

	static GameObject Obj(string path)
	{
		return GameObject.Find(path);
	}

	[Fact]
	public void FreshPlayerIsWalkedFromStepOneToTheFreeAimSkill()
	{
		Player p = Player.Instance;
		// The walk the scene started for the fresh player may still be on its first step: let it end.
		game.WaitUntil(() => p.GuideStep != 1, 5);
		int step = p.GuideStep, max = p.MaxStageId, live = p.Live;
		bool gift = p.HasReceivedNewbeeGift;
		UILabel talk = Game.Find<UILabel>(Guide + "/Talking/BG/Label");
		try
		{
			// Fewer than 5 lives: the guide waits.
			p.Live = 4;
			p.GuideStep = 2;
			game.Run("send " + Guide + " StepCheck");
			Assert.Equal(2, p.GuideStep);
			p.Live = 30;

			// Step 1, as the guide's Awake starts a fresh player: after the boss's walk and 1.5 s the starter gift
			// check moves on to 3, which points at the play button (step 4).
			p.GuideStep = 1;
			p.MaxStageId = 0;
			p.HasReceivedNewbeeGift = false;
			Obj(Guide + "/Hand").SetActive(false);
			game.Run("send " + Guide + " StepCheck");
			Assert.True(game.WaitUntil(() => p.GuideStep == 4 && Obj(Guide + "/Hand").activeSelf, 3), "step " + p.GuideStep);

			// A tap on level 1: its prepare panel, and the guide talks (step 5).
			game.Run("send " + Levels + " ChooseLevel 1");
			Assert.True(Obj(Prepare).activeSelf);
			Assert.True(Obj(Guide + "/Talking").activeSelf);
			Assert.Equal(Vector3.zero, Obj(Guide + "/Talking").transform.localPosition);
			Assert.Equal(5, p.GuideStep);
			// A tap on the talk: it closes and the week tasks open.
			game.Run("send " + Guide + " ClickTalking");
			Assert.False(Obj(Guide + "/Talking").activeSelf);
			Assert.True(Obj("/UIRoot/Camera/Panel/CenterAnchor/WeekTasks").activeSelf);
			game.Run("send " + Prepare + " OnBack");
			Assert.False(Obj(Guide + "/Hand").activeSelf);
			// Closing the week tasks: step 6 shows the week-task tip until ContinueGame.
			game.Run("send /UIRoot/Camera/Panel/CenterAnchor/WeekTasks Close");
			Assert.Equal(7, p.GuideStep);
			Assert.True(game.WaitUntil(() => Obj(Guide + "/WeekTaskGuide").activeSelf, 2));
			game.Run("send " + Guide + " ContinueGame");
			Assert.False(Obj(Guide + "/WeekTaskGuide").activeSelf);

			// Stage 4 cleared (Awake then sets step 7): level 5 offers the aim skill and the guide tells of it.
			p.MaxStageId = 4;
			p.GuideStep = 7;
			game.Run("send " + Levels + " ChooseLevel 5");
			Assert.True(Obj(Guide + "/Talking").activeSelf);
			Assert.Equal(new Vector3(0, 300, 0), Obj(Guide + "/Talking").transform.localPosition);
			Assert.StartsWith("想不想试试", talk.text);
			// A tap on the talk (step 8): free this time; the mask and the guide's button over skill button 1.
			game.Run("send " + Guide + " ClickTalking");
			Assert.Equal(8, p.GuideStep);
			Assert.Equal("本次使用免费，快去试试效果吧！", talk.text);
			Vector3 at = Obj(Prepare + "/Body/ObjButtons/SkillButton1").transform.localPosition + new Vector3(-175f, -25f, 0f);
			Assert.True(Obj(Guide + "/GuideButton").activeSelf && MaskCamera.IsActive() && !Obj(Guide + "/Talking/Button").activeSelf);
			Assert.Equal(at, Obj(Guide + "/GuideButton").transform.localPosition);
			Assert.Equal(at, Obj(Guide + "/MaskCamera/Hole").transform.localPosition);
			Assert.True(game.WaitUntil(() => Obj(Guide + "/Hand").activeSelf, 1));
			// A tap on the guide's button: the aim skill (goods 72) is chosen, the hand points at play (step 10).
			game.Run("send " + Guide + " GuideButton");
			Assert.Equal(10, p.GuideStep);
			Assert.False(Obj(Guide + "/GuideButton").activeSelf || Obj(Guide + "/Talking").activeSelf || MaskCamera.IsActive());
			Assert.True(Obj(Guide + "/Hand").activeSelf);
			Assert.Contains(72, p.PrepareGoodsList.Select(g => g.Id));
		}
		finally
		{
			if (Obj(Prepare).activeSelf)
			{
				game.Run("send " + Prepare + " OnBack");
			}
			foreach (string shown in new[] { "Hand", "Talking", "GuideButton", "WeekTaskGuide" })
			{
				Obj(Guide + "/" + shown).SetActive(false);
			}
			MaskCamera.DisMask();
			Obj("/UIRoot/Camera/Panel/CenterAnchor/WeekTasks").SetActive(false);
			p.GuideStep = step;
			p.MaxStageId = max;
			p.Live = live;
			p.HasReceivedNewbeeGift = gift;
			p.PrepareGoodsList.Clear();
			p.SaveData();
		}
	}
}
