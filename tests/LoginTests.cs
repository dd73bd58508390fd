using UnityEngine;
using Xunit;

[Collection("game")]
public class LoginTests
{
	readonly Game game;

	public LoginTests(Game game)
	{
		this.game = game;
	}

	// The login screen's bar and tips run on after LOGIN; MainScene comes once the bar is full.
	[Fact]
	public void StartButtonLogsInAndShowsTheBadges()
	{
		Assert.Matches("label \"[1-9][0-9]?%\"", game.LoginScreenAfterLogin);
		Assert.Matches("tipLabel \"正在", game.LoginScreenAfterLogin);
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Contains("HTTP LOGIN player " + Player.Instance.Id + " ret 0", game.ServerOutput);
		Assert.True(game.ShowsWithin("/UIRoot/Camera/Panel/TopAnchor/DiamondInfo", "\"" + Player.Instance.Diamond + "\"", 3));
		Assert.True(game.ShowsWithin("/UIRoot/Camera/Panel/TRAnchor/GoldInfos", "\"" + Player.Instance.Gold + "\"", 3));
	}
}
