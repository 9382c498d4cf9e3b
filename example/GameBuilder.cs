/*
 * Builds the whole object tree in code, in place of scene and prefab files. Start registers the
 * dialog prefabs and the Home and LevelLoader scene builders with EngineHost, creates the four
 * persistent roots, then loads Home. Each root is made inactive, filled with components and their
 * inspector fields, and only then activated, so every script finds its references set when it
 * wakes. The builders name objects as other scripts look them up, such as txtGems for GUIManager,
 * and wire buttons to the scripts' handlers with persistent listeners.
 */
using System.IO;
using SOLVOVIK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scenes and prefabs would play: it builds the persistent objects, the Home scene
/// and the dialog prefabs in code, with the components and inspector references the scripts use.
/// </summary>
public static class GameBuilder
{
	/// <summary>Sets the data folder, registers the prefabs and the Home scene, builds the persistent objects, loads Home and runs its first frame.</summary>
	public static void Start(string dataPath)
	{
		// Creates the data folder when it is missing; an existing folder is kept as it is.
		Directory.CreateDirectory(dataPath);
		EngineHost.DataPath = dataPath;
		// Prefabs and scene builders are registered before anything loads, since UILoader pushes
		// dialogs by these prefab paths and LoadScene looks scenes up by the names given here.
		RegisterPrefabs();
		EngineHost.RegisterScene("Home", BuildHome);
		EngineHost.RegisterScene("LevelLoader", BuildGame);
		// The persistent roots are built and woken before the first scene loads, and they are kept
		// across every later scene change.
		BuildPersistent();
		SceneManager.LoadScene("Home");
		EngineHost.Step(2);
	}

	/// <summary>
	/// Makes a named child of parent; with active false it starts hidden, and it also stays hidden
	/// while any ancestor is inactive.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static Text Label(GameObject parent, string name, string text, bool active = true)
	{
		Text t = Child(parent, name, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Adds the Image, then an optional child label named Text, then the Button; a null caption
	/// adds no label, while an empty caption adds a label with no text, which Program.Screen skips.
	/// </summary>
	static Button Btn(GameObject parent, string name, string caption = null)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<Image>();
		if (caption != null) Label(go, "Text", caption);
		return go.AddComponent<Button>();
	}

	static Sprite Blank(string name) { return new Sprite { name = name }; }

	/// <summary>An object built inactive, so its scripts wake up only when every inspector field is set.</summary>
	static GameObject Root(string name, bool persistent)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		// Only persistent roots are marked to survive scene loads.
		if (persistent) Object.DontDestroyOnLoad(go);
		return go;
	}

	static void BuildPersistent()
	{
		GameObject sdk = Root("SDK", true);
		sdk.AddComponent<SDKManager>();
		// The console label sits under the SDK root and starts empty, so Screen lists it only once
		// something writes to it.
		sdk.AddComponent<Android_Call_Unity>().console = Label(sdk, "Console", string.Empty);
		// These ad unit ids are what AdsRequestHelper passes to its adapters when it makes them.
		sdk.AddComponent<ZXInterstitialAd>().adUnitId = "interstitial-unit";
		ZXRewardBasedVideoAd reward = sdk.AddComponent<ZXRewardBasedVideoAd>();
		reward.aDsType = ADsType.VerticalRewardVideoAD;
		reward.adUnitId = "reward-unit";

		GameObject analytics = Root("Analytics", true);
		analytics.AddComponent<TGTalkingData>();
		analytics.AddComponent<TGAdjust>();
		analytics.AddComponent<ThinkingGameExample>();

		GameObject gameCenter = Root("GameCenter", true);
		// AdManager must be on this object: GUIManager.CancelRevivalOption reaches it through
		// GuiEventListener.ScriptGameObjectGameCenter, which is set further down.
		gameCenter.AddComponent<AdManager>();
		gameCenter.AddComponent<LocalNotifications>();

		GameObject singletons = Root("Singletons", true);
		singletons.AddComponent<SingletonManager>();
		SoundTrigger sound = singletons.AddComponent<SoundTrigger>();
		// Two AudioSources sit on one object: the first is the music source with its clip, the
		// second plays the effect clips.
		sound.music = singletons.AddComponent<AudioSource>();
		sound.music.clip = new AudioClip { name = "music" };
		sound.effects = singletons.AddComponent<AudioSource>();
		sound.clipGemsEarned = new AudioClip { name = "gemsEarned" };
		sound.clipButtonClick = new AudioClip { name = "buttonClick" };
		singletons.AddComponent<BackButtonAction>();
		singletons.AddComponent<GuiEventListener>().ScriptGameObjectGameCenter = gameCenter;
		SkinManager skins = singletons.AddComponent<SkinManager>();
		// skins.skins is used at the size SkinManager gives it; each entry gets three named blank
		// icons, e.g. i = 1 gives skin1_BlowingBrick, skin1_CleanColor and skin1_CleanBoard.
		for (int i = 0; i < skins.skins.Length; i++)
		{
			skins.skins[i].iconBlowingBrick = Blank("skin" + i + "_BlowingBrick");
			skins.skins[i].iconCleanColor = Blank("skin" + i + "_CleanColor");
			skins.skins[i].iconCleanBoard = Blank("skin" + i + "_CleanBoard");
		}
		singletons.AddComponent<IphoneXFixer>();
		// The Revived! label starts hidden; CanvasManager.ShowRevivalMessage turns it on and,
		// through DelayExecute, off again two seconds later.
		singletons.AddComponent<CanvasManager>().revivalMessage = Label(singletons, "txtRevived", "Revived!", false).gameObject;
		singletons.AddComponent<UILoader>();
		singletons.AddComponent<LocalizationService>();

		// The roots wake in this order once every field is set, with the singletons last, after
		// the game-center object their listener points to.
		foreach (GameObject go in new[] { sdk, analytics, gameCenter, singletons }) go.SetActive(true);
	}

	/// <summary>The Home scene: Intro and ThemeOrganizerHome on the object "Home", the gem counter, the watch-ad panel, the skin button and the ZX test panel.</summary>
	public static void BuildHome()
	{
		// CanvasHome stays inactive until the last line, so Intro and ThemeOrganizerHome wake with
		// every field below already assigned.
		GameObject canvas = Root("CanvasHome", false);
		canvas.AddComponent<CanvasScaler>();
		GameObject home = Child(canvas, "Home");
		Intro intro = home.AddComponent<Intro>();
		ThemeOrganizerHome theme = home.AddComponent<ThemeOrganizerHome>();
		intro.CanvasHome = canvas;

		GameObject bigDiamond = Child(canvas, "imgBigDiamond");
		bigDiamond.transform.localPosition = new Vector3(-400f, 850f, 0f);
		// The counter is named txtGems because GUIManager finds it by that name to write the gem
		// balance; it shows 0 until then.
		Label(bigDiamond, "txtGems", "0");

		Text highScore = Label(canvas, "txtHighScore", string.Empty);
		highScore.gameObject.AddComponent<Shadow>();
		// One label serves as the high-score object of both Intro and the theme organizer, so
		// changes from either script show on it.
		intro.txtHighScore = theme.txtHighscore = highScore.gameObject;
		intro.txtLogo = Child(canvas, "txtLogo");
		Button feedback = Btn(canvas, "btnSendFeedback");
		feedback.onClick.AddPersistentListener(intro.ContactUs_Clicked);
		intro.btnSendFeedback = feedback.gameObject;
		Button fbLogin = Btn(canvas, "btnFbLogin");
		fbLogin.onClick.AddPersistentListener(intro.btnFacebookLoginClicked);
		intro.btnFbLogin = fbLogin.gameObject;
		intro.imgTopLine = Child(canvas, "imgTopLine");
		intro.imgPlusSign = Child(canvas, "imgPlusSign");
		intro.txtHealthAdvice1 = Label(canvas, "txtHealthAdvice1", "Play in moderation; too much gaming harms your health.", false).gameObject;
		intro.txtHealthAdvice2 = Label(canvas, "txtHealthAdvice2", "Plan your time and keep a healthy life.", false).gameObject;
		intro.pnlExitGame = Child(canvas, "pnlExitGame", false);
		Label(intro.pnlExitGame, "txtExit", "Quit the game?");
		intro.imgBaloonChangeMask = Child(canvas, "imgBaloonChangeMask", false);
		Label(intro.imgBaloonChangeMask, "txtBaloon", "Change your mask!");
		intro.imgDiamondObj = Child(canvas, "imgDiamond", false);
		intro.imgDiamondObj.AddComponent<Image>();

		// The welcome-gift canvas starts hidden, with its panel and overlay active inside it, so
		// turning on the canvas alone shows both.
		intro.CanvasGameMessageImage = Child(canvas, "CanvasGameMessageImage", false);
		intro.pnlGameMessageImage = Child(intro.CanvasGameMessageImage, "pnlGameMessageImage");
		Label(intro.pnlGameMessageImage, "txtWelcomeGift", "Welcome gift: 60 gems!");
		Button collect = Btn(intro.pnlGameMessageImage, "btnContinueGameMessage", "Collect");
		collect.onClick.AddPersistentListener(intro.HideWelcomeGift);
		intro.btnContinueGameMessage = collect.gameObject;
		intro.pnlGameMessageImageOverlay = Child(intro.CanvasGameMessageImage, "pnlGameMessageImageOverlay");

		theme.pnlShamanNormal = Child(canvas, "pnlShamanNormal");
		// prefabShaman is a live child of the normal shaman panel, not a registered prefab; it
		// carries ShamanRanking with hidden lookIntro and mask parts, and an Animation.
		intro.prefabShaman = Child(theme.pnlShamanNormal, "Shaman");
		ShamanRanking shaman = intro.prefabShaman.AddComponent<ShamanRanking>();
		shaman.lookIntro = Child(intro.prefabShaman, "lookIntro", false);
		shaman.txtRank = Label(intro.prefabShaman, "txtShamanRank", string.Empty);
		shaman.mask = Child(intro.prefabShaman, "mask", false);
		intro.prefabShaman.AddComponent<Animation>();
		intro.prefabFox = Child(canvas, "Fox");
		intro.pnlXpRankCircle = Child(canvas, "pnlXpRankCircle");
		// XPRankCircle gets the two empty labels txtRank and txtXp to write into.
		XPRankCircle circle = intro.pnlXpRankCircle.AddComponent<XPRankCircle>();
		circle.txtRank = Label(intro.pnlXpRankCircle, "txtRank", string.Empty);
		circle.txtXp = Label(intro.pnlXpRankCircle, "txtXp", string.Empty);

		// The theme organizer gets both the winter and the home versions of the background, button
		// holder and shaman panels, all created active.
		theme.pnlBackgroundWinter = Child(canvas, "pnlBackgroundWinter");
		theme.pnlBackgroundHome = Child(canvas, "pnlBackgroundHome");
		theme.pnlButtonHolderWinter = Child(canvas, "pnlButtonHolderWinter");
		theme.pnlButtonHolderHome = Child(canvas, "pnlButtonHolderHome");
		theme.pnlShamanWinter = Child(canvas, "pnlShamanWinter");
		theme.pnlCatSkinButton = Child(canvas, "pnlCatSkinButton");
		theme.pnlLockMask_Winter = Child(canvas, "pnlLockMask_Winter");
		theme.imgLockIcon = Child(theme.pnlLockMask_Winter, "imgLockIcon");
		theme.tabBtnGoToWinter = Btn(canvas, "tabBtnGoToWinter");
		// The winter tab's click goes to Intro, not to the theme organizer that holds the button.
		theme.tabBtnGoToWinter.onClick.AddPersistentListener(intro.BtnGoToWinterHome_Clicked);
		theme.imgWinterTheme = Child(canvas, "imgWinterTheme");
		Label(theme.imgWinterTheme, "txtNewTheme", "NEW", false);
		theme.sprShamanGhost = Child(canvas, "sprShamanGhost");
		// The skin button is built under the cat-skin panel and handed to the organizer as a
		// GameObject.
		theme.SkinSelectButton = BuildSkinButton(theme.pnlCatSkinButton);

		// Home gets its watch-ad panel, with location Home, and the ZX test panel before the
		// canvas wakes.
		BuildWatchAdPanel(canvas, "Home");
		BuildZXTestPanel(canvas);
		canvas.SetActive(true);
	}

	/// <summary>The game scene that LevelLoader opens: the board stand-in and the in-game top menu with its gem counter and watch-ad panel.</summary>
	public static void BuildGame()
	{
		// The board is added first, but CanvasGame stays inactive until the end, so
		// GameBoard.Awake runs only after the txtGems counter below exists, which
		// WriteBoostersGemsToGUI needs.
		GameObject canvas = Root("CanvasGame", false);
		Child(canvas, "Board").AddComponent<GameBoard>();
		GameObject topMenu = Child(canvas, "InGameTopMenu");
		GameObject bigDiamond = Child(topMenu, "imgBigDiamond");
		// This txtGems sits under the top menu, at a different spot than the Home one; GUIManager
		// still finds it by name.
		bigDiamond.transform.localPosition = new Vector3(300f, 900f, 0f);
		Label(bigDiamond, "txtGems", "0");
		BuildWatchAdPanel(topMenu, "InGameTopMenu");
		canvas.SetActive(true);
	}

	static GameObject BuildSkinButton(GameObject parent)
	{
		GameObject go = Child(parent, "SkinButton");
		go.AddComponent<Image>();
		SkinSelectButton button = go.AddComponent<SkinSelectButton>();
		// Both lists hold two blank sprites in the order their names show: skinSpriteList has
		// other then classic, and skinSelectedSpriteList has classic then cat.
		button.skinSpriteList = new[] { Blank("btnSkin_other"), Blank("btnSkin_classic") };
		button.skinSelectedSpriteList = new[] { Blank("skin_classic"), Blank("skin_cat") };
		button.selectedSkinObject = Child(go, "imgSelectedSkin");
		button.selectedSkinObject.AddComponent<Image>();
		// The selected-skin effect is a new prefab registered through EngineHost with no
		// components.
		button.skinSelectedEffect = EngineHost.NewPrefab("skinSelectedEffect");
		button.imgNew = Child(go, "imgNew");
		button.txtNewEn = Label(button.imgNew, "txtNewEn", "NEW").gameObject;
		// The English NEW label starts shown and the Chinese one starts hidden.
		button.txtNewCn = Label(button.imgNew, "txtNewCn", "新", false).gameObject;
		button.myLocation = SkinSelectButton.Location.HOME;
		// A tap calls btnShowSkinSelection_Clicked with false as its one argument.
		go.AddComponent<Button>().onClick.AddPersistentListener<bool>(button.btnShowSkinSelection_Clicked, false);
		return go;
	}

	/// <summary>The watch-ad panel: "Home" on the home screen, "InGameTopMenu" in the game's top menu.</summary>
	public static WatchAdPanel BuildWatchAdPanel(GameObject parent, string location)
	{
		GameObject go = Child(parent, "WatchAdPanel");
		WatchAdPanel panel = go.AddComponent<WatchAdPanel>();
		panel.MyLocation = location;
		// The Button sits on the panel root itself, so a tap anywhere on the panel calls
		// btn_ShowRewarded_Clicked, and the Canvas on the same object becomes canvasTopMenu.
		go.AddComponent<Button>().onClick.AddPersistentListener(panel.btn_ShowRewarded_Clicked);
		panel.canvasTopMenu = go.AddComponent<Canvas>();
		panel.pnlImgTvHolder = Child(go, "pnlImgTvHolder");
		// The ad-available panel, the not-available panel and the message box all start active.
		panel.pnlAdAvailable = Child(go, "pnlAdAvailable");
		Label(panel.pnlAdAvailable, "txtOffer", "Watch a video for free gems!");
		panel.pnlAdNotAvailable = Child(go, "pnlAdNotAvailable");
		panel.txtRemainingTime = Label(panel.pnlAdNotAvailable, "txtRemainingTime", string.Empty).gameObject;
		panel.messageBoxPanel = Child(go, "messageBoxPanel");
		panel.messageBoxPanel.AddComponent<Image>();
		panel.messageBoxText = Label(panel.messageBoxPanel, "messageBoxText", string.Empty).gameObject;
		// Of the panel's parts, only the diamond image starts hidden.
		panel.imgDiamondObj = Child(go, "imgDiamond", false);
		panel.imgDiamondObj.AddComponent<Image>();
		panel.imgHighlightObj = Child(go, "imgHighlight");
		panel.imgNotificationIconForAds = Child(go, "imgNotificationIconForAds");
		return panel;
	}

	static void BuildZXTestPanel(GameObject parent)
	{
		// The test panel is built inactive and turned on once its fields are set, so ZXTestAndroid
		// wakes with them; under Home it still waits for CanvasHome.
		GameObject go = Child(parent, "ZXTestPanel", false);
		ZXTestAndroid test = go.AddComponent<ZXTestAndroid>();
		// massage is the InputField that Program's type command fills by object name.
		test.massage = Child(go, "massage").AddComponent<InputField>();
		test.tips = Label(go, "tips", "Type a message, then press a send button.");
		test.ToAndroid = Btn(go, "ToAndroid", "To Android");
		test.ToUnityReward = Btn(go, "ToUnityReward", "Reward to Unity");
		test.ToUnityInterstitial = Btn(go, "ToUnityInterstitial", "Interstitial to Unity");
		// The button named active has an empty caption, so it gets a label with no text.
		test.active = Btn(go, "active", string.Empty);
		go.SetActive(true);
	}

	static void RegisterPrefabs()
	{
		// Each NewPrefab registers a template under its UIPrefabs path; UILoader.PushDialog takes
		// these paths, as GUIManager does for panelRevival.
		GameObject fail = EngineHost.NewPrefab(UIPrefabs.panelInterstitialFail);
		fail.AddComponent<Dialog>();
		Label(fail, "txtInterstitialFail", "Tap continue if the ad does not close.");
		// The continue button gets no listener here.
		Btn(fail, "BtnContinueAfterInterstitialFail", "Continue");

		GameObject policy = EngineHost.NewPrefab(UIPrefabs.panelPolicyUpdate);
		policy.AddComponent<Dialog>();
		GameObject background = Child(policy, "pnlPopupBackground");
		Label(background, "txtPolicy", "We updated our privacy policy. Please accept to continue.");
		// The accept button reuses the name BtnContinueAfterInterstitialFail, and Program.Find by
		// that name picks active matches first.
		Btn(background, "BtnContinueAfterInterstitialFail", "Accept");

		// panelInfo and panelWelcomePack are built the same way: a DialogInfo whose SetText fills
		// txtMessage, and an OK button that hides and destroys the dialog.
		foreach (string path in new[] { UIPrefabs.panelInfo, UIPrefabs.panelWelcomePack })
		{
			GameObject info = EngineHost.NewPrefab(path);
			DialogInfo dialog = info.AddComponent<DialogInfo>();
			dialog.txtMessage = Label(info, "txtMessage", string.Empty);
			Btn(info, "btnClose", "OK").onClick.AddPersistentListener(dialog.HideAndCleanUp);
		}

		GameObject skins = EngineHost.NewPrefab(UIPrefabs.panelSkinSelection);
		SkinSelect select = skins.AddComponent<SkinSelect>();
		select.btnPlay = Btn(skins, "btnPlay", "Play").gameObject;
		// The two skin buttons pass 0 and 1 to SelectSkin; btnPlay gets no listener here.
		Btn(skins, "btnSkin0", "Classic").onClick.AddPersistentListener<int>(select.SelectSkin, 0);
		Btn(skins, "btnSkin1", "Cat").onClick.AddPersistentListener<int>(select.SelectSkin, 1);
		Btn(skins, "btnClose", "Close").onClick.AddPersistentListener(select.HideAndCleanUp);

		GameObject revival = EngineHost.NewPrefab(UIPrefabs.panelRevival);
		RevivalManager popup = revival.AddComponent<RevivalManager>();
		popup.pnlRevivalItemsExplanation_OnlyRevive = Child(revival, "pnlRevivalItemsExplanation_OnlyRevive");
		Label(popup.pnlRevivalItemsExplanation_OnlyRevive, "txtOnlyRevive", "Revive and keep playing");
		popup.pnlRevivalItemsExplanation_ReviveBundle = Child(revival, "pnlRevivalItemsExplanation_ReviveBundle");
		Label(popup.pnlRevivalItemsExplanation_ReviveBundle, "txtReviveBundle", "Revive with a booster");
		popup.go_imgBoosterIcon = Child(popup.pnlRevivalItemsExplanation_ReviveBundle, "imgBoosterIcon");
		popup.go_imgBoosterIcon.AddComponent<Image>();
		// The use button has no caption; its free label, watch-ad panel and buy panel are all its
		// children and all start active.
		popup.BtnRevivalItemUse = Btn(revival, "BtnRevivalItemUse").gameObject;
		popup.txtUseFree = Label(popup.BtnRevivalItemUse, "txtUseFree", "Free").gameObject;
		popup.PnlRevivalButtonWatchAd = Child(popup.BtnRevivalItemUse, "PnlRevivalButtonWatchAd");
		Label(popup.PnlRevivalButtonWatchAd, "txtWatchAd", "Watch a video");
		popup.PnlRevivalButtonBuyRevival = Child(popup.BtnRevivalItemUse, "PnlRevivalButtonBuyRevival");
		popup.TxtRevivalButtonPrice = Label(popup.PnlRevivalButtonBuyRevival, "TxtRevivalButtonPrice", string.Empty).gameObject;
		// The rewarded message starts hidden, and the score label starts empty.
		popup.txtMessageForRewarded = Label(revival, "txtMessageForRewarded", string.Empty, false).gameObject;
		popup.txtScore = Label(revival, "txtScore", string.Empty).gameObject;
		Button close = Btn(revival, "btnCloseButton", "X");
		// The close X calls RevivalManager.CancelRevivalPopup.
		close.onClick.AddPersistentListener(popup.CancelRevivalPopup);
		popup.btnCloseButton = close.gameObject;
	}
}
