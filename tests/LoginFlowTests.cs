/*
 * Checks the start-up steps beyond the first login: version comparison, the big-version download
 * and the data sync inside LoginServer, the resource update of CompareVersion against a second
 * server on a free port, and the platform sign-in buttons and receivers. Components are added by
 * hand to objects the tests create, and LoginServer's private methods are reached by reflection
 * through Call. All three tests share one running game through the "game" collection, so each one
 * puts back in finally what it changed: the Player singleton and its saved data, PlayerPrefs keys,
 * the server port, and files under persistentDataPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

// The start beyond the first login, the update check, the platform sign-in.
[Collection("game")]
public class LoginFlowTests
{
	const string DialogPath = "/UIRoot/Camera/Panel/CenterAnchor/Dialog";
	readonly Game game;

	public LoginFlowTests(Game game)
	{
		this.game = game;
	}

	// LoginScene is gone, so the steps of LoginServer the start runs after AUTH are run on a LoginServer of the
	// test's own: the big-version download (a broken archive keeps the shipped version and tables; a good one is
	// unpacked inside persistentDataPath only), then LOGIN with the local data newer (SYCNDATA sends it) and with the
	// server's data newer (the player is reloaded from it).
	[Fact]
	public void BigVersionUpdateAndDataSyncBothWays()
	{
		// By these cases CheckVersion gives 2 when the second argument is newer in its last part,
		// 1 when it is newer in its middle part (1.0.9 to 1.1.0), 3 when the second is older, and
		// 0 when both are equal.
		Assert.Equal(2, VersionController.CheckVersion("1.0.0", "1.0.1"));
		Assert.Equal(1, VersionController.CheckVersion("1.0.9", "1.1.0"));
		Assert.Equal(3, VersionController.CheckVersion("1.0.1", "1.0.0"));
		Assert.Equal(0, VersionController.CheckVersion("1.0.0", "1.0.0"));

		Player player = Player.Instance;
		string dir = Application.persistentDataPath, zip = Path.GetTempFileName(), broken = Path.GetTempFileName();
		// A deterministic zip of 8192 random bytes, then cut to its first 4096 bytes: the entry
		// header survives, but the rest of its data and the zip's closing directory do not, so
		// unpacking it has to fail.
		using (ZipOutputStream z = new ZipOutputStream(File.Create(broken)))
		{
			z.PutNextEntry(new ZipEntry("stage-configs/s2.xml"));
			byte[] noise = new byte[8192];
			new System.Random(1).NextBytes(noise);
			z.Write(noise, 0, noise.Length);
		}
		File.WriteAllBytes(broken, File.ReadAllBytes(broken).Take(4096).ToArray());
		// The second entry's name climbs out of the target folder with .., and the assertions
		// below check that it is never written outside persistentDataPath.
		using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
		{
			foreach (string name in new[] { "stage-configs/s1.xml", "../escaped-net-tests.txt" })
			{
				z.PutNextEntry(new ZipEntry(name));
				z.Write(new byte[] { 60, 120, 47, 62 }, 0, 4);
			}
		}
		LoginServer login = new GameObject("LoginServerTest").AddComponent<LoginServer>();
		// Lets a frame pass so the new LoginServer has started before its methods are called.
		game.Run("wait 0.1");
		// Baselines: the server log also holds lines from earlier tests, so the checks compare
		// counts against these.
		int gold = player.Gold, syncs = game.ServerCount("HTTP SYCNDATA player " + player.Id), tcpLogins = game.ServerCount("TCP LOGIN player " + player.Id);
		Map<string, object> param = new Map<string, object> { { "deviceId", player.deviceId } };
		Dictionary<string, object> auth = new Dictionary<string, object> { { "gameAuth", player.Auth }, { "version", "1.0.1" }, { "url", "file://" + zip } };
		try
		{
			player.Gold = 4321;
			// Local data marked newer than the server's, with changed gold, so each Downloader run
			// has to end in a SYCNDATA.
			player.DataVersion = 999;
			auth["url"] = "file://" + broken;
			login.StartCoroutine((IEnumerator)Call(login, "Downloader", param, auth));
			Assert.True(game.WaitUntil(() => game.ServerCount("HTTP SYCNDATA player " + player.Id) > syncs, 10), "no SYCNDATA");
			Assert.Equal(ResourcesMgr.Instance.Version, VersionController.GetVersion());
			Assert.False(Directory.Exists(dir + "/stage-configs"));
			syncs = game.ServerCount("HTTP SYCNDATA player " + player.Id);
			// 1000 keeps the local data newer than the 999 just sent, so the second run syncs
			// again.
			player.DataVersion = 1000;
			auth["url"] = "file://" + zip;
			login.StartCoroutine((IEnumerator)Call(login, "Downloader", param, auth));
			Assert.True(game.WaitUntil(() => game.ServerCount("HTTP SYCNDATA player " + player.Id) > syncs, 10), "no SYCNDATA");
			Assert.Equal("1.0.1", VersionController.GetVersion());
			Assert.True(File.Exists(dir + "/stage-configs/s1.xml"));
			Assert.False(File.Exists(dir + "/../escaped-net-tests.txt"));
			Assert.False(File.Exists(dir + "/downloader.zip"));

			player.Gold = gold;
			// Now the local data is older (5) and holds the original gold, so Login has to reload
			// the player from the server, which still has the 4321 synced above.
			player.DataVersion = 5;
			Call(login, "Login", param, auth);
			Assert.True(game.WaitUntil(() => Player.Instance != player, 10), "not reloaded");
			Assert.Equal(4321, Player.Instance.Gold);
			Assert.True(Player.Instance.IsLogined && Player.Instance.Id == player.Id);
			// Each LOGIN starts a TCP session on a thread of its own: all three are over before the next test.
			game.WaitUntil(() => game.ServerCount("TCP LOGIN player " + player.Id) >= tcpLogins + 3, 5);
			// Taking the lock and releasing it at once blocks until the last TCP session has let
			// go of it.
			lock (NetHelp.TcpSessionLock)
			{
			}
		}
		finally
		{
			// Puts the original Player back into the singleton that Login replaced, then saves it
			// with DataVersion 1000 so the stored data matches.
			typeof(Player).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, player);
			player.Gold = gold;
			player.DataVersion = 1000;
			player.SaveData();
			VersionController.DeleteVersionResources();
			File.Delete(zip);
			File.Delete(broken);
			UnityEngine.Object.Destroy(login.gameObject);
		}
	}

	static object Call(object target, string method, params object[] args)
	{
		// Reflection finds only a non-overloaded private instance method by this name; for
		// Downloader the return value is the iterator that the caller hands to StartCoroutine.
		return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
	}

	// CompareVersion against a server with resource version 1.2: asks, downloads and unpacks the zips of 1.1 and 1.2,
	// says so.
	[Fact]
	public void ResourceUpdateIsAskedDownloadedAndUnpacked()
	{
		int port = NetHelp.FreePort();
		// A second server on a free port, offering resource version 1.2.
		Process server = NetHelp.StartServer(port, "resource=1.2");
		string before = PlayerPrefs.GetString("ResourceVersion"), dir = Application.persistentDataPath;
		GameObject go = new GameObject("CompareVersionTest");
		try
		{
			// The port is switched before the component is added; the finally puts back the game's
			// port and reloads the server setting from it.
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
			CompareVersion check = go.AddComponent<CompareVersion>();
			// The component gets its dialog and load screen assigned by hand from the running
			// scene.
			check.dialog = Game.Find<Dialog>(DialogPath);
			check.load = Game.Find<Load>("/UIRoot/Camera/Panel/CenterAnchor/Load");
			Assert.True(game.ShowsWithin(DialogPath, "检测到资源更新", 5), game.Run("show " + DialogPath));
			game.Run("send " + DialogPath + " OnOk");
			Assert.True(game.ShowsWithin(DialogPath, "游戏更新成功", 5), game.Run("show " + DialogPath));
			game.Run("send " + DialogPath + " OnOk");
			// Both PlayerPrefs and resource.txt end up with the new version string, and the
			// downloaded version1.1.zip is left on disk.
			Assert.Equal("resource-version:1.2", PlayerPrefs.GetString("ResourceVersion"));
			Assert.Equal("resource-version:1.2", File.ReadAllText(dir + "/resource.txt").Trim());
			Assert.True(File.Exists(dir + "/version1.1.zip"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", game.Port.ToString());
			CommandExecutor.LoadServerSetting();
			PlayerPrefs.SetString("ResourceVersion", before);
			UnityEngine.Object.Destroy(go);
			server.Kill();
			File.Delete(dir + "/resource.txt");
			File.Delete(dir + "/version1.1.zip");
			File.Delete(dir + "/version1.2.zip");
		}
	}

	// The sign-in button asks the platform's service; its answer (Android JSON or iOS "token,openid") is kept on
	// the player and in PlayerPrefs, a broken answer shows the failure; the change button shows the choice again.
	[Fact]
	public void PlatformSignInIsKeptAndChangeButtonShowsTheChoice()
	{
		Player player = Player.Instance;
		string[] kept = { player.PlatformId, player.AccessToken, player.PayToken, player.Pf, player.PfKey };
		// The receiver is named TencentReceiver because the send commands below address it by that
		// path.
		GameObject receiver = new GameObject("TencentReceiver"), buttons = GameObject.Find("/UI Root (2D)/Camera/Panel/CenterAnchor/Buttons");
		receiver.AddComponent<TencentAndroidReceiver>().dialog = Game.Find<Dialog>(DialogPath);
		receiver.AddComponent<TencentIOSReceiver>();
		GameObject platform = GameObject.Find("/UI Root (2D)/Camera/Panel/CenterAnchor/Buttons/PlatformButton");
		platform.AddComponent<PlatformButton>();
		buttons.transform.Find("ChangeButton").gameObject.AddComponent<ChangeButton>();
		Transform device = buttons.transform.Find("DeviceButton");
		try
		{
			game.Run("wait 0.1");
			// The platform call surfaces as a console line, which is matched here.
			using (ConsoleCapture console = new ConsoleCapture())
			{
				platform.GetComponent<PlatformButton>().Login();
				Assert.Contains("currentActivity.Call Login(", console.Text);
			}
			// An Android JSON answer fills the five sign-in fields on the player and the five
			// PlayerPrefs keys of the same names.
			game.Run("send /TencentReceiver LoginMessage {\"openid\":\"o1\",\"access_token\":\"a1\",\"pay_token\":\"p1\",\"pf\":\"pf1\",\"pfkey\":\"k1\"}");
			Assert.Equal(new[] { "o1", "a1", "p1", "pf1", "k1" }, new[] { player.PlatformId, player.AccessToken, player.PayToken, player.Pf, player.PfKey });
			Assert.Equal(new[] { "o1", "a1", "p1", "pf1", "k1" }, new[] { "openid", "access_token", "pay_token", "pf", "pfkey" }.Select(k => PlayerPrefs.GetString(k)));
			// The next start's player takes the kept sign-in, and AUTH sends its token.
			FieldInfo instance = typeof(Player).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
			// Clearing the singleton field makes Player.Instance build a new player, as at the
			// next start; the original goes straight back.
			instance.SetValue(null, null);
			Player next = Player.Instance;
			instance.SetValue(null, player);
			// The new player takes the kept sign-in: PlatformAuth is the access token a1, and
			// IsCache is true.
			Assert.Equal(new object[] { "o1", "a1", "p1", "pf1", "k1", true }, new object[] { next.PlatformId, next.PlatformAuth, next.PayToken, next.Pf, next.PfKey, next.IsCache });
			// The iOS answer is token then openid, so a2,o2 sets openid o2 and stores token a2.
			game.Run("send /TencentReceiver DidLogin a2,o2");
			Assert.Equal("o2", player.PlatformId);
			Assert.Equal("a2", PlayerPrefs.GetString("access_token"));
			// A JSON answer with only openid counts as broken and shows the failure dialog.
			game.Run("send /TencentReceiver LoginMessage {\"openid\":\"o3\"}");
			Assert.True(game.ShowsWithin(DialogPath, "QQ 拉取信息失败", 1));
			game.Run("send " + DialogPath + " OnOk");

			platform.SetActive(false);
			device.gameObject.SetActive(false);
			// The path is quoted because it contains spaces.
			game.Run("send \"/UI Root (2D)/Camera/Panel/CenterAnchor/Buttons/ChangeButton\" OnClick");
			Assert.True(platform.activeSelf && device.gameObject.activeSelf, "choice buttons hidden");
			Assert.False(buttons.transform.Find("ChangeButton").gameObject.activeSelf || buttons.transform.Find("StarButton").gameObject.activeSelf);
			// The change button also moves the two choice buttons to these local heights.
			Assert.Equal(new[] { -278f, -408f }, new[] { platform.transform.localPosition.y, device.localPosition.y });
		}
		finally
		{
			player.PlatformId = kept[0];
			player.AccessToken = kept[1];
			player.PayToken = kept[2];
			player.Pf = kept[3];
			player.PfKey = kept[4];
			// The keys are set to empty strings rather than deleted.
			foreach (string key in new[] { "openid", "access_token", "pay_token", "pf", "pfkey" })
			{
				PlayerPrefs.SetString(key, "");
			}
			UnityEngine.Object.Destroy(receiver);
			UnityEngine.Object.Destroy(GameObject.Find("/UI Root (2D)"));
			UnityEngine.Object.Destroy(GameObject.Find("/PlatformLogin"));
		}
	}
}
