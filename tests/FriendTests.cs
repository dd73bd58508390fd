/*
 * Drives the running game through its console commands (send, type, show, wait) and checks the
 * friends board, the level friends board and the friend invitation mail panel against the server.
 * The server's side is set up and read back directly: me is a second HTTP session on the game's
 * own device, and each OtherPlayer is a fresh player whose calls (SYCNDATA, APPLYFRIEND,
 * RECECIVEMAIL, QUERYFRIENDS, QUERYMAIL) build friendships and mailboxes without going through the
 * UI. The tests in the "game" collection share one game and one server, so most of them start with
 * ClearFriends, and Dispose closes any panel a failed test left open. Server replies and pushes
 * arrive asynchronously, so every check polls with a timeout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The friends board, the level friends board and the friend invitations mail.
[Collection("game")]
public class FriendTests : System.IDisposable
{
	/// <summary>
	/// Scene paths of the CellMgr lists whose active rows RowObjects and Rows read.
	/// </summary>
	const string FriendList = "CenterAnchor/FriendPanel/body/List", MailList = "CenterAnchor/MessagePanel/body/List";
	const string LevelList = "LevelChooseMoudule/PreparePanel/Body/LevelFriendPanel/List";
	readonly Game game;
	readonly OtherPlayer me;	// the game's own player on a second HTTP session, to set up and read the server's state

	public FriendTests(Game game)
	{
		this.game = game;
		// A session opened with the game's own deviceId has to land on the same player, or every
		// server-side read below would look at another player's state.
		me = new OtherPlayer(game, Player.Instance.deviceId);
		Assert.Equal(Player.Instance.Id, me.Id);
	}

	// Closes what a failed test left open, so that the next ones can open their panels.
	public void Dispose()
	{
		// Each row pairs an object whose activeSelf marks the panel as open with the send command
		// that closes it; the dialogs are closed before the panels.
		string[,] opened = { { "CenterAnchor/Dialog", "CenterAnchor/Dialog OnOk" }, { "CenterAnchor/WarnDialog/Body", "CenterAnchor/WarnDialog Close" },
			{ "CenterAnchor/MainModule", "CenterAnchor/MainModule Close" }, { "CenterAnchor/FriendPanel", "CenterAnchor/FriendPanel CloseFriendPanel" },
			{ "CenterAnchor/MessagePanel", "CenterAnchor/MessagePanel CloseMessagePanel" }, { "LevelChooseMoudule/PreparePanel", "LevelChooseMoudule/PreparePanel OnBack" } };
		for (int i = 0; i < opened.GetLength(0); i++)
		{
			if (GameObject.Find(opened[i, 0]).activeSelf)
			{
				Commands.Run("send " + opened[i, 1]);
			}
		}
	}

	// Waits until `show PATH` prints the text.
	void Shows(string path, string text, double seconds = 3)
	{
		// On timeout the failure message carries the current show output of the path, so a failed
		// run shows what was there instead.
		Assert.True(game.ShowsWithin(path, text, seconds), path + " lacks " + text + ":\n" + Commands.Run("show " + path));
	}

	// A new player who becomes the game player's friend; star and score (level 1) as synced to the server.
	OtherPlayer Friend(string device, int star = 0, int score = -1)
	{
		// Stages stay empty for a negative score (the default -1), so such a friend has no level-1
		// result; otherwise level 1 is recorded with 3 stars and that score, while star only sets
		// totalStar. For example Friend(d, 1, 500) syncs totalStar 1 and a level-1 score of 500.
		OtherPlayer p = new OtherPlayer(game, device);
		List<object> stages = new List<object>();
		if (score >= 0)
		{
			stages.Add(new Dictionary<string, object> { { "stageId", 1 }, { "star", 3 }, { "score", score } });
		}
		p.Call("SYCNDATA", "dataVersion", 2, "totalStar", star, "maxStageId", 3, "curCannonId", 3, "stages", stages);
		// The friendship is made from both ends: the player applies, then p accepts all of its
		// pending invitations at once.
		me.Call("APPLYFRIEND", "friendId", p.Id);
		p.Call("RECECIVEMAIL", "type", 1, "mail_id", 0, "is_accepted", true, "is_all", true);
		return p;
	}

	void ClearFriends()
	{
		// The player's own id is filtered out because QUERYFRIENDS lists the player among its
		// friends; refusing every pending invitation afterwards keeps leftover mail out of later
		// counts.
		me.Call("REMOVEFRIENDS", "friendIdList", FriendIds(me).Where(id => id != me.Id).ToList<object>());
		me.Call("RECECIVEMAIL", "type", 1, "mail_id", 0, "is_accepted", false, "is_all", true);
	}

	static List<string> FriendIds(OtherPlayer p)
	{
		// Only the first page of 50 is read, enough for the ten friends the largest test makes;
		// the ids keep the server's rank order, which the assertions compare exactly.
		return ((List<object>)p.Call("QUERYFRIENDS", "page", 1, "pageSize", 50)["friends"]).Select(f => (string)((Dictionary<string, object>)f)["id"]).ToList();
	}

	static List<long> MailsTo(OtherPlayer p, string from)
	{
		// Friend invitations (mail type 1) in p's mailbox sent by the given player; the ids are
		// read as long values.
		return ((List<object>)p.Call("QUERYMAIL", "type", 1)["playerMailList"]).Cast<Dictionary<string, object>>()
			.Where(m => (string)m["fromPlayerId"] == from).Select(m => (long)m["id"]).ToList();
	}

	// The shown rows of a list, each "rank name value" (ranks 1-3 are medal sprites, the others the place label).
	static List<Transform> RowObjects(string list)
	{
		return GameObject.Find(list).GetComponent<CellMgr>().grid.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}

	static string[] Rows(string list, string value)
	{
		return RowObjects(list).Select(t => {
			string medal = t.Find("Medal").GetComponent<UISprite>().spriteName;
			// A medal sprite whose name starts with rank carries the place after those four
			// letters, so rank2 gives 2; every other row reads its place from PlaceLabel.
			string rank = medal.StartsWith("rank") ? medal.Substring(4) : t.Find("PlaceLabel").GetComponent<UILabel>().text;
			return rank + " " + t.Find("NameLabel").GetComponent<UILabel>().text + " " + t.Find(value).GetComponent<UILabel>().text;
		}).ToArray();
	}

	void AssertRows(string list, string value, params string[] rows)
	{
		// The wait's result is ignored on purpose: the Assert.Equal that follows reports the
		// expected and the actual rows when it timed out.
		game.WaitUntil(() => Rows(list, value).SequenceEqual(rows), 3);
		Assert.Equal(rows, Rows(list, value));
	}

	bool Logged(string serverLine)
	{
		// Polls the server process's output for up to two seconds.
		return game.WaitUntil(() => game.ServerOutput.Contains(serverLine), 2);
	}

	[Fact]
	public void AcceptedInvitationPutsBothPlayersOnEachOthersBoardWithRanks()
	{
		ClearFriends();
		OtherPlayer b = new OtherPlayer(game, "device-friend-b");
		// b has 5 stars and maxStageId 4 but is not yet a friend; only the invitation accepted in
		// the mail panel below links it to the player.
		b.Call("SYCNDATA", "dataVersion", 2, "totalStar", 5, "maxStageId", 4, "curCannonId", 3);
		OtherPlayer g = Friend("device-friend-g");
		b.Call("APPLYFRIEND", "friendId", me.Id);
		game.Run("send CenterAnchor/MessagePanel OpenMessagePanel");
		// The mail row names b by the same fixed prefix plus id that the boards use.
		Shows(MailList, "NameLabel \"玩家" + b.Id + "\"");
		game.Run("send " + MailList + "/scrollView/grid/Cell(Clone) OnAgreeBtn");
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 0, 3));
		game.Run("send CenterAnchor/MessagePanel CloseMessagePanel");

		// The server ranks by stars and lists the player last among equals; the board puts the player above them.
		Assert.Equal(new[] { b.Id, me.Id }, FriendIds(b));
		Assert.Equal(new[] { b.Id, g.Id, me.Id }, FriendIds(me));
		game.Run("send CenterAnchor/FriendPanel OpenFriendPanel");
		AssertRows(FriendList, "StarLabel", "1 玩家" + b.Id + " 5", "2 我 0", "3 玩家" + g.Id + " 0");
		// Row 1 is the player's own row, told apart by this frame sprite.
		Assert.Equal("黄条", RowObjects(FriendList)[1].Find("Frame").GetComponent<UISprite>().spriteName);
		// The first row is b's, and its stage label shows the maxStageId 4 that b synced.
		Assert.Equal("第 4 关", RowObjects(FriendList)[0].Find("StageLabel").GetComponent<UILabel>().text);
		game.Run("send CenterAnchor/FriendPanel CloseFriendPanel");
	}

	[Fact]
	public void MailPanelRefusesOneAcceptsAllRefusesAllAndTheBadgeCountsWhatIsLeft()
	{
		ClearFriends();
		// Emptying the local mail list makes the counts below depend only on the invitations from
		// c and d.
		Player.Instance.playerMailList.Clear();
		OtherPlayer c = new OtherPlayer(game, "device-mail-c"), d = new OtherPlayer(game, "device-mail-d");
		c.Call("APPLYFRIEND", "friendId", me.Id);
		d.Call("APPLYFRIEND", "friendId", me.Id);
		// NEWMAIL pushes reach the player over TCP; the HTTP heartbeat shows the mail button with the badge.
		Assert.True(game.WaitUntil(() => Player.Instance.playerMailList.ToArray().Count(m => m.FromPlayerId == d.Id) == 1, 3));
		game.Run("send /HeartBeat SendHeartBeat");
		Shows("BRAnchor/MessageButton/MailAmount", "label \"2\"");

		game.Run("send CenterAnchor/MessagePanel OpenMessagePanel");
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 2, 3));
		// Refuses one of the two rows; which sender it belonged to is left open, so the server
		// check below counts c's and d's invitations together.
		game.Run("send " + MailList + "/scrollView/grid/Cell(Clone)#1 OnRefuseBtn");
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 1, 3));
		game.Run("send CenterAnchor/MessagePanel CloseMessagePanel");
		Shows("BRAnchor/MessageButton/MailAmount", "label \"1\"");
		// Exactly one of the two invitations is left on the server: the one that was not refused.
		Assert.Single(MailsTo(me, c.Id).Concat(MailsTo(me, d.Id)));

		OtherPlayer e = new OtherPlayer(game, "device-mail-e");
		e.Call("APPLYFRIEND", "friendId", me.Id);
		Assert.True(game.WaitUntil(() => Player.Instance.playerMailList.ToArray().Any(m => m.FromPlayerId == e.Id), 3));
		game.Run("send CenterAnchor/MessagePanel OpenMessagePanel");
		// Two rows: e's and the one left from c or d.
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 2, 3));
		game.Run("send CenterAnchor/MessagePanel AcceptAll");
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 0, 3));
		Assert.Contains(me.Id, FriendIds(e));
		Assert.Equal(3, FriendIds(me).Count);	// the player, e and the one of c, d that was not refused

		OtherPlayer f = new OtherPlayer(game, "device-mail-f");
		f.Call("APPLYFRIEND", "friendId", me.Id);
		Assert.True(game.WaitUntil(() => Player.Instance.playerMailList.ToArray().Any(m => m.FromPlayerId == f.Id), 3));
		game.Run("send CenterAnchor/MessagePanel OpenMessagePanel");
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 1, 3));
		game.Run("send CenterAnchor/MessagePanel RefuseAll");
		// Both the panel and the server's mailbox have to be rid of f's invitation, not only the
		// rows.
		Assert.True(game.WaitUntil(() => RowObjects(MailList).Count == 0 && MailsTo(me, f.Id).Count == 0, 3));
		Assert.DoesNotContain(me.Id, FriendIds(f));
		game.Run("send CenterAnchor/MessagePanel CloseMessagePanel");
		// With no mail left, the whole mail button is hidden, not just its badge.
		Assert.False(GameObject.Find("/UIRoot/Camera/Panel/BRAnchor/MessageButton").activeSelf);
	}

	[Fact]
	public void DeleteModeMarksFriendsAndRemovesThemOnTheServer()
	{
		ClearFriends();
		OtherPlayer x = Friend("device-delete-x", 2);
		game.Run("send CenterAnchor/FriendPanel OpenFriendPanel");
		AssertRows(FriendList, "StarLabel", "1 玩家" + x.Id + " 2", "2 我 0");

		// Confirming with nothing marked, or tapping the add button while deleting, only ends delete mode.
		game.Run("send CenterAnchor/FriendPanel OnDelFriendsButton");
		// Delete mode shows a mark on one of the two rows (waiting at most a second) and swaps the
		// button label; a second press with nothing marked leaves the mode, restoring the label
		// and hiding the mark.
		Shows(FriendList, "ButtonMark", 1);
		Assert.Equal(1, RowObjects(FriendList).Count(t => t.Find("ButtonMark").gameObject.activeSelf));
		Assert.Equal("确认", Game.Find<UILabel>("CenterAnchor/FriendPanel/delText").text);
		game.Run("send CenterAnchor/FriendPanel OnDelFriendsButton");
		Assert.Equal("删除好友", Game.Find<UILabel>("CenterAnchor/FriendPanel/delText").text);
		Assert.False(RowObjects(FriendList)[0].Find("ButtonMark").gameObject.activeSelf);
		game.Run("send CenterAnchor/FriendPanel OnDelFriendsButton");
		game.Run("send CenterAnchor/FriendPanel OpenAddFriend");
		Assert.Equal("添加好友", Game.Find<UILabel>("CenterAnchor/FriendPanel/addText").text);
		Assert.False(GameObject.Find("CenterAnchor/FriendPanel/body/AddFriend").activeSelf);

		// A second tap on a mark takes it off; the confirm removes only the marked friend.
		game.Run("send CenterAnchor/FriendPanel OnDelFriendsButton");
		// The row marked below turns out to be x's: after the confirm only the player's row is
		// left.
		string row = FriendList + "/scrollView/grid/Cell(Clone)#1";
		game.Run("send " + row + " OnCheckMark");
		game.Run("send " + row + " OnCheckMark");
		// delFriendsList is static, so the marks are read straight off the type; two taps on the
		// same row leave it empty.
		Assert.Empty(FriendPanel.delFriendsList);
		game.Run("send " + row + " OnCheckMark");
		Assert.True(GameObject.Find(row + "/ButtonMark/Gou").activeSelf);
		// Marking alone sends nothing: x still has the player as a friend until the confirm.
		Assert.Contains(me.Id, FriendIds(x));
		game.Run("send CenterAnchor/FriendPanel OnDelFriendsButton");
		AssertRows(FriendList, "StarLabel", "1 我 0");
		// Removal holds on both sides: each list keeps only its own owner.
		Assert.Equal(new[] { x.Id }, FriendIds(x));
		Assert.Equal(new[] { me.Id }, FriendIds(me));
		game.Run("send CenterAnchor/FriendPanel CloseFriendPanel");
	}

	[Fact]
	public void AddFriendPanelSendsAnInvitationByIdAndShowsTheServersError()
	{
		// y only receives an invitation and never becomes a friend, so no ClearFriends is needed
		// here.
		OtherPlayer y = new OtherPlayer(game, "device-add-y");
		game.Run("send CenterAnchor/FriendPanel OpenFriendPanel");
		game.Run("send FriendPanel OpenAddFriend");
		Shows("FriendPanel/body/AddFriend", "MyIDLabel \"" + me.Id + "\"", 2);

		// An empty id sends nothing (the server would answer that no such player exists).
		game.Run("send FriendPanel/body/AddFriend OnSendButton");
		// The pause leaves time for an answer had a request gone out; the warning dialog staying
		// hidden shows that none did.
		game.Run("wait 0.3");
		Assert.False(GameObject.Find("CenterAnchor/WarnDialog/Body").activeSelf);
		game.Run("type FriendPanel/body/AddFriend/Input 999");
		game.Run("send FriendPanel/body/AddFriend OnSendButton");
		// For the id 999 the server answers with an error, and its text appears in the warning
		// dialog.
		Shows("CenterAnchor/WarnDialog", "Label \"玩家不存在\"");
		game.Run("send CenterAnchor/WarnDialog Close");
		// Closing the warning leaves the add panel open for another try.
		Assert.True(GameObject.Find("FriendPanel/body/AddFriend").activeSelf);

		game.Run("type FriendPanel/body/AddFriend/Input " + y.Id);
		game.Run("send FriendPanel/body/AddFriend OnSendButton");
		// A successful send closes the add panel.
		Assert.True(game.WaitUntil(() => !GameObject.Find("FriendPanel/body/AddFriend").activeSelf, 3));
		// Exactly one invitation from the player reaches y.
		Assert.Single(MailsTo(y, me.Id));
		game.Run("send CenterAnchor/FriendPanel CloseFriendPanel");
	}

	[Fact]
	public void FriendModuleSendsTheRequestOverTcpOnAWorkerThread()
	{
		OtherPlayer z = new OtherPlayer(game, "device-module-z");
		game.Run("send CenterAnchor/MainModule Open");
		game.Run("send CenterAnchor/MainModule OpenAddFriend");
		Assert.Equal(me.Id, Game.Find<UILabel>("MainModule/AddFriend/gameIdLabel").text);

		game.Run("send MainModule/AddFriend Send");
		// An empty input is answered at once (within a second) by the dialog asking for an id.
		Shows("CenterAnchor/Dialog", "Label \"请输入对方id。\"", 1);
		game.Run("send CenterAnchor/Dialog OnOk");

		game.Run("type MainModule/AddFriend/input " + me.Id);
		game.Run("send MainModule/AddFriend Send");
		// The player's own id gets a message of its own.
		Shows("CenterAnchor/Dialog", "Label \"不能添加自己为好友\"");
		game.Run("send CenterAnchor/Dialog OnOk");

		game.Run("type MainModule/AddFriend/input " + z.Id);
		game.Run("send MainModule/AddFriend Send");
		Shows("CenterAnchor/Dialog", "Label \"好友请求发送成功\"");
		// The server's log line carries the player's id and return code 0 for the TCP ADDFRIEND
		// request.
		Assert.True(Logged("TCP ADDFRIEND player " + me.Id + " ret 0"));
		Assert.Single(MailsTo(z, me.Id));
		game.Run("send CenterAnchor/Dialog OnOk");
		game.Run("send CenterAnchor/MainModule Close");
	}

	[Fact]
	public void FriendRequestOnADroppedConnectionIsRetriedAfterLoggingInAgain()
	{
		OtherPlayer w = new OtherPlayer(game, "device-module-w");
		game.Run("send CenterAnchor/MainModule Open");
		game.Run("send CenterAnchor/MainModule OpenAddFriend");
		// Closes the game-server connection and its thread underneath the game, as a dropped
		// connection would.
		NetworkCommunicationMgr.INSTANCE.GetNetworkCommunication(SERVER.GameServer).CloseConnectAndThread();
		game.Run("type MainModule/AddFriend/input " + w.Id);
		game.Run("send MainModule/AddFriend Send");

		// Send connects again, but the new connection is not logged in (1006): the retry logs in, then sends again.
		Shows("CenterAnchor/Dialog", "Label \"网络不给力，是否重试？\"");
		Assert.True(Logged("TCP ADDFRIEND player - ret 1006"));
		game.Run("send CenterAnchor/Dialog OnOk");
		Shows("CenterAnchor/Dialog", "Label \"好友请求发送成功\"");
		// The retried request arrives once, not twice.
		Assert.Single(MailsTo(w, me.Id));
		game.Run("send CenterAnchor/Dialog OnOk");
		game.Run("send CenterAnchor/MainModule Close");
	}

	[Fact]
	public void LevelBoardRanksFriendsByTheOpenedLevelsScoreAndScrollsToTheFirstAndThePlayer()
	{
		ClearFriends();
		OtherPlayer p = Friend("device-level-p", 1, 500), q = Friend("device-level-q");
		game.Run("send /UIRoot/LevelChooseMap/LevelChooseController ChooseLevel 1");
		// q has no level-1 result and shows 0; the player, also at 0, comes after it, and the
		// player's name and score carry the same markup prefix.
		AssertRows(LevelList, "ScoreLabel", "1 玩家" + p.Id + " 500", "2 玩家" + q.Id + " 0", "3 [f3f230]我 [f3f230]0");
		game.Run("wait 0.1");	// the grid lays the rows out on its next frame

		// OnMe drags by the player's rank less one over the row count, OnFirst back to the start.
		Transform view = GameObject.Find(LevelList).GetComponent<CellMgr>().scrollView.transform;
		List<Transform> rows = RowObjects(LevelList);
		// The distance from the first to the third row, that is two row steps; it has to be
		// positive before the offset can be checked.
		float spread = rows[2].position.x - rows[0].position.x;
		game.Run("send LevelChooseMoudule/PreparePanel/Body/LevelFriendPanel OnFirst");
		float first = view.localPosition.x;
		game.Run("send LevelChooseMoudule/PreparePanel/Body/LevelFriendPanel OnMe");
		Assert.True(spread > 0);
		// With the player third of three rows, the expected drag is spread times (3 - 1) / 3 to
		// the left of the OnFirst position: rows 100 apart give spread 200 and an offset of about
		// 133.333, compared to three decimals.
		Assert.Equal(first - spread * 2 / 3, view.localPosition.x, 3);
		game.Run("send LevelChooseMoudule/PreparePanel OnBack");
	}

	[Fact]
	public void FullLevelBoardShowsThePlayerBelowItOnceInTheNinthRow()
	{
		ClearFriends();
		// Friend i gets score 1000 - i, so friend 1 leads with 999 and friend 9 has 991; the
		// player, with no level-1 score, is tenth.
		List<OtherPlayer> friends = Enumerable.Range(1, 9).Select(i => Friend("device-full-" + i, 1, 1000 - i)).ToList();
		game.Run("send /UIRoot/LevelChooseMap/LevelChooseController ChooseLevel 1");
		AssertRows(LevelList, "ScoreLabel", friends.Select((f, i) => (i + 1) + " 玩家" + f.Id + " " + (999 - i))
			.Concat(new[] { "10 [f3f230]我 [f3f230]0" }).ToArray());
		game.Run("send LevelChooseMoudule/PreparePanel OnBack");

		friends.Add(Friend("device-full-10", 1, 10));
		game.Run("send /UIRoot/LevelChooseMap/LevelChooseController ChooseLevel 1");
		// With ten friends the player's row is the ninth and numbered 9, and the tenth friend
		// follows as 10 although its score of 10 beats the player's 0; the player still appears
		// only once.
		AssertRows(LevelList, "ScoreLabel", friends.Take(8).Select((f, i) => (i + 1) + " 玩家" + f.Id + " " + (999 - i))
			.Concat(new[] { "9 [f3f230]我 [f3f230]0", "10 玩家" + friends[9].Id + " 10" }).ToArray());
		game.Run("send LevelChooseMoudule/PreparePanel OnBack");
		// Clears again here because some tests that run after this one do not clear first.
		ClearFriends();
	}
}
