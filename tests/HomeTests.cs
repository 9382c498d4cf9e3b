/*
 * Checks the Home scene: what Start shows from saved preferences, where the consent gate and a
 * saved game send the player, high-score merging, theme and skin switching, the welcome gift,
 * Facebook and message dialogs, outgoing links, and some debug panels. Home seeds a returning
 * player who has finished the tutorial, already received the welcome gift and has the welcome pack
 * as the active offer. The helpers find objects by name or path through Program.Find, read the
 * active scene and count live panelInfo dialogs. Scene changes are checked after a short wait, as
 * in ReloadHome and the consent test.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class HomeTests : World
{
	/// <summary>
	/// PlayerPrefs keys that hold a high score until Start merges it into the saved preferences.
	/// </summary>
	const string Classic = Constants.PlayerPrefKey.TempHighScore_Classic, Winter = Constants.PlayerPrefKey.TempHighScore_Winter;

	// A returning player with the gift and the welcome pack behind them.
	void Home(Action<UserPref> change = null)
	{
		Save(p => { p.TutorialPlayed = true; p.WelcomeGiftGiven = true; p.ActiveOfferPack = "WelcomePack"; if (change != null) change(p); });
		Start();
	}

	static GameObject Obj(string name) { return Program.Find(name); }

	/// <summary>
	/// A missing object counts as hidden, and activeInHierarchy also treats an object under an
	/// inactive parent as hidden.
	/// </summary>
	static bool Shown(string name) { GameObject g = Obj(name); return g != null && g.activeInHierarchy; }

	static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// Counts every object named panelInfo, so a second dialog opened on top of the first would
	/// show up here.
	/// </summary>
	static GameObject[] Panels { get { return EngineHost.Objects.Where(g => g.name == "panelInfo").ToArray(); } }

	string GameFile { get { return Path.Combine(Data, "GameInProgress.xml"); } }

	/// <summary>
	/// The short wait gives the scene load time to finish before the test looks at objects.
	/// </summary>
	static void ReloadHome() { SceneManager.LoadScene("Home"); Run("wait 0.1"); }

	[Fact]
	public void StartFillsHome()
	{
		// A 1536 × 2048 screen has a width-to-height ratio of 0.75, which is the canvas match
		// value expected below.
		EngineHost.SetScreen(1536, 2048);
		Save(p => { p.TutorialPlayed = true; p.ShamanRank = 4; p.CurrentXP = 50; p.Gems = 7; p.UserHighScore = 300; });
		Start();
		Assert.Equal(0.75f, Obj("CanvasHome").GetComponent<CanvasScaler>().matchWidthOrHeight);
		string screen = Run("screen");
		foreach (string s in new[] { "txtGems: 7", "txtRank: 4", "txtXp: 50 XP", "txtHighScore: Best Score: 300", "txtHealthAdvice1", "txtHealthAdvice2", "panelWelcomePack/txtMessage" })
			Assert.Contains(s, screen);
		Assert.False(Shown("imgPlusSign") || Shown("CanvasGameMessageImage"));
		// With no exit panel involved, Escape on Home asks the engine to quit.
		Run("key Escape");
		Assert.True(EngineHost.QuitRequested);
	}

	/// <summary>
	/// A player in the GDPR area (1) with consent still undecided (-1) is shown the policy dialog
	/// before the saved game loads. With consent given, or outside that area, the game goes
	/// straight to LevelLoader. Either way the saved file ends up read into SavedGameInProgress and
	/// deleted.
	/// </summary>
	[Theory]
	[InlineData(1, -1, true)]
	[InlineData(1, 1, false)]
	[InlineData(0, -1, false)]
	public void ConsentGateBeforeSavedGame(int area, int consent, bool dialog)
	{
		Save(p => { p.TutorialPlayed = true; p.isGDPRArea = area; p.consentGiven = consent; });
		File.WriteAllText(GameFile, "<SavedGame />");
		Start();
		Assert.Equal(dialog ? "Home" : "LevelLoader", Scene);
		// The saved-game file stays on disk while the dialog waits, so accepting can still load
		// it.
		Assert.Equal(dialog, File.Exists(GameFile));
		if (dialog)
		{
			Assert.True(Shown("panelPolicyUpdate"));
			Run("click panelPolicyUpdate/pnlPopupBackground/BtnContinueAfterInterstitialFail");
			Assert.Equal(1, Saved.consentGiven);
			Assert.False(Shown("panelPolicyUpdate"));
			Run("wait 0.1");
			Assert.Equal("LevelLoader", Scene);
			Assert.False(File.Exists(GameFile));
		}
		Assert.Equal(SceneCommandEnum.LoadGameSingle, GameData.SingleInstance.CurrentSceneCommand.Command);
		Assert.NotNull(GameData.SingleInstance.SavedGameInProgress);
	}

	/// <summary>
	/// The classic temp score of 900 beats the saved 500, so it is merged and its key deleted. The
	/// winter temp score of 300 loses to 500, so the saved score stays and the key is left in
	/// PlayerPrefs.
	/// </summary>
	[Fact]
	public void TempHighScoresMergeOnlyWhenHigher()
	{
		Save(p => { p.TutorialPlayed = true; p.UserHighScore = 500; p.UserHighScore_Winter = 500; });
		PlayerPrefs.SetInt(Classic, 900);
		PlayerPrefs.SetInt(Winter, 300);
		Start();
		Assert.Equal(900, Saved.UserHighScore);
		Assert.Equal(500, Saved.UserHighScore_Winter);
		Assert.False(PlayerPrefs.HasKey(Classic));
		Assert.True(PlayerPrefs.HasKey(Winter));
		Assert.Contains("Best Score: 900", Run("screen"));
	}

	[Fact]
	public void TempHighScoreKeptWhenSaveFails()
	{
		Save(p => { p.TutorialPlayed = true; p.WinterVersionUnlocked_BackwardCompatibility = 2; p.ActiveOfferPack = "WelcomePack"; });
		PlayerPrefs.SetInt(Classic, 900);
		Assert.True(Pref.TutorialPlayed);
		string file = Path.Combine(Data, "UserPref.xml");
		File.Delete(file);
		Directory.CreateDirectory(file); // every later save throws
		// Start is expected to survive the failing saves: it logs the exception, still shows Home
		// and leaves the classic temp score in PlayerPrefs.
		Start(tutorialPlayed: false);
		Assert.Equal("Home", Scene);
		Assert.True(Logged("Exception: UnauthorizedAccessException"));
		Assert.True(PlayerPrefs.HasKey(Classic));
	}

	[Theory]
	[InlineData("BtnPlay_Clicked", SceneCommandEnum.LoadGameSingle, GameModeEnum.Normal, 1)]
	[InlineData("BtnPlayWinter_Clicked", SceneCommandEnum.LoadGameSingle, GameModeEnum.Normal, 1)]
	[InlineData("BtnPlayTimeBased_Clicked", SceneCommandEnum.LoadGameSingle, GameModeEnum.TimeBased, 1)]
	[InlineData("BtnPlayMoveBased_Clicked", SceneCommandEnum.LoadGameSingle, GameModeEnum.MoveBased, 0)]
	[InlineData("BtnPlayChallengeLevels_Clicked", SceneCommandEnum.LoadLevelChallenge, GameModeEnum.Normal, 0)]
	[InlineData("BtnChallenge_Clicked", SceneCommandEnum.LoadChallengeHome, GameModeEnum.Normal, 0)]
	[InlineData("BtnSettingsClicked", SceneCommandEnum.LoadSettings, GameModeEnum.Normal, 0)]
	[InlineData("BtnPlayTutorial_Clicked", SceneCommandEnum.LoadGameSingle, GameModeEnum.Normal, 0)]
	public void PlayButtons(string method, SceneCommandEnum command, GameModeEnum mode, int notifications)
	{
		Home();
		// Only the difference is compared, so notifications scheduled during Start are not
		// counted.
		int before = LocalNotifications.ScheduleCalls;
		// Non-null challenge data lets the test see which buttons clear it: only those that load a
		// single game or a challenge level do.
		GameData.SingleInstance.CurrentChallengeData = new ChallengeData();
		Run("Home " + method);
		Assert.Equal("LevelLoader", Scene);
		Assert.Equal(command, GameData.SingleInstance.CurrentSceneCommand.Command);
		Assert.Equal(mode, GameData.SingleInstance.GameMode);
		Assert.Equal(notifications, LocalNotifications.ScheduleCalls - before);
		Assert.Equal(command == SceneCommandEnum.LoadGameSingle || command == SceneCommandEnum.LoadLevelChallenge, GameData.SingleInstance.CurrentChallengeData == null);
		Assert.Equal(method == "BtnSettingsClicked" ? "Home" : null, GameData.SingleInstance.RedirectedFrom);
		Assert.Equal(method == "BtnPlayTutorial_Clicked", GameData.SingleInstance.TutorialMode);
		Assert.Equal(method == "BtnPlayWinter_Clicked", Saved.winterThemeUsed);
	}

	/// <summary>
	/// A stored value of 0 is undecided and is settled from the rank: rank 2 becomes 1 (locked) and
	/// rank 3 becomes 2 (unlocked). A stored 1 unlocks only from rank 15 (14 stays locked), and a
	/// stored 2 is unlocked whatever the rank.
	/// </summary>
	[Theory]
	[InlineData(2, 0, 1, false)]
	[InlineData(3, 0, 2, true)]
	[InlineData(14, 1, 1, false)]
	[InlineData(15, 1, 1, true)]
	[InlineData(2, 2, 2, true)]
	public void WinterUnlock(int rank, int value, int decided, bool unlocked)
	{
		Home(p => { p.ShamanRank = rank; p.WinterVersionUnlocked_BackwardCompatibility = value; });
		Assert.Equal(decided, Saved.WinterVersionUnlocked_BackwardCompatibility);
		Assert.Equal(!unlocked, Shown("pnlLockMask_Winter"));
		Run("click tabBtnGoToWinter");
		Assert.Equal(unlocked ? "winter" : "", Saved.CurrentActiveTheme);
		Assert.Equal(unlocked, Shown("pnlBackgroundWinter"));
		// From here on the tab is locked, so the theme stays empty and the click animates the lock
		// icon with iTween, enlarged past 1.5 after 0.9 s.
		if (unlocked) return;
		Run("wait 0.9");
		GameObject icon = Obj("imgLockIcon");
		Assert.True(icon.transform.localScale.x > 1.5f);
		Assert.NotNull(icon.GetComponent<iTween>());
	}

	[Fact]
	public void WinterThemeAndSkinRestore()
	{
		// Rank 15 unlocks winter, so the new-theme badge shows and its image pulses.
		Home(p => { p.ShamanRank = 15; p.selectedSkinIndex = 1; p.UserHighScore = 100; p.UserHighScore_Winter = 200; });
		Assert.True(Shown("txtNewTheme"));
		Run("wait 0.3");
		Assert.NotEqual(1f, Obj("imgWinterTheme").transform.localScale.x);
		Run("click tabBtnGoToWinter");
		string screen = Run("screen");
		Assert.Contains("Best Score: 200", screen);
		Assert.DoesNotContain("txtShamanRank", screen);
		Assert.True(Shown("pnlBackgroundWinter") && Shown("pnlButtonHolderWinter") && Shown("pnlShamanWinter"));
		Assert.False(Shown("pnlBackgroundHome") || Shown("pnlButtonHolderHome") || Shown("pnlCatSkinButton"));
		// Winter forces skin 0 and keeps the earlier choice in
		// selectedSkinIndex_PreviousSelection, so going back to normal Home can restore skin 1.
		Assert.Equal(0, Saved.selectedSkinIndex);
		Assert.Equal(1, Saved.selectedSkinIndex_PreviousSelection);
		Assert.True(Logged("[Adjust] theme source=HOME, step=SELECT, type=WINTER"));
		Run("Home BtnGoToNormalHome_Clicked");
		Assert.Contains("Best Score: 100", Run("screen"));
		Assert.Equal("", Saved.CurrentActiveTheme);
		Assert.Equal(1, Saved.selectedSkinIndex);
		Assert.True(Shown("pnlBackgroundHome") && Shown("txtShamanRank"));
		Assert.True(Logged("[Adjust] theme source=HOME, step=SELECT, type=SHAMAN"));
		// Starting a winter game marks the theme as used, so the new-theme badge is gone on the
		// next Home.
		Run("Home BtnPlayWinter_Clicked");
		ReloadHome();
		Assert.False(Shown("txtNewTheme"));
	}

	[Fact]
	public void SkinButtonAndPanel()
	{
		Home();
		GameObject button = Obj("SkinButton");
		Image image = button.GetComponent<Image>();
		Assert.Equal("btnSkin_classic", image.sprite.name);
		// The New badge shows and the skin button pulses until the button is clicked once; that
		// click sets changeSkinButtonClicked, hides the badge and resets the scale to 1.
		Assert.True(Shown("imgNew"));
		Run("wait 0.3");
		Assert.NotEqual(1f, button.transform.localScale.x);
		Run("click SkinButton");
		Assert.True(Shown("panelSkinSelection"));
		Assert.True(Saved.changeSkinButtonClicked);
		Assert.False(Shown("imgNew"));
		Assert.Equal(1f, button.transform.localScale.x);
		Run("click panelSkinSelection/btnSkin1");
		Assert.Equal(1, Saved.selectedSkinIndex);
		Assert.Equal("btnSkin_other", image.sprite.name);
		Assert.Equal("skin_cat", Obj("imgSelectedSkin").GetComponent<Image>().sprite.name);
		SkinManager skins = SingletonManager.Instance.SkinManager;
		Assert.Same(skins.skins[1], skins.GetCurrentSkin());
		Assert.True(Shown("skinSelectedEffect"));
		Assert.True(Logged("[TalkingData] skin source=HOME, step=SELECT"));
		Run("click panelSkinSelection/btnClose");
		Assert.False(Shown("panelSkinSelection"));
		// A disabled button is drawn at alpha 0.7 and ignores clicks.
		button.GetComponent<SkinSelectButton>().SetEnabledState(false);
		Assert.Equal(0.7f, image.color.a);
		Run("click SkinButton");
		Assert.False(Shown("panelSkinSelection"));
		button.GetComponent<SkinSelectButton>().SetEnabledState(true);
		Assert.Equal(1f, image.color.a);
		// The selected skin persists across restarts: cat after choosing skin 1, classic after
		// choosing skin 0.
		Restart();
		Assert.Equal("skin_cat", Obj("imgSelectedSkin").GetComponent<Image>().sprite.name);
		Run("click SkinButton");
		Run("click panelSkinSelection/btnSkin0");
		Restart();
		Assert.Equal(0, Saved.selectedSkinIndex);
		Assert.Equal("skin_classic", Obj("imgSelectedSkin").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void SkinButtonDuringGame()
	{
		Home();
		// With a Main object present, the skin button does nothing until the game is idle and the
		// button is marked INGAME. Opening the panel then turns finger gestures off, and closing
		// it turns them back on.
		Main main = new GameObject("Main").AddComponent<Main>();
		main.FingerGesturesScript = new GameObject("FingerGestures");
		Run("click SkinButton");
		Assert.False(Shown("panelSkinSelection"));
		Assert.False(Saved.changeSkinButtonClicked);
		main.GameIdle = true;
		Obj("SkinButton").GetComponent<SkinSelectButton>().myLocation = SkinSelectButton.Location.INGAME;
		Run("click SkinButton");
		Assert.True(Shown("panelSkinSelection"));
		Assert.False(main.FingerGesturesScript.activeSelf);
		Run("click panelSkinSelection/btnClose");
		Assert.True(main.FingerGesturesScript.activeSelf);
	}

	[Fact]
	public void WelcomeGiftFliesDiamondsThenAddsGems()
	{
		// Count_TotalGameStart 1 without WelcomeGiftGiven makes Home show the gift message instead
		// of the welcome pack.
		Save(p => { p.TutorialPlayed = true; p.Count_TotalGameStart = 1; p.Gems = 5; });
		Start();
		Assert.True(Shown("pnlGameMessageImage"));
		Assert.False(Shown("panelWelcomePack"));
		// Escape on the gift message spawns 20 flying diamonds and adds nothing yet. Gems are
		// still 5 at 0.9 s and become 5 + 60 = 65 by 1.1 s, and the flag is saved at the same
		// moment. The diamonds are cleared a second later, and this Escape does not quit.
		Run("key Escape");
		Transform overlay = Obj("pnlGameMessageImageOverlay").transform;
		Assert.Equal(20, overlay.childCount);
		Run("wait 0.9");
		Assert.Equal(5, Pref.Gems);
		Run("wait 0.2");
		Assert.Equal(65, Saved.Gems);
		Assert.True(Saved.WelcomeGiftGiven);
		Assert.Contains("txtGems: 65", Run("screen"));
		Run("wait 1");
		Assert.False(Shown("CanvasGameMessageImage"));
		Assert.Equal(0, overlay.childCount);
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void WelcomeGiftOnceAndNotWhenLeftEarly()
	{
		Save(p => { p.TutorialPlayed = true; p.Count_TotalGameStart = 1; });
		Start();
		Run("key Escape");
		// Leaving for a game before the diamonds land grants nothing and leaves the gift pending.
		// The next Home shows it again, and after it is completed the gift is given only once.
		Run("Home BtnPlay_Clicked");
		Run("wait 2");
		Assert.Equal(0, Saved.Gems);
		Assert.False(Saved.WelcomeGiftGiven);
		ReloadHome();
		Assert.True(Shown("pnlGameMessageImage"));
		Run("click btnContinueGameMessage");
		Run("wait 2");
		Assert.Equal(60, Saved.Gems);
		ReloadHome();
		Assert.False(Shown("CanvasGameMessageImage"));
		Assert.Equal(60, Saved.Gems);
	}

	[Fact]
	public void FacebookLoginAndInvite()
	{
		Home();
		FB.Requests.Clear();
		Run("click btnFbLogin");
		Assert.True(Saved.FacebookConnected);
		Assert.Empty(Panels);
		Run("Home btn_InviteFriends_Clicked");
		Assert.Equal(new[] { "login public_profile,email,user_friends", "appinvite https://example.com/game/android " }, FB.Requests);
	}

	[Theory]
	[InlineData("error", "English", "Facebook login failed.")]
	[InlineData("cancel", "ChineseSimplified", "Facebook登录失败。")]
	[InlineData("empty", "English", "Facebook login failed.")]
	public void FacebookFailureShowsOneMessage(string how, string language, string text)
	{
		Home();
		LocalizationService.Instance.Localization = language;
		// Two failed logins open only one panel, and its text is from the first attempt, ending
		// "denied 0", in the chosen language.
		for (int i = 0; i < 2; i++)
		{
			FB.NextLoginError = how == "error" ? "denied " + i : null;
			FB.NextLoginCancelled = how == "cancel";
			FB.NextLoginEmpty = how == "empty";
			Run("click btnFbLogin");
		}
		Assert.False(Saved.FacebookConnected);
		GameObject panel = Assert.Single(Panels);
		string shown = panel.GetComponent<DialogInfo>().txtMessage.text;
		Assert.StartsWith(text, shown);
		Assert.Equal(how == "error", shown.EndsWith("denied 0"));
	}

	[Fact]
	public void OneMessageDialogAtATime()
	{
		Home();
		// While one message is open a second ShowMessage is ignored. Hiding it or pressing its
		// close button frees the slot for the next message.
		Run("Home ShowMessage first");
		Run("Home ShowMessage second");
		Assert.Equal("first", Assert.Single(Panels).GetComponent<DialogInfo>().txtMessage.text);
		Run("Home HideMessage");
		Assert.Empty(Panels);
		Run("Home ShowMessage third");
		Run("click panelInfo/btnClose");
		Assert.Empty(Panels);
		Run("Home ShowMessage fourth");
		Assert.Equal("fourth", Assert.Single(Panels).GetComponent<DialogInfo>().txtMessage.text);
	}

	[Fact]
	public void ContactUsEscapesMailto()
	{
		Home();
		// The id mixes '+' and a space, to check that the body escapes both.
		GameData.SingleInstance.CurrentUserGSId = "id+7 x";
		Run("click btnSendFeedback");
		string url = EngineHost.OpenedUrls.Last();
		Assert.StartsWith("mailto:support@example.com?subject=My%20FeedBack%20About%20Slidey&body=Dear%20Altazo%20Games%2C%20%0D%0AWhat%20I%20like%20about%20Slidey", url);
		// The id "id+7 x" must appear as "id%2B7%20x", after a CRLF encoded as %0D%0A; no raw plus
		// sign or space may remain.
		Assert.EndsWith("%0D%0Aid%2B7%20x", url);
		Assert.DoesNotContain("+", url);
		Assert.DoesNotContain(" ", url);
	}

	[Fact]
	public void RateExitLanguageGemsAndPopupTest()
	{
		Home(p => p.Gems = 1);
		Run("Home RateNow_Clicked");
		Assert.Equal("https://example.com/game", EngineHost.OpenedUrls.Last());
		// AddGem adds 20000, taking 1 gem to 20001.
		Run("Home AddGem");
		Assert.Equal(20001, Saved.Gems);
		Run("Home btn_PopupTest_Clicked");
		Assert.Contains("panelInfo/txtMessage: Test Popup  | Seems like it works huh? ", Run("screen"));
		Run("click panelInfo/btnClose");
		// A native popup without a title does not open a panelInfo dialog.
		Run("GameCenter ShowNativePopup no title");
		Assert.False(Shown("panelInfo"));
		// After the language change and a short wait, the visible labels are redrawn in the new
		// language while the gem count stays the same.
		Run("Home ChangeLanguage ChineseSimplified");
		Run("wait 0.1");
		string screen = Run("screen");
		Assert.Contains("txtHighScore: 最高分: 0", screen);
		Assert.Contains("txtGems: 20001", screen);
		Obj("pnlExitGame").SetActive(true);
		Run("Home pnlExitCancel_Clicked");
		Assert.False(Shown("pnlExitGame") || EngineHost.QuitRequested);
		Run("Home pnlExitQuitGame_Clicked");
		Assert.True(EngineHost.QuitRequested);
	}

	// Seed 1 draws the skipped half, seed 2 the shown half.
	[Theory]
	[InlineData(true, 2, true)]
	[InlineData(true, 1, false)]
	[InlineData(false, 2, false)]
	public void ChangeMaskBalloon(bool unlocked, int seed, bool shown)
	{
		// The balloon depends on ShamanUnlockedInGame. It is still hidden after 4.5 s, and whether
		// it shows by 10.1 s depends on the seeded draw.
		Home(p => p.ShamanUnlockedInGame = unlocked);
		UnityEngine.Random.InitState(seed);
		Run("Home ShowChangeMaskBaloon");
		Run("wait 4.5");
		Assert.False(Shown("imgBaloonChangeMask"));
		Run("wait 5.6");
		Assert.Equal(shown, Shown("imgBaloonChangeMask"));
	}

	[Fact]
	public void ZXTestPanelAndAccordion()
	{
		Home();
		Assert.False(Shown("tips") || Shown("massage"));
		Assert.Contains("ZXTestPanel/active/Text: 测试显示", Run("screen"));
		// Clicking active opens the hidden test controls and switches the label to its closing
		// text.
		Run("click active");
		Assert.True(Shown("tips") && Shown("massage") && Shown("ToAndroid") && Shown("ToUnityReward"));
		Assert.Contains("ZXTestPanel/active/Text: 测试关闭", Run("screen"));
		Run("type massage hello there");
		// Both send buttons log the text typed into massage, so it appears twice.
		Run("click ToUnityReward");
		Run("click ToUnityInterstitial");
		Assert.Equal(2, EngineHost.Log.Count(l => l.Contains("massage.text hello there")));
		GameObject accordion = new GameObject("Accordion");
		// Adding an Accordion also adds a vertical layout group, a content size fitter and a
		// toggle group to its object.
		accordion.AddComponent<Accordion>();
		Assert.NotNull(accordion.GetComponent<VerticalLayoutGroup>());
		Assert.NotNull(accordion.GetComponent<ContentSizeFitter>());
		Assert.NotNull(accordion.GetComponent<ToggleGroup>());
	}
}
