using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Reward and widget views; the image downloader and its cache.
[Collection("game")]
public class WidgetTests
{
	const string Center = "/UIRoot/Camera/Panel/CenterAnchor/";
	readonly Game game;

	public WidgetTests(Game game)
	{
		this.game = game;
	}

	// A copy of the scene's object at path, not started yet.
	static T Copy<T>(string path) where T : Component
	{
		// Instantiate returns an Object, so it is cast to GameObject before taking the component.
		// The copy has no parent.
		return ((GameObject)UnityEngine.Object.Instantiate(GameObject.Find(path))).GetComponent<T>();
	}

	[Fact]
	public void ClockDigitsRoleStarsAndRewardItems()
	{
		ClockScript clock = Game.Find<ClockScript>(Center + "Turntable/Body/Clock");
		// The arguments 2 and 47 fill one minutes digit with 2 and two seconds digits with 4 and
		// 7.
		game.Run("send " + Center + "Turntable/Body/Clock Refresh 2 47");
		Assert.Equal(new[] { "2", "4", "7" }, new[] { clock.minutesSprite, clock.seconds1Sprite, clock.seconds2Sprite }.Select(s => s.spriteName));
		RoleStarShower shower = Game.Find<RoleStarShower>(Center + "Shop/RoleShopNew/In/Stars");
		game.Run("send " + Center + "Shop/RoleShopNew/In/Stars ShowStars 3");
		// ShowStars 3 lights the first three of five stars and greys the rest.
		Assert.Equal(new[] { "星级", "星级", "星级", "星级灰", "星级灰" }, shower.stars.Select(s => s.spriteName));

		// The reward dialogs set the item and amount before the rows start.
		EverydayBonus daily = Copy<EverydayBonus>(Center + "DailyLogin/Body/Bonus1");
		daily.ItemId = 21;
		daily.Amount = 2;
		StarBonus star = Copy<StarBonus>(Center + "StarsBonus/Body/Bonus1");
		star.ItemId = 24;
		star.Amount = 3;
		// Lets both copies start and read the fields set above.
		game.Run("wait 0.1");
		Assert.Equal(new[] { "瞄准镜", "skill11", "2" }, new[] { daily.nameLabel.text, daily.sprite.spriteName, daily.numberLabel.text });
		// StarBonus prefixes its count with "x ", while EverydayBonus shows the bare number.
		Assert.Equal(new[] { "积分加成", "skill14", "x 3" }, new[] { star.nameLabel.text, star.sprite.spriteName, star.numberLabel.text });
		UnityEngine.Object.Destroy(daily.gameObject);
		UnityEngine.Object.Destroy(star.gameObject);
	}

	[Fact]
	public void LoadingBallJumpsSixtyUpAndBackThenCallsBack()
	{
		GameObject go = new GameObject("WidgetBall");
		go.transform.localPosition = new Vector3(10, 20, 0);
		NetLoadingBall ball = go.AddComponent<NetLoadingBall>();
		game.Run("wait 0.1");
		bool done = false;
		float top = 0, least = 1;
		// The poll records the highest y and the smallest x scale seen while the move runs.
		ball.Move(() => done = true);
		Assert.True(game.WaitUntil(() =>
		{
			top = Math.Max(top, go.transform.localPosition.y);
			least = Math.Min(least, go.transform.localScale.x);
			return done;
		}, 2));
		// Starting at y 20, the ball rises 60 to 80 and shrinks to 0.6. It then ends at its start
		// position and full scale.
		Assert.Equal(80f, top, 3);
		Assert.Equal(0.6f, least, 3);
		Assert.Equal(new Vector3(10, 20, 0), go.transform.localPosition);
		Assert.Equal(Vector3.one, go.transform.localScale);
		// TweenUtil replaces a running scale tween unless told to keep it.
		TweenUtil.AddTweenScale(go, Vector3.one, Vector3.zero, 1, null);
		// Passing false keeps the first tween, so two TweenScale components exist.
		TweenUtil.AddTweenScale(go, Vector3.one, Vector3.zero, 1, null, false);
		game.Run("wait 0.05");
		Assert.Equal(2, go.GetComponents<TweenScale>().Length);
		UnityEngine.Object.Destroy(go);
	}

	static byte[] Bytes(UITexture texture)
	{
		// Gives the texture's image as PNG bytes for comparing with the bytes written to files.
		return ((Texture2D)texture.mainTexture).EncodeToPNG();
	}

	[Fact]
	public void ImagesAreDownloadedCachedAndGifsHandedToAndroid()
	{
		// served holds the source files. cache is the folder the downloader writes to, using the
		// name passed as LoadImage's second argument.
		string served = Path.Combine(Application.persistentDataPath, "served"), cache = Application.persistentDataPath + "/ImageCache/";
		Directory.CreateDirectory(served);
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2 }, gif = Encoding.ASCII.GetBytes("GIF89a frames");
		File.WriteAllBytes(Path.Combine(served, "a.png"), png);
		File.WriteAllBytes(Path.Combine(served, "b.gif"), gif);
		// One texture for each LoadImage call below.
		UITexture[] textures = Enumerable.Range(0, 4).Select(i => new GameObject("WidgetTexture").AddComponent<UITexture>()).ToArray();
		string log = MainLog.During(() =>
		{
			ImageDownloader.INSTANCE.LoadImage("file://" + served + "/a.png", "w1.png", textures[0]);
			Assert.True(game.WaitUntil(() => textures[0].mainTexture != null, 3));
			// The same name again comes from the cache, whatever the url.
			ImageDownloader.INSTANCE.LoadImage("file://" + served + "/gone.png", "w1.png", textures[1]);
			ImageDownloader.INSTANCE.LoadImage("file://" + served + "/b.gif", "w2.png", textures[2]);
			// gone.png was never written, so this download fails.
			ImageDownloader.INSTANCE.LoadImage("file://" + served + "/gone.png", "w3.png", textures[3]);
			Assert.True(game.WaitUntil(() => textures[1].mainTexture != null && textures[2].mainTexture != null, 3));
			// Gives the failing download time to log before the captured log is read.
			game.Run("wait 0.2");
		});
		Assert.Equal(png, Bytes(textures[0]));
		Assert.Equal(png, File.ReadAllBytes(cache + "w1.png"));
		Assert.Equal(png, Bytes(textures[1]));
		// A GIF is written to the cache and converted there by the Android side, then loaded from it.
		Assert.Contains("gifConvertPng(" + cache + "w2.png)", log);
		Assert.Equal(gif, Bytes(textures[2]));
		// A failed download leaves the texture and the cache alone.
		Assert.Contains("DownloadImage has exception", log);
		Assert.Null(textures[3].mainTexture);
		Assert.False(File.Exists(cache + "w3.png"));
		// Removes the created textures so the scene is left as found.
		foreach (UITexture texture in textures)
		{
			UnityEngine.Object.Destroy(texture.gameObject);
		}
	}
}
