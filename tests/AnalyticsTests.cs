/*
 * Checks what the TGTalkingData analytics component sends: named events with parameter
 * dictionaries, Adjust events by token with callback parameters, and PlayerPrefs counters. Tests
 * call the component directly through T or send Run commands to the Analytics object and to UI
 * buttons. Has compares comma-separated key=value pairs with invariant-culture strings, so a value
 * such as 33.33 compares the same in any locale. Many cases rely on per-game counters that
 * LogGameStart clears and LogGameEnd reports, on lifetime totals that carry across games, and on
 * time rules such as counted play time and a two-minute limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.adjust.sdk;
using ThinkingGame.TGAnalytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests : World
{
	/// <summary>
	/// The first instance to start stays the singleton, as the duplicate test checks with
	/// Assert.Same.
	/// </summary>
	static TGTalkingData T { get { return TGTalkingData.inst; } }

	/// <summary>
	/// Enumerable.Last throws when no event of that name has been recorded, so a missing event
	/// fails the test at this call.
	/// </summary>
	static Dictionary<string, object> Last(string name) { return Events(name).Last().Params; }

	static AdjustEvent[] Adj(string token) { return Adjust.Tracked.Where(e => e.eventToken == token).ToArray(); }

	// "k=v,k=v" against the event's parameters.
	static void Has(IDictionary<string, object> p, string pairs)
	{
		// Each pair is split on '=', so expected values cannot contain '=' or ','. A missing key
		// throws from the indexer, and a pair such as "source=" passes for an empty or null value,
		// because Convert.ToString turns null into an empty string.
		foreach (string kv in pairs.Split(','))
			Assert.Equal(kv.Split('=')[1], Convert.ToString(p[kv.Split('=')[0]], System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Same callback JSON as the ads tests but with a space after each colon, so the game's parser
	/// has to accept that whitespace.
	/// </summary>
	static void Native(string func, int code) { Run("SDK SendMessageToUnity {\"funcType\": \"" + func + "\", \"code\": " + code + ", \"data0\": \"\"}"); }

	void StartGame(Action<UserPref> change)
	{
		Save(p => { p.TutorialPlayed = true; change(p); });
		Start();
		Run("Home BtnPlay_Clicked");
	}

	/// <summary>
	/// Start sends the channel id, sets the account to the device id, sends exactly one app_start,
	/// and sets the server name.
	/// </summary>
	[Fact]
	public void StartInitsXiaomiAccountAndSendsAppStartWithServer()
	{
		Start();
		Assert.Equal("XIAOMI", Last("session.start")["channelId"]);
		Assert.Equal(TalkingDataGA.GetDeviceId(), TGTalkingData.DeviceId);
		Assert.Equal(TGTalkingData.DeviceId, Last("account.set")["account"]);
		Assert.Single(Events("app_start"));
		Assert.Equal("国服", Last("account.server")["server"]);
	}

	/// <summary>
	/// It is added before TGTalkingData on an inactive object, so when the object is activated its
	/// Awake reads inst, possibly before the analytics Awake has run; that early read must not
	/// start a second session.
	/// </summary>
	class ReadsAnalyticsOnAwake : MonoBehaviour
	{
		void Awake() { Debug.Log("analytics " + TGTalkingData.inst); }
	}

	[Fact]
	public void OneSessionWhenInstIsReadBeforeAwakeOrADuplicateAppears()
	{
		var analytics = new GameObject("Analytics");
		analytics.SetActive(false);
		analytics.AddComponent<ReadsAnalyticsOnAwake>();
		TGTalkingData first = analytics.AddComponent<TGTalkingData>();
		analytics.SetActive(true);
		Assert.True(first);
		Assert.Single(Events("session.start"));
		// A second TGTalkingData on another object neither replaces inst nor starts or ends a
		// session.
		new GameObject("Analytics").AddComponent<TGTalkingData>();
		Assert.Same(first, T);
		Assert.Single(Events("session.start"));
		Assert.Empty(Events("session.end"));
	}

	/// <summary>
	/// Pausing after 4 s of play sends app_end with duration 4 and saves playtime 4. The 3 s after
	/// LevelOver are not counted, and resuming sends a second app_start and account.server.
	/// Quitting 2 s later sends app_end duration 2, but playtime stays at 4, because play time only
	/// grows while a game runs.
	/// </summary>
	[Fact]
	public void PauseAndQuitSendAppEndAndSavePlayTimeCountedWhileGameRuns()
	{
		StartGame(p => { });
		Run("wait 4");
		EngineHost.SendApplicationEvent("OnApplicationPause", true);
		Has(Last("app_end"), "duration=4");
		Assert.Equal(4, PlayerPrefs.GetInt("playtime"));
		Run("Board LevelOver 10");
		Run("wait 3");
		Run("Analytics OnApplicationPause false");
		Assert.Equal(2, Events("app_start").Length);
		Assert.Equal(2, Events("account.server").Length);
		Run("wait 2");
		Application.Quit();
		Has(Last("app_end"), "duration=2");
		Assert.Equal(2, Events("app_end").Length);
		Assert.Equal(4, PlayerPrefs.GetInt("playtime"));
	}

	/// <summary>
	/// SetPlayButtonLocation 0 gives source HOME, and skin index 1 is reported as CAT. The source
	/// is used up by the first game_start, so the next, a challenge start, carries an empty source.
	/// </summary>
	[Fact]
	public void PlayedGameSendsGameStartAndGameEndWithTheSourceOnce()
	{
		StartGame(p => p.selectedSkinIndex = 1);
		Run("Analytics SetPlayButtonLocation 0");
		Run("Analytics LogGameStart false");
		Has(Last("game_start"), "is_challenge=False,source=HOME,skin=CAT,theme=CLASSIC");
		Run("wait 3");
		T.LogGameEnd(TGTalkingData.GameEndReason.GAMEOVER, 420);
		Has(Last("game_end"), "end_type=GAMEOVER,duration=3,score=420,source=HOME,skin=CAT,revival_times=0,has_interstitial=0");
		Run("Analytics LogGameStart true");
		Has(Last("game_start"), "is_challenge=True,source=");
	}

	/// <summary>
	/// In the first game one booster is used, two are bought, and two IAPs sum to 1.5 + 2.5 = 4.
	/// The second game starts from zero but still reports the earlier product keys as 0. UserData's
	/// total_cost keeps the lifetime sum, 4 + 3 = 7.
	/// </summary>
	[Fact]
	public void GameStartClearsPerGameCountersWhileLifetimeIapTotalCarriesOn()
	{
		StartGame(p => { });
		T.LogGameStart(false);
		T.UseBooster(BoosterName.BlowingBrick, 1);
		T.GetBooster(BoosterName.CleanBoard, 2, 100);
		T.LogIAP("Gems100", "USD", 1.5);
		T.LogIAP("Pack_S", "USD", 2.5);
		T.LogRevival(true, new RevivalObject { RevivalOfferPriceType = RevivalPriceType.Free });
		Run("wait 2");
		T.LogGameEnd(TGTalkingData.GameEndReason.EXIT, 7);
		Has(Last("game_end"), "duration=2,used_charger_count=1,exchange_smasher_count=2,iap_Gems100=1,iap_ig_Pack_S=1,iap_currency=USD,iap_price=4,revival_times=1");
		T.LogGameStart(false);
		T.LogIAP("Gems300", "USD", 3);
		T.LogGameEnd(TGTalkingData.GameEndReason.RESTART, 0);
		Has(Last("game_end"), "duration=0,used_charger_count=0,exchange_smasher_count=0,iap_Gems100=0,iap_ig_Pack_S=0,iap_Gems300=1,iap_price=3,revival_times=0");
		Has(Last("UserData"), "total_cost=7,iap_currency=USD");
	}

	/// <summary>
	/// One LogIAP sends iap and then UserData. UserData combines saved preferences with the current
	/// game's booster counts, so the CleanColor count of 4 set here appears as collector_count.
	/// </summary>
	[Fact]
	public void PurchaseSendsIapThenUserDataWithBalanceAndBoosters()
	{
		Save(p => { p.TutorialPlayed = true; p.Gems = 30; p.UserHighScore = 900; p.PiggyBankAmount = 12; p.ShamanRank = 4; p.UserHighScore_Winter = 300; });
		Start();
		GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName == BoosterName.CleanColor).Count = 4;
		T.LogIAP("Gems600", "CNY", 6);
		Has(Last("iap"), "iap_product_id=Gems600,iap_currency=CNY,iap_price=6");
		Has(Last("UserData"), "gems=30,high_score=900,charger_count=0,collector_count=4,smasher_count=0,iap_currency=CNY,total_cost=6,piggy_count=12,rank=4,high_score_winter=300");
	}

	/// <summary>
	/// Only the RANK level type also sends account.level.
	/// </summary>
	[Theory]
	[InlineData(TGTalkingData.LevelType.IN_GAME_LEVEL, 0)]
	[InlineData(TGTalkingData.LevelType.RANK, 1)]
	public void LevelUpSendsLevelupAndRankAlsoSetsAccountLevel(TGTalkingData.LevelType type, int accountLevels)
	{
		Start();
		T.LogAchievedLevelEvent(type, 6);
		Has(Last("levelup"), "type=" + type + ",level=6,skin=CLASSIC,theme=CLASSIC");
		Assert.Equal(accountLevels, Events("account.level").Length);
	}

	/// <summary>
	/// Each booster maps to its own counter name. A purchase reports the unit price rounded to two
	/// places: 100 / 3 = 33.33.
	/// </summary>
	[Theory]
	[InlineData(BoosterName.BlowingBrick, "charger")]
	[InlineData(BoosterName.CleanColor, "collector")]
	[InlineData(BoosterName.CleanBoard, "smasher")]
	public void BoosterUseAndPurchaseMapToTheirCountersWithPerUnitPrice(BoosterName booster, string counter)
	{
		Start();
		T.LogGameStart(false);
		T.UseBooster(booster, 2);
		T.GetBooster(booster, 3, 100);
		Has(Last("item.use"), "item=" + booster + ",number=2");
		Has(Last("item.purchase"), "item=" + booster + ",number=3,price=33.33");
		T.LogGameEnd(TGTalkingData.GameEndReason.EXIT, 0);
		Has(Last("game_end"), "used_" + counter + "_count=1,exchange_" + counter + "_count=3");
	}

	/// <summary>
	/// The first gem revival at score 100 costs 50 gems. Playtime reads 3 after 1 s before and 2 s
	/// after the revival, so play time keeps counting once play resumes. The second revival costs
	/// 100 gems and bundles a BlowingBrick at price 0, and declining the third sends revival=no.
	/// </summary>
	[Fact]
	public void RevivalWithGemsSendsRevivalGemsAndItemsAndPlayResumes()
	{
		StartGame(p => { p.Gems = 200; p.tutorialRevivalCount = 3; });
		Run("wait 1");
		Run("Board LevelOver 100");
		Run("click BtnRevivalItemUse");
		Has(Last("revival"), "revival=yes,price=50gems,plan_price=video,score=100,times=1,gem_times=0");
		Has(Last("item.purchase"), "item=revived,number=1,price=50");
		Has(Last("gems"), "action=Revival,count=50");
		Run("wait 2");
		EngineHost.SendApplicationEvent("OnApplicationPause", true);
		Assert.Equal(3, PlayerPrefs.GetInt("playtime"));
		Run("Board LevelOver 300");
		Run("click BtnRevivalItemUse");
		Has(Events("item.purchase")[1].Params, "item=BlowingBrick,number=1,price=0");
		Has(Last("revival"), "price=100gems,times=2");
		Assert.Equal(new[] { "yes", "yes" }, Adj("revival").Select(e => e.callbackParameters["revival"]));
		Assert.Equal("100", Adj("gems").Last().callbackParameters["count"]);
		Run("Board LevelOver 500");
		Run("click btnCloseButton");
		Has(Last("revival"), "revival=no,times=3,gem_times=1");
	}

	/// <summary>
	/// A rewarded ad watched from the panel during a game is logged with the in-game revival
	/// placement, exactly one REWARDED event and a gem grant. The interstitial that follows the
	/// third game end sends CHANCE, IMPRESSION and CLOSE to Adjust in that order.
	/// </summary>
	[Fact]
	public void AdsAreSentWithGameLogTalliesAndGemsAdded()
	{
		StartGame(p => { p.Count_TotalGameEnd = 2; p.tutorialRevivalCount = 3; });
		Native("InitSuccess", 0);
		Native("OnLoaded", 1);
		Native("OnLoaded", 2);
		Run("WatchAdPanel btn_ShowRewarded_Clicked");
		Native("OnShow", 1);
		Native("OnReward", 1);
		Native("OnClose", 1);
		Has(Last("video_ads"), "action=CLOSE,placement=VIDEO_INGAME_REVIVAL_PANEL");
		Assert.Single(Events("video_ads"), e => (string)e.Params["action"] == "REWARDED");
		Assert.Equal(1, PlayerPrefs.GetInt("GameLog_RewardedAdShown"));
		Has(Last("gems"), "action=RewardedAdWatched");
		Assert.Equal("RewardedAdWatched", Last("currency.reward")["reason"]);
		Run("Board LevelOver 10");
		Run("click btnCloseButton");
		Has(Last("interstitial"), "action=CHANCE,placement=GAME_OVER,result=SUCCESS");
		Native("OnShow", 2);
		Native("OnClose", 2);
		Assert.Equal(new[] { "CHANCE", "IMPRESSION", "CLOSE" }, Adj("interstitial").Select(e => e.callbackParameters["action"]));
		Assert.Equal(2, PlayerPrefs.GetInt("GameLog_InterstitialAdShown"));
	}

	/// <summary>
	/// One press sends both video_ads_click and a single-string video_ads_click_new. With no SDK
	/// init the status is UNAVAILABLE.
	/// </summary>
	[Fact]
	public void ButtonPressSendsTwoEvents()
	{
		Start();
		Run("WatchAdPanel btn_ShowRewarded_Clicked");
		Has(Last("video_ads_click"), "button_name=WATCH_VIDEO_ADS,button_status=UNAVAILABLE");
		Assert.Equal("btnname:WATCH_VIDEO_ADS-------btnstauts:UNAVAILABLE", Last("video_ads_click_new")["btnclick"]);
		Assert.Equal("UNAVAILABLE", Adj("video_ads_click").Single().callbackParameters["button_status"]);
	}

	/// <summary>
	/// A page_show for HOME also sends a piggy_bank SHOW when the bank holds 150, but not when it
	/// holds 99.
	/// </summary>
	[Theory]
	[InlineData(150, true)]
	[InlineData(99, false)]
	public void PageShowAlsoSendsPiggyShowFromTheThreshold(int piggy, bool shown)
	{
		Save(p => { p.TutorialPlayed = true; p.PiggyBankAmount = piggy; p.CurrentActiveTheme = "winter"; });
		Start();
		Run("Analytics SetScene 0");
		Has(Last("page_show"), "page_name=HOME,theme=WINTER");
		Assert.Equal("HOME", Adj("page_show").Last().callbackParameters["page_name"]);
		Assert.Equal(shown, Events("piggy_bank").Any(e => (string)e.Params["action"] == "SHOW" && (int)e.Params["piggy_count"] == piggy));
	}

	/// <summary>
	/// Calls within two minutes of the last send are dropped. The private lastLogTime is moved back
	/// by reflection to 2 min 1 s ago instead of waiting, after which a second CHANCE goes out. The
	/// cond flags are sent as 1 and 0.
	/// </summary>
	[Fact]
	public void VideoBlockChanceIsSentAtMostOnceInTwoMinutes()
	{
		Start();
		T.LogVideoBlockChance(true, false, true, false);
		T.LogVideoBlockChance(false, false, false, false);
		Assert.Single(Events("video_block"));
		Has(Last("video_block"), "step=CHANCE,cond1=1,cond2=0,cond3=1,cond4=0,gems_got=0");
		FieldInfo last = typeof(TGTalkingData).GetField("lastLogTime", BindingFlags.NonPublic | BindingFlags.Instance);
		last.SetValue(T, DateTime.Now.AddMinutes(-2).AddSeconds(-1));
		T.LogVideoBlockChance(false, true, false, false);
		Assert.Equal(2, Events("video_block").Length);
		Run("Analytics LogVideoBlock 3");
		Has(Last("video_block"), "step=TIMEOUT");
	}

	/// <summary>
	/// The stored amount already includes the added count. 104 − 8 = 96 to 104 crosses the SHOW
	/// threshold; 110 − 6 = 104 was already past it; 99 never reaches it. So the threshold lies
	/// above 99 and no higher than 104.
	/// </summary>
	[Theory]
	[InlineData(104, 8, true)]
	[InlineData(110, 6, false)]
	[InlineData(99, 5, false)]
	public void PiggyStoreSendsShowOnlyWhenCrossingTheThreshold(int amount, int count, bool shown)
	{
		Start();
		Pref.PiggyBankAmount = amount;
		T.LogPiggyBankAdd(count, TGTalkingData.PiggyBankSource.VIDEO_BLOCK);
		Has(Events("piggy_bank")[0].Params, "action=STORE,count=" + count + ",source=VIDEO_BLOCK");
		Assert.Equal(shown ? 2 : 1, Events("piggy_bank").Length);
	}

	/// <summary>
	/// Every piggy-bank event carries the scene set through SetScene as its placement, and the
	/// events are logged in call order.
	/// </summary>
	[Fact]
	public void PiggyBankBuyTimeoutClickAndChargedCarryTheScene()
	{
		Save(p => { p.TutorialPlayed = true; p.PiggyBankAmount = 40; });
		Start();
		T.SetScene(TGTalkingData.SceneName.RESULT_IN_GAME);
		T.LogPiggyBankBuy(3, TGTalkingData.PiggyBankUI.PANEL, false);
		T.LogPiggyBankBuy(3, TGTalkingData.PiggyBankUI.STORE, true);
		Run("Analytics LogPiggyBankTimeout 5");
		Run("Analytics LogPiggyBankClick false");
		Run("Analytics LogPiggyBankCharged");
		Assert.Equal(new[] { "PURCHASE_CLICK", "PURCHASE", "TIMEOUT", "CLOSE", "SHOW" }, Events("piggy_bank").Select(e => (string)e.Params["action"]));
		Assert.All(Events("piggy_bank"), e => Assert.Equal("RESULT_IN_GAME", e.Params["placement"]));
		Has(Last("piggy_bank"), "piggy_count=40");
	}

	/// <summary>
	/// Commands joined by '|' run in sequence, so a SHOW can come before the CLICK that is checked.
	/// </summary>
	[Theory]
	[InlineData("LogSetting Home", "setting", "source=Home,step=SHOW,theme=CLASSIC")]
	[InlineData("LogGemShopShow Home|LogGemShopClick Gems100", "shop", "source=Home,step=CLICK,iap_product_id=Gems100,piggy_count=0")]
	[InlineData("LogOnSaleShow HOME|LogOnSaleClick", "on_sale", "source=HOME,step=CLICK,offer=WelcomePack")]
	[InlineData("LogDangerShow bomb|LogDangerClick bomb", "item_recommend", "type=bomb,step=CLICK,theme=CLASSIC")]
	[InlineData("LogMaskButtonClicked 0", "mask", "source=HOME,step=CLICK")]
	[InlineData("SetRankLevel 7", "account.level", "level=7")]
	public void OneArgumentEventsReachTalkingData(string commands, string name, string pairs)
	{
		Start();
		foreach (string c in commands.Split('|')) Run("Analytics " + c);
		Has(Last(name), pairs);
	}

	/// <summary>
	/// The skin event is logged as SELECT to TalkingData but as CLICK to Adjust.
	/// </summary>
	[Fact]
	public void SkinMaskThemeDebugAndClickEventsCarryTheirSource()
	{
		Start();
		Run("SkinButton btnShowSkinSelection_Clicked false");
		Run("click btnSkin1");
		Has(Last("skin"), "source=HOME,step=SELECT,type=CAT");
		Assert.Equal("CLICK", Adj("skin").Single().callbackParameters["step"]);
		T.LogMaskSelected(true, 2);
		Has(Last("mask"), "source=HOME,step=BUY,type=2");
		T.LogThemeSelected(TGTalkingData.ThemeSelectionButton.AUTO, "winter");
		Has(Last("theme"), "source=AUTO,step=SELECT,type=WINTER");
		T.ReportDebug("crash", "Intro", "at Start");
		Has(Last("debug"), "type=crash,from=Intro,stacktrace=at Start");
		T.LogButtonClick(TGTalkingData.ButtonClick.SHARE, "result");
		Has(Last("click"), "source=result,button=SHARE,theme=CLASSIC");
	}

	/// <summary>
	/// A skin index past the end of the skin list throws IndexOutOfRangeException. The exception is
	/// logged and neither the skin event nor game_start is sent, because game_start also reads the
	/// selected skin.
	/// </summary>
	[Fact]
	public void OutOfRangeSkinIndexIsLoggedAndNotSent()
	{
		Start();
		Pref.selectedSkinIndex = 2;
		Run("Analytics LogSkinSelected 5");
		Run("Analytics LogGameStart false");
		Assert.Empty(Events("skin"));
		Assert.Empty(Events("game_start"));
		Assert.True(Logged("IndexOutOfRangeException"));
	}

	/// <summary>
	/// Both an empty and a null theme are reported as CLASSIC, and any other theme is reported in
	/// upper case, to both TalkingData and Adjust.
	/// </summary>
	[Theory]
	[InlineData("", "CLASSIC")]
	[InlineData(null, "CLASSIC")]
	[InlineData("winter", "WINTER")]
	public void ThemeNameIsClassicForAnEmptyTheme(string theme, string shown)
	{
		Start();
		Pref.CurrentActiveTheme = theme;
		Run("Analytics LogSetting Home");
		Assert.Equal(shown, Last("setting")["theme"]);
		Assert.Equal(shown, Adj("setting").Last().callbackParameters["theme"]);
	}

	/// <summary>
	/// Each Home action sends exactly one Adjust event with the given callback value.
	/// </summary>
	[Theory]
	[InlineData("Home BtnPlay_Clicked", "play_button", "source", "HOME")]
	[InlineData("Home BtnSettingsClicked", "setting", "source", "Home")]
	[InlineData("Home BtnGoToNormalHome_Clicked", "theme", "type", "SHAMAN")]
	[InlineData("Home ChangeLanguage English", "page_show", "page_name", "HOME")]
	[InlineData("SkinButton btnShowSkinSelection_Clicked false", "skin", "source", "HOME")]
	public void HomeActionsReachAdjust(string command, string token, string key, string value)
	{
		Start();
		Run(command);
		Assert.Equal(value, Adj(token).Single().callbackParameters[key]);
	}

	[Fact]
	public void ThinkingGameExampleTracksTestAndLogsDeviceId()
	{
		Start();
		// Clearing first leaves only the event sent by onClick, which Single then requires.
		TG.Tracked.Clear();
		Run("Analytics onClick");
		Run("Analytics onGetDeviceId");
		Assert.Equal("test", TG.Tracked.Single().Name);
		Assert.Equal("test", TG.Tracked.Single().Properties["test"]);
		Assert.True(Logged("deviceId:" + TG.getDeviceID()));
	}
}
