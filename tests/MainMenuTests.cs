using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's log (console) written while the action runs.
public static class MainLog
{
	public static string During(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(log));
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return log.ToString();
	}
}

// The main menu (MainSceneScript, LocalButtonMgr, DynamicButtonMgr).
[Collection("game")]
public class MainMenuTests
{
	const string Panel = "/UIRoot/Camera/Panel";
	readonly Game game;

	public MainMenuTests(Game game)
	{
		this.game = game;
	}

	static GameObject Obj(string path)
	{
		return GameObject.Find(Panel + "/" + path);
	}

	[Fact]
	public void EndlessModeLeavesForLevelMinusOneAndTheMenuStartsAgainOnReturn()
	{
		Player p = Player.Instance;
		int guideStep = p.GuideStep;
		DateTime register = p.RegisterTime;
		// Unlimited lives 100 s into their period: still on when the menu comes back.
		p.IsUnlimitLive = true;
		p.RegisterTime = DateTime.Now.AddSeconds(-100);
		string log = MainLog.During(() =>
		{
			game.Run("send " + Panel + " OpenEndless");
			Assert.Equal(-1, LevelMgr.Instance.CurChapter);
			Assert.True(game.WaitUntil(() => Application.loadedLevelName == "-1", 3));
			// The level's way back to the menu.
			LevelMgr.Instance.LoadLevelByLoading("MainScene");
			Assert.True(game.WaitUntil(() => Application.loadedLevelName == "MainScene" && Obj("CenterAnchor/WarnDialog").activeSelf, 5));
			game.Run("wait 0.1");
			// The back key quits through the Android activity.
			game.Run("key Escape");
			game.Run("wait 0.1");
		});
		Player.Instance.GuideStep = guideStep;
		bool unlimited = game.ShowsWithin(Panel + "/TLAnchor/LiveInfos", "amountLabel \"无限\"", 1.5) && p.IsUnlimitLive;
		p.IsUnlimitLive = false;
		p.RegisterTime = register;
		p.SaveData();
		Assert.True(unlimited);
		Assert.Contains("scene -1 is not part of this code", log);
		Assert.Contains("[sound] play 主界面背景音 (loop)", log);
		Assert.Contains("currentActivity.Call Exit()", log);
		Assert.Equal("btn_cannon_" + Player.Instance.CurCannonId, Game.Find<UISprite>(Panel + "/BRAnchor/RoleShopButton").spriteName);
		Assert.Equal("btn_cannon_" + Player.Instance.CurCannonId, Game.Find<UISprite>("/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite").spriteName);
		// The heartbeat kept from the first load lives on.
		Assert.Contains(EngineHost.Roots, root => root.GetComponents<HeartBeat>().Length > 0);
	}

	[Fact]
	public void DialogsAndButtonsFollowTheirMessages()
	{
		Dialog dialog = Game.Find<Dialog>(Panel + "/CenterAnchor/Dialog");
		Func<string> text = () => dialog.transform.Find("Body/Label").GetComponent<UILabel>().text;
		GameObject cancel = dialog.transform.Find("Body/CancelButton").gameObject;
		Messenger<string>.Broadcast("ShowDialog", "hello");
		Assert.True(dialog.gameObject.activeSelf && cancel.activeSelf);
		Assert.Equal("hello", text());
		game.Run("send " + Panel + "/CenterAnchor/Dialog OnOk");
		Assert.False(dialog.gameObject.activeSelf);
		// Not open yet: a dialog with its OK button alone.
		game.Run("send " + Panel + " CloseFunction");
		Assert.True(dialog.gameObject.activeSelf && !cancel.activeSelf);
		Assert.Equal("该功能暂未开放，敬请期待！", text());
		game.Run("send " + Panel + "/CenterAnchor/Dialog OnOk");
		Assert.False(dialog.gameObject.activeSelf);

		// The heartbeat's messages: the task button, the mail button by the mail count.
		GameObject task = Obj("TLAnchor/WeekTasks"), mail = Obj("BRAnchor/MessageButton");
		bool taskWas = task.activeSelf, mailWas = mail.activeSelf;
		Messenger.Broadcast("HideTaskButton");
		Assert.False(task.activeSelf);
		Messenger.Broadcast("ShowTaskButton");
		Assert.True(task.activeSelf);
		Messenger<int>.Broadcast("OnHeartBeatSuccess", 2);
		Assert.True(mail.activeSelf);
		Messenger<int>.Broadcast("OnHeartBeatSuccess", 0);
		Assert.False(mail.activeSelf);
		task.SetActive(taskWas);
		mail.SetActive(mailWas);

		// Another cannon: the role-shop button shows it.
		int cannon = Player.Instance.CurCannonId;
		Player.Instance.CurCannonId = 3;
		Messenger.Broadcast("RefreshHeadSprite");
		Assert.Equal("btn_cannon_3", Game.Find<UISprite>(Panel + "/BRAnchor/RoleShopButton").spriteName);
		Player.Instance.CurCannonId = cannon;
		Messenger.Broadcast("RefreshHeadSprite");
	}

	[Fact]
	public void RedPointsFollowTheFreeDrawAndTheWeekTaskEachSecond()
	{
		Player p = Player.Instance;
		DynamicButtonMgr mgr = DynamicButtonMgr.Instance;
		bool free = p.IsFreeLottery;
		int max = p.MaxStageId, taskId = mgr.TaskId, status = mgr.TaskStatus;
		GameObject turntable = Obj("BRAnchor/LuckyTurntable/RedPoint"), off = Obj("BRAnchor/LuckyTurntable/turntableOff");
		GameObject week = Obj("TLAnchor/WeekTasks/NewPoint");
		try
		{
			// No free draw; week task 1 (clear stage 3) claimable once stage 3 is cleared.
			p.IsFreeLottery = false;
			mgr.TaskId = 1;
			mgr.TaskStatus = 2;
			p.MaxStageId = 3;
			Assert.True(game.WaitUntil(() => !turntable.activeSelf && !off.activeSelf && week.activeSelf, 1.5));
			// A free draw: the red point, and the button blinks; week task 7 is a boss stage, which needs a star.
			p.IsFreeLottery = true;
			mgr.TaskId = 7;
			p.MaxStageId = 10001;
			Assert.True(game.WaitUntil(() => turntable.activeSelf && !week.activeSelf, 1.5));
			Assert.True(game.WaitUntil(() => off.activeSelf, 0.6) && game.WaitUntil(() => !off.activeSelf, 0.6));
			// The draw used: the blinking stops.
			p.IsFreeLottery = false;
			Assert.True(game.WaitUntil(() => !turntable.activeSelf, 1.5));
			Assert.False(game.WaitUntil(() => off.activeSelf, 0.6));
		}
		finally
		{
			p.IsFreeLottery = free;
			p.MaxStageId = max;
			mgr.TaskId = taskId;
			mgr.TaskStatus = status;
		}
	}
}

// The status badges.
[Collection("game")]
public class MainBadgeTests
{
	const string Panel = "/UIRoot/Camera/Panel/";
	readonly Game game;

	public MainBadgeTests(Game game)
	{
		this.game = game;
	}

	[Fact]
	public void DiamondAndGoldLabelsRedrawWhenFlagged()
	{
		Player p = Player.Instance;
		UILabel diamond = Game.Find<UILabel>(Panel + "TopAnchor/DiamondInfo/diamondLabel");
		UILabel gold = Game.Find<UILabel>(Panel + "TRAnchor/GoldInfos/goldLabel");
		p.Diamond += 7;
		Assert.True(game.WaitUntil(() => diamond.text == p.Diamond.ToString(), 1));
		p.Diamond -= 7;
		Assert.True(game.WaitUntil(() => diamond.text == p.Diamond.ToString(), 1));
		// The prepare panel shows the gold left after its boosts, as told.
		Messenger<int>.Broadcast("GoldLabelRefresh", 123);
		Assert.Equal("123", gold.text);
		p.Gold = p.Gold;
		Assert.True(game.WaitUntil(() => gold.text == p.Gold.ToString(), 1));
	}

	[Fact]
	public void LivesRefillByTheTimerAndUnlimitedLivesCountDown()
	{
		Player p = Player.Instance;
		UILabel amount = Game.Find<UILabel>(Panel + "TLAnchor/LiveInfos/amountLabel");
		UILabel time = Game.Find<UILabel>(Panel + "TLAnchor/LiveInfos/timeLabel");
		int live = p.Live;
		DateTime update = p.LiveUpdateTime, register = p.RegisterTime;
		try
		{
			// 130 s into a 300 s period: 2:49 to the next life.
			p.Live = 27;
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-130);
			Assert.True(game.WaitUntil(() => amount.text == "27" && time.gameObject.activeSelf && time.text.StartsWith("2:4"), 1.5), time.text);
			Assert.Matches(@"^2:4[89]  \+1$", time.text);
			// 650 s: two whole periods give two lives, and a new period starts.
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-650);
			Assert.True(game.WaitUntil(() => p.Live == 29 && amount.text == "29", 2.5), amount.text);
			Assert.Matches(@"^4:5\d  \+1$", time.text);
			// 900 s from 28: filled to the maximum only, and the timer goes.
			p.Live = 28;
			p.LiveUpdateTime = DateTime.Now.AddSeconds(-900);
			Assert.True(game.WaitUntil(() => p.Live == 30 && amount.text == "30" && !time.gameObject.activeSelf, 2.5), amount.text);
			// Unlimited lives, 100 s into their 1800 s.
			p.IsUnlimitLive = true;
			p.RegisterTime = DateTime.Now.AddSeconds(-100);
			Assert.True(game.WaitUntil(() => amount.text == "无限" && time.gameObject.activeSelf && time.text.StartsWith("28:1"), 1.5), time.text);
			Assert.Matches(@"^28:1[89]$", time.text);
			// Their end: the count comes back.
			p.RegisterTime = DateTime.Now.AddSeconds(-1800);
			Assert.True(game.WaitUntil(() => !p.IsUnlimitLive && amount.text == "30" && !time.gameObject.activeSelf, 2.5), amount.text + " " + time.text);
		}
		finally
		{
			p.Live = live;
			p.LiveUpdateTime = update;
			p.RegisterTime = register;
			p.IsUnlimitLive = false;
			p.SaveData();
		}
	}

	[Fact]
	public void MailAndClaimableTaskBadgesAndTheGiftWobble()
	{
		Player p = Player.Instance;
		GameObject mailButton = GameObject.Find(Panel + "BRAnchor/MessageButton"), taskButton = GameObject.Find(Panel + "TLAnchor/WeekTasks");
		bool mailWas = mailButton.activeSelf, taskWas = taskButton.activeSelf;
		int mails = p.mailCount;
		Dictionary<int, PlayerTask> tasks = p.playerTaskDict;
		UILabel mail = Game.Find<UILabel>(Panel + "BRAnchor/MessageButton/MailAmount/label");
		UILabel reward = Game.Find<UILabel>(Panel + "TLAnchor/WeekTasks/RewardAmount/label");
		Transform gift = GameObject.Find(Panel + "TLAnchor/WeekTasks/Gift").transform;
		try
		{
			Messenger<int>.Broadcast("OnHeartBeatSuccess", 3);
			p.mailCount = 3;
			p.updateMailCount = true;
			Assert.True(game.WaitUntil(() => mail.text == "3" && mail.gameObject.activeSelf, 1));
			p.mailCount = 0;
			p.updateMailCount = true;
			Assert.True(game.WaitUntil(() => !mail.gameObject.activeSelf, 1));

			// Task 1 done, not claimed; weekly task 3 done (20 activeness) opens the chest of 20 (task 4); task 2 not done.
			Messenger.Broadcast("ShowTaskButton");
			p.playerTaskDict = new[] { 1, 3, 5, 0 }.Select((progress, i) => new PlayerTask { TaskId = i + 1, Progress = progress })
				.ToDictionary(t => t.TaskId);
			p.updateTaskCount = true;
			// The gift is told when the claimable count changes.
			Assert.True(game.WaitUntil(() => reward.text == "2" && reward.gameObject.activeSelf && p.taskCount == 2, 1), reward.text);
			Assert.True(game.WaitUntil(() => gift.localScale.x > 1.01f, 1));
			// Weekly task 3 claimed: its activeness still counts toward the chest.
			p.playerTaskDict[3].IsComplete = true;
			p.updateTaskCount = true;
			game.Run("wait 0.1");
			Assert.Equal(2, p.taskCount);
			// All claimed: no badge, and the gift comes to rest.
			foreach (PlayerTask task in p.playerTaskDict.Values)
			{
				task.IsComplete = true;
			}
			p.updateTaskCount = true;
			Assert.True(game.WaitUntil(() => !reward.gameObject.activeSelf && p.taskCount == 0, 1));
			Assert.True(game.WaitUntil(() => gift.GetComponents<iTween>().Length == 0, 1.5));
			game.Run("wait 0.4");
			Assert.Empty(gift.GetComponents<iTween>());
			Assert.Equal(1f, gift.localScale.x, 3);
			Assert.Equal(1f, gift.localScale.y, 3);
		}
		finally
		{
			p.mailCount = mails;
			p.updateMailCount = true;
			p.playerTaskDict = tasks;
			p.updateTaskCount = true;
			game.Run("wait 0.1");
			mailButton.SetActive(mailWas);
			taskButton.SetActive(taskWas);
		}
	}
}
