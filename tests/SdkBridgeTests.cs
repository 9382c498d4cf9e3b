/*
 * Drives the SDK bridge through the test world's command line and checks what comes out. Native
 * JSON callbacks go in with "SDK SendMessageToUnity". Each test then checks four things: the
 * console summary line on screen, the engine log, the calls recorded by AndroidDevice and the
 * events recorded by TalkingDataGA. Begin starts the game and then empties both recorders, so each
 * assertion sees only what the test body caused. The helpers read those recorders: call names in
 * order, the arguments of one method's latest call, and one event name's parameters flattened into
 * a comparable string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SOLVOVIK;
using UnityEngine;
using Xunit;

public class SdkBridgeTests : World
{
	/// <summary>
	/// Clearing after Start drops anything recorded while the game was built, so Assert.Empty and
	/// exact sequence checks count only the test's own calls.
	/// </summary>
	void Begin()
	{
		Start();
		AndroidDevice.Calls.Clear();
		TalkingDataGA.Sent.Clear();
	}

	/// <summary>
	/// Lets test data use single quotes inside C# strings: every ' becomes " before the payload
	/// reaches the bridge, so {'code':0} is sent as {"code":0}.
	/// </summary>
	static void Native(string json) { Run("SDK SendMessageToUnity " + json.Replace('\'', '"')); }

	/// <summary>
	/// Returns the first screen line beginning with the console prefix, or null when there is none,
	/// which tests use to assert that no summary was shown.
	/// </summary>
	static string Shown() { return Run("screen").Split('\n').FirstOrDefault(l => l.StartsWith("SDK/Console: ")); }

	static string[] Methods() { return AndroidDevice.Calls.Select(c => c.Method).ToArray(); }

	/// <summary>
	/// Last picks the most recent matching call, so repeated calls to one method are read by their
	/// final arguments; it throws if the method was never called.
	/// </summary>
	static object[] Args(string method) { return AndroidDevice.Calls.Last(c => c.Method == method).Args; }

	/// <summary>
	/// Each event's parameters are joined as key=value with commas, and events are joined with
	/// semicolons. One event with action LOADED, network VerticalInterstitialAD and result SUCCESS
	/// gives "action=LOADED,network=VerticalInterstitialAD,result=SUCCESS"; no matching events give
	/// the empty string.
	/// </summary>
	static string Td(string name) { return string.Join(";", Events(name).Select(e => string.Join(",", e.Params.Select(p => p.Key + "=" + p.Value)))); }

	static ZXGameRoleInfo Role()
	{
		var role = new ZXGameRoleInfo();
		// Gives every public field a distinct value, "r" plus its name, so argument arrays can be
		// matched position by position against ToStrings.
		foreach (FieldInfo f in typeof(ZXGameRoleInfo).GetFields()) f.SetValue(role, "r" + f.Name);
		return role;
	}

	/// <summary>
	/// Each row is a callback payload, the expected console summary (null when none should appear)
	/// and a text the log must contain. Summary lines are joined with " | " as the screen shows
	/// them, and the two rows that put a token in data2 expect it masked as ***.
	/// </summary>
	[Theory]
	[InlineData("{'funcType':'InitSuccess','code':0,'data0':'ok'}", "info ====== ok | AdType ====== 0", "sdk  init success  receive")]
	[InlineData("{'funcType':'InitFailed','code':3,'data0':'no'}", "info ====== no | AdType ====== 3", "sdk  init Failed")]
	[InlineData("{'funcType':'LoginSuccess','code':0,'data0':'u1','data1':'Ann','data2':'SECRET','data3':'p1'}", "登陆成功！ | uid ====== u1 | token ====== *** | userName ====== Ann | errMsg ====== p1", "onLoginSuccess")]
	[InlineData("{'funcType':'LoginFailed','code':0,'data0':'net'}", "登陆失败! | msg ====== net", "onLoginFailed  net")]
	[InlineData("{'funcType':'CancelLogin','code':0,'data0':'c'}", "取消登陆! | info ====== c", "OnCancelLogin")]
	[InlineData("{'funcType':'OnSwitchAccountSuccess','code':0,'data0':'u2','data1':'Bob','data2':'SECRET','data3':'e'}", "选择账号成功! | uid ====== u2 | token ====== *** | userName ====== Bob | errMsg ====== e", "onSwitchAccountSuccess")]
	[InlineData("{'funcType':'LogoutSuccess','code':0,'data0':'lo'}", "注销成功! | info ====== lo", "onLogoutSuccess")]
	[InlineData("{'funcType':'LogoutFailed','code':0,'data0':'lf'}", "注销失败! | msg ====== lf", "OnLogoutFailed  lf")]
	[InlineData("{'funcType':'GamePause','code':0,'data0':'gp'}", "info ====== gp", "callbackType:GamePausecode:0")]
	[InlineData("{'funcType':'CancelPause','code':0,'data0':'cp'}", "info ====== cp", "callbackType:CancelPausecode:0")]
	[InlineData("{'funcType':'GamePauseFailed','code':0,'data0':'pf'}", "游戏暂停失败! | msg ====== pf", "OnGamePauseFailed  pf")]
	[InlineData("{'funcType':'OnExitGame','code':0,'data0':'bye'}", "退出游戏! | msg ====== bye", "onExitSuccess")]
	[InlineData("{'funcType':'OnCancelExitGame','code':0,'data0':'ce'}", "取消退出游戏! | msg ====== ce", "OnCancelExitGame")]
	[InlineData("{'funcType':'OnNoImplement','code':0,'data0':'ni'}", "退出游戏没有执行! | msg ====== ni", "OnNoImplement  ni")]
	[InlineData("{'funcType':'PaySuccess','code':0,'data0':'c1','data1':12345,'data2':'x'}", "购买成功 | cpOrderID ====== c1 | orderID ====== 12345 | extraParam ====== x", "onPaySuccess")]
	[InlineData("{'funcType':'PayFailed','code':0,'data0':'c1','data1':'o1','data2':'x'}", "购买失败 | cpOrderID ====== c1 | orderID ====== o1 | extraParam ====== x", "OnPayFailed")]
	[InlineData("{'funcType':'CancelPay','code':0,'data0':'c1','data1':'o1','data2':'x'}", "取消购买 | cpOrderID ====== c1 | orderID ====== o1 | extraParam ====== x", "onPayCancel")]
	[InlineData("{'funcType':'CreatRoleSuccess','code':0,'data0':'Nick','data1':7}", "创建角色成功! | roleName ====== Nick | roleID ====== 7", "callbackType:CreatRoleSuccess")]
	[InlineData("{'funcType':'SetGameDataInfo','code':0,'data0':'s1','data1':'S','data2':'R','data3':'r1','data4':3,'data5':1,'data6':50,'data7':'P'}", "serverID ====== s1 | serverName ====== S | roleName ====== R | roleID ====== r1 | roleLevel ====== 3 | vipLevel ====== 1 | gameBalance ====== 50 | partyName ====== P", "callbackType:SetGameDataInfo")]
	[InlineData("{'funcType':'Log','code':5,'data0':'hi'}", null, "code :5   AtUnity Log : hi")]
	[InlineData("{'funcType':'OnLoaded','code':2,'data0':'i'}", "info ====== i | AdType ====== 2", "onInterstitialReady")]
	[InlineData("{'funcType':'OnLoadFail','code':1,'data0':'nofill'}", "info ====== nofill", "OnVideoFailed from WatchAdPanel: nofill")]
	[InlineData("{'funcType':'OnShow','code':1,'data0':'s'}", "info ====== s", "action:OPENING-------adtype:VerticalRewardVideoAD")]
	[InlineData("{'funcType':'OnHide','code':1,'data0':'h'}", "info ====== h", "CallbackBase  OnAdHide")]
	[InlineData("{'funcType':'OnComplete','code':1,'data0':'c'}", "info ====== c", "OnAdCompleted = null")]
	[InlineData("{'funcType':'OnClose','code':1,'data0':'x'}", "info ====== x", "action:CLOSE-------adtype:VerticalRewardVideoAD")]
	[InlineData("{'funcType':'OnClick','code':2,'data0':'k'}", "info ====== k", "interstitial action=CLICK")]
	[InlineData("{'funcType':'OnReward','code':1,'data0':'w'}", "info ====== w | AdType ====== 1", "action:REWARDED-------adtype:VerticalRewardVideoAD")]
	public void NativeCallbackReachesItsHandlerAndTheConsole(string json, string summary, string log)
	{
		Begin();
		Native(json);
		// Shown returns null when no console line exists, so the Log row, with its null summary,
		// checks that nothing reaches the console.
		Assert.Equal(summary == null ? null : "SDK/Console: " + summary, Shown());
		Assert.True(Logged(log));
		// The token value from data2 must appear neither on screen nor in the log, whichever row
		// runs.
		Assert.DoesNotContain("SECRET", Run("screen"));
		Assert.False(Logged("SECRET"));
	}

	[Fact]
	public void WithoutConsoleTheSummaryIsLogged()
	{
		Begin();
		// With the console field set to null, the same summary goes to the log instead, as lines
		// each ending in a newline, and nothing is shown.
		SDKManager.Instance.GetComponent<Android_Call_Unity>().console = null;
		Native("{'funcType':'CancelLogin','code':0,'data0':'c'}");
		Assert.True(Logged("取消登陆!\ninfo ====== c\n"));
		Assert.Null(Shown());
	}

	/// <summary>
	/// An unknown funcType is only logged together with its code. A payload missing code or
	/// funcType ends in a KeyNotFoundException. In all three rows no handler, console line or
	/// device call follows.
	/// </summary>
	[Theory]
	[InlineData("{'funcType':'Nope','code':5,'data0':'x'}", "callbackType:Nopecode:5")]
	[InlineData("{'funcType':'LoginFailed','data0':'x'}", "KeyNotFoundException")]
	[InlineData("{'code':0,'data0':'x'}", "KeyNotFoundException")]
	public void UnknownOrMalformedPayloadRunsNoHandler(string json, string log)
	{
		Begin();
		Native(json);
		Assert.True(Logged(log));
		Assert.Null(Shown());
		Assert.Empty(AndroidDevice.Calls);
		// The second row names LoginFailed, so this confirms that its handler did not run when
		// code was missing.
		Assert.False(Logged("onLoginFailed"));
	}

	[Fact]
	public void FormatResultStrWithUnequalArraysIsNull()
	{
		Begin();
		// FormatResultStr is private and is reached by reflection; two keys against one value make
		// it return null and log the count mismatch.
		MethodInfo format = typeof(Android_Call_Unity).GetMethod("FormatResultStr", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Null(format.Invoke(SDKManager.Instance.GetComponent<Android_Call_Unity>(), new object[] { "A\n", new[] { "a", "b" }, new[] { "1" } }));
		Assert.True(Logged("Key与Value个数不同"));
	}

	[Fact]
	public void RequestsReachTheDevice()
	{
		Begin();
		// Login and GameLogin both become RequestLogin here, since no login has succeeded yet;
		// "IsFuncSupport 2" is passed to the device as the int 2.
		foreach (string m in new[] { "Login", "GameLogin", "Logout", "GetChannelId", "GetChannelName", "GetChannelVersion", "GetChannelType", "GetSDKVersion", "GetDeviceID", "IsChannelHasExitDialog", "IsFuncSupport 2" })
			Run("SDK " + m);
		Assert.Equal(new[] { "RequestLogin", "RequestLogin", "RequestLogout", "GetChannelId", "GetChannelName", "GetChannelVersion", "GetChannelType", "GetSDKVersion", "GetDeviceID", "IsChannelHasExitDialog", "IsFuncSupport" }, Methods());
		Assert.Equal(new object[] { 2 }, Args("IsFuncSupport"));
		SDKManager sdk = SDKManager.Instance;
		// The device's return values are set here, so the next assertions show that the SDK
		// getters hand back what the device returns.
		AndroidDevice.Values["GetChannelName"] = "mi";
		AndroidDevice.Values["GetChannelType"] = 7;
		AndroidDevice.Values["IsFuncSupport"] = false;
		Assert.Equal("mi", sdk.GetChannelName());
		Assert.Equal(7, sdk.GetChannelType());
		Assert.False(sdk.IsFuncSupport(AndroidFuncType.Exit));
		Assert.Equal(AndroidDevice.Values["GetDeviceID"], sdk.GetDeviceID());

		var order = new ZXOrderInfo { goodsID = "g1", goodsName = "Gems", goodsDesc = "d", quantifier = "q", cpOrderID = "cp", callbackUrl = "u", extrasParams = "e", price = 6.5, amount = 60, count = 1 };
		ZXGameRoleInfo role = Role();
		sdk.Pay(order, role);
		// Pay sends the order's ToObjects followed by only the first nine role strings, while the
		// four role methods below receive every role string.
		Assert.Equal(order.ToObjects().Concat(role.ToStrings().Take(9)), Args("RequestPay"));
		foreach (Action<ZXGameRoleInfo> call in new Action<ZXGameRoleInfo>[] { sdk.CreateRole, sdk.EnterGame, sdk.UpdateRole, sdk.NotifyZone })
			call(role);
		foreach (string m in new[] { "CreateRole", "EnterGame", "UpdateRole", "NotifyZone" })
			Assert.Equal(role.ToStrings(), Args(m));
		// Two seconds of waiting check that a pay request alone logs no onPaySuccess.
		Run("wait 2");
		Assert.False(Logged("onPaySuccess"));
	}

	[Fact]
	public void GameLoginAsksOnlyWhileLoggedOut()
	{
		Begin();
		Run("SDK GameLogin");
		Native("{'funcType':'LoginSuccess','code':0,'data0':'u','data1':'n','data2':'t','data3':''}");
		// After LoginSuccess a second GameLogin asks nothing, so exactly one RequestLogin is
		// recorded.
		Run("SDK GameLogin");
		Assert.Equal(new[] { "RequestLogin" }, Methods());
	}

	[Theory]
	[InlineData("net", 1)]
	[InlineData("onAccountInvalid", 0)]
	public void FailedLoginAsksAgainUnlessAccountInvalid(string msg, int asks)
	{
		Begin();
		Native("{'funcType':'LoginFailed','code':0,'data0':'" + msg + "'}");
		Assert.Equal(asks, Methods().Count(m => m == "RequestLogin"));
	}

	[Fact]
	public void SlideyRoleIsTheDeviceIdAndTheZoneIsNotifiedOncePerLogin()
	{
		Begin();
		// The device ID becomes both the saved SlideyRoleInfo and the role ID at argument index 3,
		// and the role name at index 2 is Nick followed by that ID.
		string id = (string)AndroidDevice.Values["GetDeviceID"];
		Run("SDK SlideyCreateRole");
		Assert.Equal(id, PlayerPrefs.GetString("SlideyRoleInfo"));
		Assert.Equal(id, Args("CreateRole")[3]);
		Assert.Equal("Nick" + id, Args("CreateRole")[2]);
		// The zone is not notified at creation but after a delay: none at once, one after half a
		// second.
		Assert.DoesNotContain("NotifyZone", Methods());
		Run("wait 0.5");
		Assert.Equal(id, Args("NotifyZone")[3]);
		// Repeating create and notify within the same login adds no NotifyZone. After a new
		// LoginSuccess one more NotifyZone goes out, while CreateRole stays at one across both
		// logins.
		Run("SDK SlideyCreateRole");
		Run("SDK SlideyNotifyZone");
		Assert.Equal(1, Methods().Count(m => m == "NotifyZone"));
		Native("{'funcType':'LoginSuccess','code':0,'data0':'u','data1':'n','data2':'t','data3':''}");
		Run("SDK SlideyCreateRole");
		Run("SDK SlideyNotifyZone");
		Assert.Equal(2, Methods().Count(m => m == "NotifyZone"));
		Assert.Equal(1, Methods().Count(m => m == "CreateRole"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ExitUsesTheChannelDialogWhenThereIsOne(bool dialog)
	{
		Begin();
		// With a channel dialog the SDK sends ExitGame and does not run the game's own callback;
		// without one it runs the callback and sends no ExitGame.
		AndroidDevice.Values["IsChannelHasExitDialog"] = dialog;
		bool own = false;
		SDKManager.Instance.Exit(() => own = true);
		Assert.Equal(dialog, Methods().Contains("ExitGame"));
		Assert.Equal(!dialog, own);
	}

	/// <summary>
	/// Rows give funcType, the ad type code (2 is VerticalInterstitialAD, 1 VerticalRewardVideoAD),
	/// the handler method that must be logged, the TalkingData event name and its flattened
	/// parameters. A null name means neither event may be sent.
	/// </summary>
	[Theory]
	[InlineData("OnLoaded", 2, "OnAdLoaded", "interstitial", "action=LOADED,network=VerticalInterstitialAD,result=SUCCESS")]
	[InlineData("OnLoadFail", 1, "OnAdFailedToLoad", "video_ads_new", "result=action:FAILED-------adtype:")]
	[InlineData("OnShow", 1, "OnAdOpening", "video_ads_new", "result=action:OPENING-------adtype:VerticalRewardVideoAD")]
	[InlineData("OnClose", 2, "OnAdClosed", "interstitial", "action=CLOSE,network=VerticalInterstitialAD,result=SUCCESS")]
	[InlineData("OnClick", 1, "OnAdLeavingApplication", "video_ads_new", "result=action:CLICK-------adtype:VerticalRewardVideoAD")]
	[InlineData("OnReward", 2, "OnAdRewarded", "interstitial", "action=REQUEST,network=VerticalInterstitialAD,result=SUCCESS")]
	[InlineData("OnComplete", 1, "OnAdCompleted", null, "")]
	[InlineData("OnHide", 2, "OnAdHide", null, "")]
	public void AdEventGoesToTheRegisteredHandlerAndTalkingData(string funcType, int code, string handled, string td, string sent)
	{
		Begin();
		// Registering under the Init type replaces the handler the game put in that slot, so the
		// event reaches this one.
		var handler = new GameObject("handler").AddComponent<ADCallBackBase>();
		handler.Init((ADsType)code);
		SDKManager.Instance.RegisterCallback(handler);
		Assert.Same(handler, SDKManager.Instance.AllAdcallback[(ADsType)code]);
		Native("{'funcType':'" + funcType + "','code':" + code + ",'data0':'m'}");
		Assert.True(Logged("CallbackBase  " + handled));
		// For a null td both event names are flattened and concatenated, which is empty only if
		// neither was sent.
		Assert.Equal(sent, td == null ? Td("interstitial") + Td("video_ads_new") : Td(td));
	}

	[Fact]
	public void StaleRemoveCallbackLeavesTheNewHandler()
	{
		Begin();
		var handler = new GameObject("handler").AddComponent<ADCallBackBase>();
		handler.Init(ADsType.VerticalInterstitialAD);
		SDKManager.Instance.RegisterCallback(handler);
		// Removing a handler that no longer holds its slot leaves the current one in place.
		SDKManager.Instance.RemoveCallback(ZXInterstitialAd.Instance);
		Assert.Same(handler, SDKManager.Instance.AllAdcallback[ADsType.VerticalInterstitialAD]);
		SDKManager.Instance.RemoveCallback(handler);
		// With the slot emptied the event only logs that nothing is registered, yet the
		// TalkingData event is still sent.
		Native("{'funcType':'OnLoaded','code':2,'data0':'m'}");
		Assert.True(Logged("VerticalInterstitialAD   no register"));
		Assert.Equal("action=LOADED,network=VerticalInterstitialAD,result=SUCCESS", Td("interstitial"));
	}

	[Fact]
	public void ZXAdsRegisterLoadWhileActiveAndReport()
	{
		Begin();
		Assert.Same(ZXInterstitialAd.Instance, SDKManager.Instance.AllAdcallback[ADsType.VerticalInterstitialAD]);
		Assert.Same(ZXRewardBasedVideoAd.Instance, SDKManager.Instance.AllAdcallback[ADsType.VerticalRewardVideoAD]);
		// Before InitSuccess LoadAd makes no device call. After it, each ad asks to load with its
		// type code and the unit ID, interstitial 2 first, then video 1.
		Run("SDK LoadAd unit-x");
		Assert.Empty(AndroidDevice.Calls);
		Native("{'funcType':'InitSuccess','code':0,'data0':'ok'}");
		Run("SDK LoadAd unit-x");
		Assert.Equal(new object[] { 2, "unit-x" }, AndroidDevice.Calls[0].Args);
		Assert.Equal(new object[] { 1, "unit-x" }, AndroidDevice.Calls[1].Args);
		Assert.False(ZXInterstitialAd.Instance.IsLoaded());
		Native("{'funcType':'OnLoaded','code':2,'data0':'m'}");
		Native("{'funcType':'OnLoaded','code':1,'data0':'m'}");
		Assert.True(ZXInterstitialAd.Instance.IsLoaded());
		Assert.True(ZXRewardBasedVideoAd.Instance.IsLoaded());
		Assert.True(Logged("onInterstitialReady"));
		Assert.True(Logged("OnVideoLoaded from WatchAdPanel"));
		// Both loaded ads are shown, and Destroy then sends one call, carrying code 2.
		Run("SDK Show");
		Run("SDK Destroy");
		Assert.Equal(new[] { "ShowAD", "ShowAD", "Destroy" }, Methods().Skip(2));
		Assert.Equal(new object[] { 2 }, Args("Destroy"));
	}

	[Fact]
	public void ZXAdsKeepTheirStateForAGameThatOnlyPolls()
	{
		// The SDK object is built inactive, so every component is added before any of them starts.
		// The reward ad's unit is never set, and its later load request carries an empty string.
		new GameObject("Analytics").AddComponent<TGTalkingData>();
		var sdk = new GameObject("SDK");
		sdk.SetActive(false);
		sdk.AddComponent<SDKManager>();
		sdk.AddComponent<Android_Call_Unity>();
		ZXInterstitialAd interstitial = sdk.AddComponent<ZXInterstitialAd>();
		interstitial.adUnitId = "interstitial-unit";
		ZXRewardBasedVideoAd reward = sdk.AddComponent<ZXRewardBasedVideoAd>();
		reward.aDsType = ADsType.VerticalRewardVideoAD;
		sdk.SetActive(true);
		// Advances the engine once so the components run before any callback arrives.
		EngineHost.Step(1);
		Native("{'funcType':'InitSuccess','code':0,'data0':'ok'}");
		Native("{'funcType':'OnLoaded','code':2,'data0':'m'}");
		Native("{'funcType':'OnLoaded','code':1,'data0':'m'}");
		Assert.True(interstitial.IsLoaded() && reward.IsLoaded());
		// Closing the interstitial and a failed video load both clear IsLoaded, and just over a
		// second later the video asks to load again.
		Native("{'funcType':'OnClose','code':2,'data0':'m'}");
		Native("{'funcType':'OnLoadFail','code':1,'data0':'nofill'}");
		Assert.False(interstitial.IsLoaded() || reward.IsLoaded());
		Run("wait 1.1");
		Assert.Equal(new object[] { 1, "" }, Args("LoadAD"));
	}

	[Theory]
	[InlineData(1, "reward-unit")]
	[InlineData(2, "interstitial-unit")]
	public void FailedLoadRetriesEachUnscaledSecond(int code, string unit)
	{
		Begin();
		Native("{'funcType':'InitSuccess','code':0,'data0':'ok'}");
		Native("{'funcType':'OnLoadFail','code':" + code + ",'data0':'nofill'}");
		// With timeScale 0 the retry still fires, so its delay counts unscaled time: nothing at
		// 0.9 seconds, one LoadAD by 1.1.
		Time.timeScale = 0;
		Run("wait 0.9");
		Assert.Empty(AndroidDevice.Calls);
		Run("wait 0.2");
		Assert.Equal(new object[] { code, unit }, Args("LoadAD"));
		// A second failure schedules one more retry only; the extra two-second wait shows that
		// retries stop without a new failure, leaving two LoadAD calls.
		Native("{'funcType':'OnLoadFail','code':" + code + ",'data0':'nofill'}");
		Run("wait 1.1");
		Run("wait 2");
		Assert.Equal(2, Methods().Count(m => m == "LoadAD"));
	}

	[Fact]
	public void OrderInfoRoundTrips()
	{
		var order = new ZXOrderInfo { goodsID = "g1", goodsName = "Gems", goodsDesc = "d", quantifier = "q", cpOrderID = "cp", callbackUrl = "u", extrasParams = "e", price = 6.5, amount = 60, count = 3 };
		var copy = new ZXOrderInfo();
		// SetDate reads back the ToObjects array, and equal ToStrings plus the numeric price and
		// count show the fields survive with their types.
		copy.SetDate(order.ToObjects());
		Assert.Equal(order.ToStrings(), copy.ToStrings());
		Assert.Equal(6.5, copy.price);
		Assert.Equal(3, copy.count);
	}
}
