// The start's scene lists, standing in for Unity's scene files: the game's scripts of each scene on the paths the
// scripts find each other by, and the script references and arrays the scenes set. Every other object is a placeholder.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Each name is paired with the method below that adds that scene's scripts; the method is
		// passed here, not called.
		EngineHost.RegisterScene("LoginScene", LoginScene);
		EngineHost.RegisterScene("MainScene", MainScene);
	}

	// The script T on the object at path; off: the object starts inactive (a closed dialog, a hidden hand, a template).
	static T Add<T>(string path, bool off = false) where T : Component
	{
		// A path that matches no object leaves go null, and the next use of it throws, so every
		// path in this class must name an object of the scene.
		GameObject go = GameObject.Find(path);
		// With off set, the object is made inactive before its script is added, and it stays
		// inactive until some other code turns it on.
		if (off)
		{
			go.SetActive(false);
		}
		return go.AddComponent<T>();
	}

	// A list whose rows are copies of its inactive template holding the cell script T, in a grid inside the scroll view.
	static CellMgr List<T>(string path) where T : Cell
	{
		// The list's own script goes on the object at path; its scroll view, grid and template are
		// found under that same path and stored on it.
		CellMgr list = Add<CellMgr>(path);
		list.scrollView = Add<UIScrollView>(path + "/scrollView");
		list.grid = Add<UIGrid>(path + "/scrollView/grid");	// the rows scroll with their view, as in NGUI
		// The template is the only inactive part of the list, and the list keeps the template's
		// game object rather than its cell script.
		list.template = Add<T>(path + "/Cell", true).gameObject;
		return list;
	}

	static T[] Many<T>(string path, int count) where T : Component
	{
		// Paths get 1 to count appended: Many<UISprite>("Lives/Live", 5) adds to Live1 up to Live5
		// and returns the five scripts in that order.
		return Enumerable.Range(1, count).Select(i => Add<T>(path + i)).ToArray();
	}

	static void LoginScene()
	{
		// The prefix ends in a slash, so each name below is appended to it directly.
		const string ui = "/UI Root (2D)/Camera/Panel/CenterAnchor/";
		LoginServer login = Add<LoginServer>(ui + "LoginServer");
		// This one Dialog starts closed and is handed both to CompareVersion and to the Android
		// receiver.
		Dialog dialog = Add<Dialog>(ui + "LoginServer/Dialog", true);
		Add<NetLoadingBall>(ui + "LoginServer/Ball");
		Add<StartButton>(ui + "Buttons/StarButton");
		Add<StartButton>(ui + "Buttons/DeviceButton");
		Add<PlatformButton>(ui + "Buttons/PlatformButton");
		Add<ChangeButton>(ui + "Buttons/ChangeButton");
		CompareVersion version = Add<CompareVersion>(ui + "CompareVersion");
		version.dialog = dialog;
		version.load = Add<Load>(ui + "Load");
		// Both receivers go on the same object, so /TencentReceiver carries two scripts; both get
		// the LoginServer, but only the Android one gets the dialog.
		TencentAndroidReceiver android = Add<TencentAndroidReceiver>("/TencentReceiver");
		android.loginServer = login;
		android.dialog = dialog;
		Add<TencentIOSReceiver>("/TencentReceiver").loginServer = login;
		Add<PlatformLogin>("/PlatformLogin");
		Add<PayScript>("/PlatformPay");
		Add<BonusDialog>("/PlatformPay/BonusDialog", true);
		Add<PayConfirmDialog>("/PlatformPay/PayConfirmDialog", true);
	}

	static void MainScene()
	{
		// Every path below is built from these prefixes, and each prefix ends in a slash.
		const string panel = "/UIRoot/Camera/Panel/", center = panel + "CenterAnchor/", shop = center + "Shop/";
		const string prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel/", guide = "/UIRoot/GuidePanel/";
		// One Dialog and one Load serve the whole scene: MainSceneScript, AddFriendScript,
		// PreparePanel, BuyGiftDialog and each skill button all get these same two.
		Dialog dialog = Add<Dialog>(center + "Dialog", true);
		Load load = Add<Load>(center + "Load");

		// The top bar, the menu buttons' badges and the scene scripts on the panel.
		GoldInfosScript gold = Add<GoldInfosScript>(panel + "TRAnchor/GoldInfos");
		Add<DiamondInfosScript>(panel + "TopAnchor/DiamondInfo");
		// liveMgr is the Lives object itself; its children Live1 to Live5 get their sprites on the
		// next line.
		Add<LiveInfosScript>(panel + "TLAnchor/LiveInfos").liveMgr = GameObject.Find(panel + "TLAnchor/LiveInfos/Lives");
		Many<UISprite>(panel + "TLAnchor/LiveInfos/Lives/Live", 5);
		Add<MailAmountScript>(panel + "BRAnchor/MessageButton/MailAmount");
		Add<RewardAmountScript>(panel + "TLAnchor/WeekTasks/RewardAmount");
		Add<GiftAnimScript>(panel + "TLAnchor/WeekTasks/Gift");
		Add<MainScenesBtnsMgr>(panel + "BRAnchor/MainScenesBtnsMgr");
		// MainSceneScript and LocalButtonMgr both sit on the panel object itself.
		MainSceneScript main = Add<MainSceneScript>(panel);
		Add<LocalButtonMgr>(panel);
		main.dialog = dialog;
		main.load = load;
		main.autogift = Add<AutoOpenGiftDialog>(shop + "AutoOpenGiftDialog", true);
		// The chained assignment stores the same script both in module and in
		// main.mainModuleScript, so the friend buttons and AddFriend wired below can be reached
		// from either.
		MainModuleScript module = main.mainModuleScript = Add<MainModuleScript>(center + "MainModule", true);
		module.sportFriendModeButton = Add<FriendModeButtonScript>(center + "MainModule/SportFriendButton");
		module.playerFriendModeButton = Add<FriendModeButtonScript>(center + "MainModule/PlayerFriendButton");
		AddFriendScript addFriend = module.addFriendScript = Add<AddFriendScript>(center + "MainModule/AddFriend", true);
		addFriend.dialog = dialog;
		addFriend.load = load;

		// The shops and the gift dialogs.
		Add<ShopManager>(shop);
		GoldShop goldShop = Add<GoldShop>(shop + "GoldShop", true);
		// Six rows, Diamond Item1 to Item3 followed by Gold Item1 to Item3, all pointed at the one
		// GoldShop.
		foreach (GoldShopItem row in Many<GoldShopItem>(shop + "GoldShop/Contents/Grid/Diamond/Item", 3)
			.Concat(Many<GoldShopItem>(shop + "GoldShop/Contents/Grid/Gold/Item", 3)))
		{
			row.goldShop = goldShop;
		}
		GoldItemMgr goldItems = Add<GoldItemMgr>(shop + "GoldItemMgr", true);
		// goldItemPar holds the inactive GoldItem object, not its script.
		goldItems.goldItemPar = Add<GoldItem>(shop + "GoldItemMgr/GoldItem", true).gameObject;
		goldItems.bonus = Add<BonusDialog>(shop + "GoldItemMgr/BonusDialog", true);
		Add<MoneyShop>(shop + "MoneyShop", true);
		BuyLiveDialog buyLive = Add<BuyLiveDialog>(shop + "BuyLiveDialog", true);
		Many<BuyLiveItem>(shop + "BuyLiveDialog/Body/Bottom/Item", 3);
		Add<BuyLiveTimeLabel>(shop + "BuyLiveDialog/Body/Top/Lives/Labels/TimeLabel");
		Add<RoleShopNew>(shop + "RoleShopNew", true);
		Add<RoleStarShower>(shop + "RoleShopNew/In/Stars").stars = Many<UISprite>(shop + "RoleShopNew/In/Stars/Star", 5);
		Add<ShopRoleManager>(shop + "RoleShop", true);
		Many<ShopRoleHeadCell>(shop + "RoleShop/HeadButtons/Button", 3);
		Add<ShopRoleInfo>(shop + "RoleShop/CannonInfo");
		Add<ShopRoleSkillInfo>(shop + "RoleShop/Skill/SkillInfo");
		Add<ShopRolePowerInfo>(shop + "RoleShop/Skill/PowerInfo");
		Add<ShopBagCell>(shop + "Bag/Cell1");
		Add<ShopBagCellInfo>(shop + "Bag/CellInfo", true);
		BuyGiftDialog buyGift = Add<BuyGiftDialog>(shop + "BuyGiftDialog", true);
		buyGift.dialog = dialog;
		buyGift.sbDialog = Add<SureBuyDialog>(shop + "BuyGiftDialog/SureBuyDialog");
		Add<StarGiftDialog>(shop + "StarGiftDialog", true);
		Add<CannonGiftDialog>(shop + "CannonGiftDialog", true);
		Add<FirstPayBundle>(shop + "FirstPayBundle", true);
		Add<GiftConfirmDialog>(shop + "GiftConfirmDialog", true);
		NewbeeGiftMgr newbee = Add<NewbeeGiftMgr>(center + "NewbeeGift", true);
		// Unlike the list templates, both NewbeeItem objects are added without off and stay
		// active.
		newbee.newbeeItemPre = Add<NewbeeItem>(center + "NewbeeGift/Body/Item");
		NewbeeGiftFreeMgr free = Add<NewbeeGiftFreeMgr>(center + "NewbeeGift/Body/FreeGift");
		free.newbeeItemPre = Add<NewbeeItem>(center + "NewbeeGift/Body/FreeGift/Body/Item");
		// freegift receives the free gift's game object, while the free gift's script keeps its
		// own item.
		newbee.freegift = free.gameObject;

		// The other dialogs and panels of the centre.
		FriendPanel friends = Add<FriendPanel>(center + "FriendPanel", true);
		// List builds FriendPanel/body/List with its scroll view, grid and inactive Cell template,
		// and the panel keeps the resulting CellMgr.
		friends.cellMgr = List<FriendStarCell>(center + "FriendPanel/body/List");
		Add<AddFriendPanel>(center + "FriendPanel/body/AddFriend", true);
		Add<MessagePanel>(center + "MessagePanel", true).cellMgr = List<MessageCell>(center + "MessagePanel/body/List");
		Add<WarnDialog>(center + "WarnDialog", true);
		Add<StarsBonusMgr>(center + "StarsBonus", true);
		Add<StarBonus>(center + "StarsBonus/Body/Bonus1");
		Add<DailyLoginMgr>(center + "DailyLogin", true);
		Add<EverydayBonus>(center + "DailyLogin/Body/Bonus1");
		Add<TurntableMgr>(center + "Turntable", true);
		Add<ClockScript>(center + "Turntable/Body/Clock");
		Add<WeekTasksMgr>(center + "WeekTasks", true);
		Add<BonusAnimMgr>(center + "BonusAnimMgr");
		Add<BossMovePath>(center + "BossPanel/BossMovePath");

		// The level map, the prepare panel and the tutorial.
		Add<LevelChooseController>("/UIRoot/LevelChooseMap/LevelChooseController");
		PreparePanel prepared = Add<PreparePanel>(prepare, true);
		prepared.dialog = dialog;
		prepared.load = load;
		prepared.buyLiveDialog = buyLive;
		prepared.stars = Many<UISprite>(prepare + "Body/Stars/Star", 3);
		// Four buttons, SkillButton1 to SkillButton4; the loop below reaches them through the
		// array just stored.
		prepared.skillButton = Many<SkillButton>(prepare + "Body/ObjButtons/SkillButton", 4);
		foreach (SkillButton button in prepared.skillButton)
		{
			button.dialog = dialog;
			button.load = load;
			button.goldInfos = gold;
			// The label is looked up under each button's own transform, so every button gets its
			// own label.
			button.lockLabel = button.transform.Find("lockSprite/Label").GetComponent<UILabel>();
		}
		// The play button gets no script; only its transform is kept.
		prepared.playButtonTransform = GameObject.Find(prepare + "Body/PlayButton").transform;
		prepared.shieldPlayButton = Add<ShieldPlayButton>(prepare + "Body/ShieldPlayButton");
		prepared.helpObj = Add<SkillInfoMgr>(prepare + "Body/SkillInfoMgr", true).gameObject;
		Add<LevelFriendPanel>(prepare + "Body/LevelFriendPanel").cellMgr = List<LevelFriendCell>(prepare + "Body/LevelFriendPanel/List");
		// Prop1 is tied to the PropInfo panel, which starts hidden.
		Add<Prop>(prepare + "Body/Props/Prop1").propInfo = Add<PropInfo>(prepare + "Body/PropInfo", true);
		Add<MainSceneGuide>(guide);
		// These objects get no script and are only hidden, after MainSceneGuide has already been
		// added to the guide panel.
		foreach (string hidden in new[] { guide + "Hand", guide + "Talking", guide + "WeekTaskGuide", guide + "GuideButton",
			guide + "MaskCamera", "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/Hand" })
		{
			GameObject.Find(hidden).SetActive(false);
		}

		// New objects, as the scene brings its own: a path lookup would find the ones kept from the last load.
		new GameObject("HeartBeat").AddComponent<HeartBeat>();
		new GameObject("LogUploader").AddComponent<LogUploader>();
	}
}
