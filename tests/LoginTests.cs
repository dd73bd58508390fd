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

	[Fact]
	public void StartButtonLogsInAndShowsTheBadges()
	{
		Assert.Equal("MainScene", Application.loadedLevelName);
		Assert.Contains("HTTP LOGIN player " + Player.Instance.Id + " ret 0", game.ServerOutput);
		Assert.True(game.ShowsWithin("/UIRoot/Camera/Panel/TopAnchor/DiamondInfo", "\"" + Player.Instance.Diamond + "\"", 3));
		Assert.True(game.ShowsWithin("/UIRoot/Camera/Panel/TRAnchor/GoldInfos", "\"" + Player.Instance.Gold + "\"", 3));
	}
}
