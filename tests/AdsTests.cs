/*
 * Drives the ad and revival flow end to end: it feeds the running game text commands and fake SDK
 * callbacks, then checks saved preferences, the time scale, music mute, screen text and log lines.
 * Ad sends a native callback whose code picks the ad; here code 1 is the rewarded video and code 2
 * the interstitial, matching the reward-unit and interstitial-unit names in the LoadAD lines. Play
 * seeds preferences, starts the game, can report SDK init, presses Play on Home and then reports
 * loads, so later LevelOver and click commands reach a game in progress with ads already
 * available. The revival tests read the live RevivalManager's current offer to see which price
 * type, price and bundle the popup chose.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : World
{
	/// <summary>
	/// The callback JSON is built by concatenation with data0 always empty, so only funcType and
	/// the integer code vary between calls.
	/// </summary>
	static void Ad(string func, int code) { Run("SDK SendMessageToUnity {\"funcType\":\"" + func + "\",\"code\":" + code + ",\"data0\":\"\"}"); }

	/// <summary>
	/// Reads the music source's mute flag; wherever an ad is shown the tests expect it set, and
	/// they expect it cleared once the ad is over.
	/// </summary>
	static bool Muted { get { return SingletonManager.Instance.SoundTrigger.music.mute; } }

	/// <summary>
	/// FindObjectOfType returns null when no active RevivalManager exists, so a null here means the
	/// revival popup has closed.
	/// </summary>
	static RevivalManager Popup { get { return UnityEngine.Object.FindObjectOfType<RevivalManager>(); } }

	/// <summary>
	/// The event must appear in both the Adjust and the TalkingData log lines; the two texts are
	/// checked separately, although every call in this file passes the same string twice.
	/// </summary>
	static bool Both(string adjust, string talkingData) { return Logged("[Adjust] " + adjust) && Logged("[TalkingData] " + talkingData); }

	// Starts the game, the SDK and a LevelLoader game; ad codes listed in `loaded` are loaded first.
	void Play(Action<UserPref> pref, bool init = true, params int[] loaded)
	{
		// pref runs after TutorialPlayed is set, so a test can still override that flag.
		Save(p => { p.TutorialPlayed = true; pref(p); });
		Start();
		// Without InitSuccess the SDK stays uninitialised, which InterstitialConditions relies on
		// for one of its UNAVAILABLE cases.
		if (init) Ad("InitSuccess", 0);
		Run("Home BtnPlay_Clicked");
		// Loads are reported only after Play is pressed, so they reach the SDK while the game
		// scene is running.
		foreach (int code in loaded) Ad("OnLoaded", code);
	}

	[Fact]
	public void InterstitialAtGameOver()
	{
		// Count_TotalGameEnd 1 becomes 2 at this game end, which qualifies for an interstitial; a
		// count of 0 never even logs a CHANCE. tutorialRevivalCount 3 puts the player past the
		// free tutorial offer, so the popup has a close button, and ad 2 is preloaded.
		Play(p => { p.Count_TotalGameEnd = 1; p.tutorialRevivalCount = 3; }, true, 2);
		Run("Board LevelOver 100");
		Run("click btnCloseButton");
		// Closing the revival popup ends the game, and that game end is what tries the
		// interstitial.
		Assert.Null(Popup);
		Assert.Equal(2, Saved.Count_TotalGameEnd);
		Assert.True(Logged("[device] ShowAD(2)") && Muted);
		Assert.True(Both("interstitial action=CHANCE, placement=GAME_OVER, result=SUCCESS", "interstitial action=CHANCE, placement=GAME_OVER, result=SUCCESS"));
		// After OnShow the game is paused and the continue panel is already on screen, so the
		// player can leave even if the ad never closes.
		Ad("OnShow", 2);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("txtInterstitialFail", Run("screen"));
		Assert.True(Both("interstitial action=IMPRESSION", "interstitial action=IMPRESSION"));
		Ad("OnClick", 2);
		Assert.True(Both("interstitial action=CLICK", "interstitial action=CLICK"));
		// Continuing before the SDK sends OnClose restores the time scale and sound by itself, and
		// it reports a dismiss error.
		Run("click BtnContinueAfterInterstitialFail");
		Assert.DoesNotContain("txtInterstitialFail", Run("screen"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Muted);
		Assert.True(Logged("[GameAnalytics] error Error: Error in interstitial dismiss event"));
		// An OnClose that arrives after the player has continued is still logged as a CLOSE.
		Ad("OnClose", 2);
		Assert.True(Both("interstitial action=CLOSE", "interstitial action=CLOSE"));
	}

	/// <summary>
	/// The cases are remove-ads bought, a first game end, an SDK that is not initialised, going
	/// offline, and an ad that is not loaded. The first two log no CHANCE at all, the next two are
	/// UNAVAILABLE, and the last is PENDING.
	/// </summary>
	[Theory]
	[InlineData(true, 5, true, true, false, null)]
	[InlineData(false, 0, true, true, false, null)]
	[InlineData(false, 1, false, false, false, "UNAVAILABLE")]
	[InlineData(false, 1, true, false, true, "UNAVAILABLE")]
	[InlineData(false, 1, true, false, false, "PENDING")]
	public void InterstitialConditions(bool removeAds, int ended, bool init, bool loaded, bool offline, string result)
	{
		Play(p => { p.RemoveAdsPurchased = removeAds; p.Count_TotalGameEnd = ended; p.tutorialRevivalCount = 3; }, init, loaded ? new[] { 2 } : new int[0]);
		Run("Board LevelOver 100");
		// Going offline after LevelOver and before the close click still gives UNAVAILABLE, so
		// reachability is read when the interstitial is tried at close, not at game over.
		if (offline) EngineHost.Reachability = NetworkReachability.NotReachable;
		Run("click btnCloseButton");
		// No case shows the interstitial, including PENDING, where the ad only gets requested.
		Assert.False(Logged("[device] ShowAD(2)"));
		Assert.Equal(result != null, Logged("interstitial action=CHANCE"));
		if (result != null) Assert.True(Both("interstitial action=CHANCE, placement=GAME_OVER, result=" + result, "interstitial action=CHANCE, placement=GAME_OVER, result=" + result));
		// A PENDING chance requests a load for the interstitial unit so that a later close can
		// show it.
		if (result == "PENDING") Assert.True(Logged("[device] LoadAD(2, interstitial-unit)"));
	}

	/// <summary>
	/// A shown interstitial is left either by an OnLoadFail from the SDK or by the continue button;
	/// both restore time and sound and hide the panel, but only the button path logs the dismiss
	/// error.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InterstitialFailOrContinueRecovers(bool button)
	{
		Play(p => { p.Count_TotalGameEnd = 3; p.tutorialRevivalCount = 3; }, true, 2);
		Run("Board LevelOver 100");
		Run("click btnCloseButton");
		Ad("OnShow", 2);
		if (button) Run("click BtnContinueAfterInterstitialFail");
		else Ad("OnLoadFail", 2);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Muted);
		Assert.DoesNotContain("txtInterstitialFail", Run("screen"));
		Assert.Equal(button, Logged("[GameAnalytics] error Error: Error in interstitial dismiss event"));
	}

	/// <summary>
	/// The countdown strings are prefixes. About 1.5 s after the reward, roughly 598.5 s of the 600
	/// s cooldown remain, which is 9 min 58 s, so "9 min 5" outside a game and "09:5" inside one.
	/// The button names keep their trailing comma so the expected log reads "..., button_status".
	/// </summary>
	[Theory]
	[InlineData(false, "WatchAdPanel/pnlAdNotAvailable/txtRemainingTime: 9 min 5", "WATCH_VIDEO_ADS,")]
	[InlineData(true, "WatchAdPanel/pnlAdNotAvailable/txtRemainingTime: 09:5", "WATCH_VIDEO_ADS_CANCEL,")]
	public void RewardedVideoForGems(bool inGame, string countdown, string button)
	{
		Save(p => { p.TutorialPlayed = true; p.Gems = 30; });
		Start();
		Ad("InitSuccess", 0);
		if (inGame) Run("Home BtnPlay_Clicked");
		Assert.Contains("txtOffer: Watch a video for free gems!", Run("screen"));
		Ad("OnLoaded", 1);
		Run("click WatchAdPanel");
		Assert.True(Logged("[device] ShowAD(1)") && Muted);
		Assert.True(Both("video_ads_click button_name=" + button + " button_status=SUCCESS", "video_ads_click button_name=" + button + " button_status=SUCCESS"));
		Ad("OnShow", 1);
		Assert.Equal(0f, Time.timeScale);
		Ad("OnReward", 1);
		int gems = Saved.Gems;
		// A reward on a 30-gem balance must land between 36 and 42, which means a grant of 6 to 12
		// gems.
		Assert.InRange(gems, 36, 42);
		Assert.InRange(DateTime.Now - Saved.WatchRewardedLastTime, TimeSpan.Zero, TimeSpan.FromMinutes(1));
		// WatchRewardedInGame records whether the reward was earned during a game or on Home.
		Assert.Equal(inGame, Saved.WatchRewardedInGame);
		Assert.Contains("messageBoxText: Congratulations! You earned " + (gems - 30) + " gems!", Run("screen"));
		Ad("OnClose", 1);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Muted);
		// The gem label still shows the old 30 straight after OnClose and shows the new total only
		// after the 1.5 s wait, so the display updates after a delay.
		Assert.Contains("txtGems: 30", Run("screen"));
		Run("wait 1.5");
		string screen = Run("screen");
		Assert.Contains("txtGems: " + gems, screen);
		Assert.Contains(countdown, screen);
	}

	/// <summary>
	/// The cooldown is 600 s. At 599.9 s the click is BUSY; at 600.1 s it goes on to PENDING,
	/// because no video is loaded.
	/// </summary>
	[Theory]
	[InlineData(599.9, true)]
	[InlineData(600.1, false)]
	public void CountdownBoundary(double ago, bool busy)
	{
		Start();
		Ad("InitSuccess", 0);
		// The last-watch time is set on the live preferences after Start, so it sets the cooldown
		// the click checks without going through a saved file.
		Pref.WatchRewardedLastTime = DateTime.Now.AddSeconds(-ago);
		Run("click WatchAdPanel");
		Assert.Equal(busy, Both("video_ads_click button_name=WATCH_VIDEO_ADS, button_status=BUSY", "video_ads_click button_name=WATCH_VIDEO_ADS, button_status=BUSY"));
		Assert.Equal(!busy, Logged("button_status=PENDING"));
	}

	/// <summary>
	/// A click with nothing loaded shows "Loading video...", logs PENDING and requests a load. A
	/// later OnLoaded shows the ad, unless an OnLoadFail came first, which drops the request and
	/// its message.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PendingAdShowsWhenLoadedUnlessTheLoadFailed(bool failed)
	{
		Start();
		Ad("InitSuccess", 0);
		Run("click WatchAdPanel");
		Assert.Contains("messageBoxText: Loading video...", Run("screen"));
		Assert.True(Both("video_ads_click button_name=WATCH_VIDEO_ADS, button_status=PENDING", "video_ads_click button_name=WATCH_VIDEO_ADS, button_status=PENDING"));
		Assert.True(Logged("[device] LoadAD(1, reward-unit)"));
		Assert.False(Logged("[device] ShowAD(1)"));
		if (failed) Ad("OnLoadFail", 1);
		Assert.Equal(failed, !Run("screen").Contains("Loading video..."));
		Ad("OnLoaded", 1);
		Assert.Equal(!failed, Logged("[device] ShowAD(1)") && Muted);
		Assert.DoesNotContain("Loading video...", Run("screen"));
	}

	/// <summary>
	/// OnLoadFail during a shown rewarded ad does not resume play at once, since the time scale is
	/// still 0 at 9 s. Only a check between 9 s and 10.5 s after showing restores time and sound;
	/// without the failure the ad is treated as still playing.
	/// </summary>
	[Theory]
	[InlineData(false, 0f)]
	[InlineData(true, 1f)]
	public void TenSecondCheck(bool endedWithoutClose, float timeScale)
	{
		Start();
		Ad("InitSuccess", 0);
		Ad("OnLoaded", 1);
		Run("click WatchAdPanel");
		Ad("OnShow", 1);
		if (endedWithoutClose) Ad("OnLoadFail", 1);
		Run("wait 9");
		Assert.Equal(0f, Time.timeScale);
		Run("wait 1.5");
		Assert.Equal(timeScale, Time.timeScale);
		Assert.Equal(!endedWithoutClose, Muted);
	}

	/// <summary>
	/// tutorialRevivalCount starts at 0 by default, so the first revival is free and has no close
	/// button. Using it dismisses the popup, resumes play and raises the count to 1, and the
	/// "Revived!" banner is gone within 3 s.
	/// </summary>
	[Fact]
	public void RevivalOffer()
	{
		Play(p => { });
		Run("Board LevelOver 100");
		string screen = Run("screen");
		Assert.Contains("txtUseFree: Free", screen);
		Assert.Contains("txtScore: Score: 100", screen);
		Assert.DoesNotContain("btnCloseButton", screen);
		Run("click BtnRevivalItemUse");
		Assert.Null(Popup);
		Assert.Contains("txtRevived: Revived!", Run("screen"));
		Assert.True(GameLogic.SingleInstance.isRevival);
		Assert.Null(GameLogic.SingleInstance.levelOver);
		Assert.True(GameData.SingleInstance.GameCanRun);
		Assert.Equal(1, Saved.tutorialRevivalCount);
		Run("wait 3");
		Assert.DoesNotContain("Revived!", Run("screen"));
	}

	/// <summary>
	/// Tutorial step 0 offers a free revival, step 1 a 50-gem price, and step 2 a rewarded ad if
	/// one is loaded and the 50-gem price if not. The offered and assumed types match at every
	/// step, and only a non-free offer shows the close button.
	/// </summary>
	[Theory]
	[InlineData(0, false, RevivalPriceType.Free, 0)]
	[InlineData(1, false, RevivalPriceType.IAP, 50)]
	[InlineData(2, true, RevivalPriceType.RewardedAd, 0)]
	[InlineData(2, false, RevivalPriceType.IAP, 50)]
	public void TutorialSteps(int step, bool loaded, RevivalPriceType offer, int price)
	{
		Play(p => p.tutorialRevivalCount = step, true, loaded ? new[] { 1 } : new int[0]);
		Run("Board LevelOver 100");
		Assert.Equal(offer, Popup.CurrentRevivalObject.RevivalOfferPriceType);
		Assert.Equal(offer, Popup.CurrentRevivalObject.AssumedPriceType);
		Assert.Equal(price, Popup.CurrentRevivalObject.RevivalIAPPrice);
		Assert.Equal(offer != RevivalPriceType.Free, Popup.btnCloseButton.activeSelf);
		if (price > 0) Assert.Contains("TxtRevivalButtonPrice: " + price, Run("screen"));
	}

	/// <summary>
	/// The revival happens on OnReward, not on OnShow; the popup stays open while the ad plays, and
	/// the reward moves the tutorial count from 2 to 3.
	/// </summary>
	[Fact]
	public void WatchAdRevivesOnReward()
	{
		Play(p => p.tutorialRevivalCount = 2, true, 1);
		Run("Board LevelOver 100");
		Run("click BtnRevivalItemUse");
		Assert.True(Logged("[device] ShowAD(1)") && Muted);
		Ad("OnShow", 1);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Popup);
		Ad("OnReward", 1);
		Assert.Null(Popup);
		Assert.True(GameLogic.SingleInstance.isRevival);
		Assert.Equal(3, Saved.tutorialRevivalCount);
		Ad("OnClose", 1);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Muted);
	}

	/// <summary>
	/// After an unrewarded close, asking again with no ad loaded shows the loading message. A load
	/// failure drops that request, so the later OnLoaded does not show a second ad, and exactly one
	/// ShowAD is ever logged.
	/// </summary>
	[Fact]
	public void RevivalAdAskedAgainAfterAnUnrewardedCloseIsDroppedWhenTheLoadFails()
	{
		Play(p => p.tutorialRevivalCount = 2, true, 1);
		Run("Board LevelOver 100");
		Run("click BtnRevivalItemUse");
		Ad("OnShow", 1);
		Ad("OnClose", 1);
		Run("click BtnRevivalItemUse");
		Assert.Contains("txtMessageForRewarded: Loading video...", Run("screen"));
		Ad("OnLoadFail", 1);
		Assert.DoesNotContain("txtMessageForRewarded", Run("screen"));
		Ad("OnLoaded", 1);
		Assert.Single(EngineHost.Log, l => l.Contains("[device] ShowAD(1)"));
		Assert.NotNull(Popup);
	}

	/// <summary>
	/// Column by column: cancelled gem offers, ad loaded, draw lands on the ad, expected offer,
	/// expected assumed type. With nothing loaded an ad draw is offered as IAP while the assumed
	/// type stays RewardedAd. With two cancelled gem offers and an ad loaded, the ad is offered
	/// even on a gem draw.
	/// </summary>
	[Theory]
	[InlineData(0, true, true, RevivalPriceType.RewardedAd, RevivalPriceType.RewardedAd)]
	[InlineData(0, true, false, RevivalPriceType.IAP, RevivalPriceType.IAP)]
	[InlineData(0, false, true, RevivalPriceType.IAP, RevivalPriceType.RewardedAd)]
	[InlineData(2, true, false, RevivalPriceType.RewardedAd, RevivalPriceType.RewardedAd)]
	[InlineData(2, false, false, RevivalPriceType.IAP, RevivalPriceType.RewardedAd)]
	public void WeightedDrawAndCancelledGemRule(int cancelled, bool loaded, bool drawAd, RevivalPriceType offer, RevivalPriceType assumed)
	{
		Play(p => { p.tutorialRevivalCount = 3; p.cancelledGemRevivalCount = cancelled; }, true, loaded ? new[] { 1 } : new int[0]);
		// score 12000 weighs 5 (ad) to 3 (gems): draws 1-5 pick the ad
		int seed = Enumerable.Range(0, 100).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(1, 9) <= 5 == drawAd; });
		// Reseeding just before LevelOver only reproduces the chosen draw if the game's pick is
		// the first Range(1, 9) call after this point; Range's int overload excludes its maximum,
		// so draws run from 1 to 8.
		UnityEngine.Random.InitState(seed);
		Run("Board LevelOver 12000");
		Assert.Equal(offer, Popup.CurrentRevivalObject.RevivalOfferPriceType);
		Assert.Equal(assumed, Popup.CurrentRevivalObject.AssumedPriceType);
		if (offer == RevivalPriceType.IAP) Assert.Equal(50, Popup.CurrentRevivalObject.RevivalIAPPrice);
	}

	/// <summary>
	/// The first gem revival costs 50 (200 to 150), carries no bundle and resets
	/// cancelledGemRevivalCount to 0. The second in the same game costs 100 (150 to 50) and bundles
	/// a booster: CleanBoard if unlocked, else CleanColor if unlocked, else BlowingBrick.
	/// </summary>
	[Theory]
	[InlineData(true, true, BoosterName.CleanBoard)]
	[InlineData(false, true, BoosterName.CleanColor)]
	[InlineData(false, false, BoosterName.BlowingBrick)]
	public void SecondRevivalBundle(bool board, bool color, BoosterName booster)
	{
		Play(p =>
		{
			p.tutorialRevivalCount = 3; p.Gems = 200; p.cancelledGemRevivalCount = 1;
			p.Boosters.BoosterList.Find(b => b.BoosterName == BoosterName.CleanBoard).Unlocked = board;
			p.Boosters.BoosterList.Find(b => b.BoosterName == BoosterName.CleanColor).Unlocked = color;
		});
		Run("Board LevelOver 100");
		Assert.Null(Popup.CurrentRevivalObject.OfferBundledBooster);
		Run("click BtnRevivalItemUse");
		Assert.Equal(150, Saved.Gems);
		Assert.Equal(0, Saved.cancelledGemRevivalCount);
		Run("Board LevelOver 200");
		Assert.Equal(100, Popup.CurrentRevivalObject.RevivalIAPPrice);
		Assert.Equal(booster, Popup.CurrentRevivalObject.OfferBundledBooster);
		Assert.Contains("txtReviveBundle", Run("screen"));
		Run("click BtnRevivalItemUse");
		Assert.Null(Popup);
		Assert.Equal(50, Saved.Gems);
		Assert.Equal(1, Saved.Boosters.BoosterList.Find(b => b.BoosterName == booster).Count);
		Assert.True(Both("gems action=Revival, count=100", "gems action=Revival, count=100"));
		Assert.Contains("txtGems: 50", Run("screen"));
	}

	/// <summary>
	/// At step 1 the price is 50 gems, so 40 gems buys nothing: the popup stays, no revival, no
	/// spend, no gem event and no step change.
	/// </summary>
	[Fact]
	public void BuyingWithTooFewGemsDoesNothing()
	{
		Play(p => { p.tutorialRevivalCount = 1; p.Gems = 40; });
		Run("Board LevelOver 100");
		Run("click BtnRevivalItemUse");
		Assert.NotNull(Popup);
		Assert.False(GameLogic.SingleInstance.isRevival);
		Assert.Equal(40, Pref.Gems);
		Assert.Equal(1, Pref.tutorialRevivalCount);
		Assert.False(Logged("gems action=Revival"));
	}

	/// <summary>
	/// Cancelling at step 1 moves the tutorial to step 2 and counts one declined gem offer. At step
	/// 3 with no video loaded, the count rises from 1 to 2; with a video loaded, it goes back to 0.
	/// In every case the game ends once, with no revivals used.
	/// </summary>
	[Theory]
	[InlineData(1, false, 0, 2, 1)]
	[InlineData(3, false, 1, 3, 2)]
	[InlineData(3, true, 1, 3, 0)]
	public void CancelEndsTheGame(int step, bool loaded, int cancelled, int stepAfter, int cancelledAfter)
	{
		Play(p => { p.tutorialRevivalCount = step; p.cancelledGemRevivalCount = cancelled; }, true, loaded ? new[] { 1 } : new int[0]);
		Run("Board LevelOver 100");
		Run("click btnCloseButton");
		Assert.Null(Popup);
		Assert.False(GameLogic.SingleInstance.isRevival);
		Assert.Equal(stepAfter, Saved.tutorialRevivalCount);
		Assert.Equal(cancelledAfter, Saved.cancelledGemRevivalCount);
		Assert.Equal(1, Saved.Count_TotalGameEnd);
		Assert.Equal(0, GameData.SingleInstance.RevivalsUsedInThisGame);
	}
}
