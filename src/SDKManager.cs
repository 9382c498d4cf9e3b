/*
 * Keeps one `SDKManager` alive across scenes as a singleton. It forwards the game's login,
 * payment, role, exit, channel-query and ad requests to `ZX_Util`, and its public On... methods
 * take the results back. Three pieces of state are shared. The static `_isActive` flag is set by
 * `SdkActiveSuccess` and gates ad loading in the ad classes. `isLogin` is set by the login
 * callbacks and read by `GameLogin`. `isCallcallnotifyZone` limits zone notification to once per
 * successful login. Ad events arrive keyed by `ADsType`, go to the `ADCallBackBase` registered for
 * that type in `AllAdcallback`, and reward-video and interstitial events are also logged to
 * `TGTalkingData`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SOLVOVIK;


public class SDKManager : MonoBehaviour
{

    /// <summary>
    /// Static so callers can check it without `Instance`; it is false until `SdkActiveSuccess`
    /// runs, and `ZXInterstitialAd` skips loading and retries while it is false.
    /// </summary>
    public static bool isActive
    {
        get
        {
            return _isActive;
        }
    }

    /// <summary>
    /// Null until the first `SDKManager`'s `Awake` has run, so callers in other `Awake` methods may
    /// see null.
    /// </summary>
    public static SDKManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Only the first instance becomes the singleton, survives scene loads and creates the callback
    /// dictionary; a later instance leaves `instance` pointing at the first and its own
    /// `AllAdcallback` stays null.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            AllAdcallback = new Dictionary<ADsType, ADCallBackBase>();
            _isActive = false;
            isLogin = false;
        }
    }

    /// <summary>
    /// method is called when sdk initiation have succeeded.
    /// </summary>
    public void SdkActiveSuccess()
    {
        // Only the singleton's `Awake` sets this back to false.
        _isActive = true;
    }

    /// <summary>
    /// method is called when login to channel platform.
    /// </summary>
    public bool GameLogin()
    {
        // Returns the current flag, not the outcome of this request: on the first call it returns
        // false, and login completes later through `OnLoginSuccess`, so callers must call again or
        // wait for that callback.
        if (!isLogin)
        {
            ZX_Util.RequestLogin();
        }
        return isLogin;
    }

    /// <summary>
    /// method is called when  slidey create role .
    /// </summary>
    public void SlideyCreateRole()
    {
        // The saved key holds the role ID chosen on the first run (the device ID), so a role is
        // created only once per saved `PlayerPrefs` and later runs only notify the zone; an ID of
        // "abc" gives the name "Nick" + "abc" = "Nickabc".
        if (PlayerPrefs.HasKey("SlideyRoleInfo"))
        {
            Debug.Log("SlideyCreateRole   1111111111111");
            SlideyRoleInfo.gameRoleID = PlayerPrefs.GetString("SlideyRoleInfo");
            SlideyRoleInfo.gameRoleName = "Nick" + PlayerPrefs.GetString("SlideyRoleInfo");
            Debug.Log(" SlideyCreateRole  角色已经创建过 :" + SlideyRoleInfo.gameRoleID);
            // Called directly here; `SlideyNotifyZone` does nothing if it already ran since the
            // last login.
            SlideyNotifyZone();
        }
        else
        {

            // First run: the ID is saved before `CreateRole` so the next launch takes the branch
            // above with the same ID.
            ZXGameRoleInfo tempRoleInfo = new ZXGameRoleInfo();
            tempRoleInfo.gameRoleID = Instance.GetDeviceID();
            tempRoleInfo.gameRoleName = "Nick" + Instance.GetDeviceID();
            PlayerPrefs.SetString("SlideyRoleInfo", tempRoleInfo.gameRoleID);
            Instance.CreateRole(tempRoleInfo);
            Debug.Log(" SlideyCreateRole  CreateRole  gameRoleID " + tempRoleInfo.gameRoleID);
            // `Invoke` looks the method up by its string name on this component 0.5 seconds later,
            // so the zone notification follows `CreateRole` by that delay; renaming
            // `SlideyNotifyZone` breaks this call.
            Invoke("SlideyNotifyZone", 0.5f);
        }
    }

    /// <summary>
    /// method is called when slidey notifyZone
    /// </summary>
    public void SlideyNotifyZone()
    {
        // The flag is false by default and cleared by `OnLoginSuccess`, so the zone is notified at
        // most once per successful login.
        if (!isCallcallnotifyZone)
        {
            ZXGameRoleInfo tempRoleInfo = new ZXGameRoleInfo();

            // Builds the role from the same source as `SlideyCreateRole`, so both send the same ID
            // and "Nick"-prefixed name.
            if (PlayerPrefs.HasKey("SlideyRoleInfo"))
            {
                Debug.Log("SlideyNotifyZone   1111111111111");
                tempRoleInfo.gameRoleID = PlayerPrefs.GetString("SlideyRoleInfo");
                tempRoleInfo.gameRoleName = "Nick" + PlayerPrefs.GetString("SlideyRoleInfo");
            }
            else
            {
                Debug.Log("SlideyNotifyZone   22222222222222");
                tempRoleInfo.gameRoleID = Instance.GetDeviceID();
                tempRoleInfo.gameRoleName = "Nick" + Instance.GetDeviceID();
            }

            NotifyZone(tempRoleInfo);
            isCallcallnotifyZone = true;
        }
    }

    /// <summary>
    /// method is called when you want to exit game.
    /// </summary>
    /// <param name="_ownExit"></param>
    public void Exit(Action _ownExit = null)
    {
        // When the channel has its own exit dialog, exit goes through the SDK and the app quits in
        // `OnExitSuccess`; otherwise the game's action runs, and with null nothing happens.
        if (ZX_Util.IsChannelHasExitDialog())
        {
            ZX_Util.ExitGame();
        }
        else
        {
            if (null != _ownExit)
            {
                _ownExit();
            }
        }
    }

    /// <summary>
    /// method is called when you want to Login.
    /// </summary>
    public void Login()
    {
        ZX_Util.RequestLogin();
    }

    /// <summary>
    /// method is called when you want to LoginOut.
    /// </summary>
    public void Logout()
    {
        ZX_Util.RequestLogout();
    }

    /// <summary>
    /// method is called when you want to Pay.
    /// </summary>
    public void Pay(ZXOrderInfo orderInfo, ZXGameRoleInfo gameRoleInfo)
    {
        ZX_Util.RequestPay(orderInfo, gameRoleInfo);
    }

    /// <summary>
    /// 创建角色 方法说明：method is used to create role in game.
    /// </summary>
    public void CreateRole(ZXGameRoleInfo gameRoleInfo)
    {
        ZX_Util.CreateRole(gameRoleInfo);
    }

    /// <summary>
    /// 进入游戏 方法说明：method is used to enter game.
    /// </summary>
    public void EnterGame(ZXGameRoleInfo gameRoleInfo)
    {
        ZX_Util.EnterGame(gameRoleInfo);
    }

    /// <summary>
    /// 更新角色信息 方法说明：method is used to update role.
    /// </summary>
    public void UpdateRole(ZXGameRoleInfo gameRoleInfo)
    {
        ZX_Util.UpdateRole(gameRoleInfo);
    }

    /// <summary>
    /// 代理游服登陆 方法说明：method is used to notify zone.
    /// </summary>
    public void NotifyZone(ZXGameRoleInfo gameRoleInfo)
    {
        ZX_Util.NotifyZone(gameRoleInfo);
    }

    public void OnLoginSuccess(ZXUserInfo _userInfo)
    {
        Debug.Log("  onLoginSuccess  ");
        // Clearing `isCallcallnotifyZone` lets `SlideyNotifyZone` send again after each new login.
        isLogin = true;      
        isCallcallnotifyZone = false;
    }

    public void OnLoginFailed(string _errMsg)
    {
        isLogin = false;
        // "onAccountInvalid" leaves the player logged out with no retry; every other message calls
        // `Login` again, so repeated failures keep re-requesting login.
        if (_errMsg == "onAccountInvalid")
        {
        }
        else
        {
            //其它异常也跳转登录
            Login();
        }

        Debug.Log(" onLoginFailed  " + _errMsg);
    }

    public void OnCancelLogin()
    {
        Debug.Log(" OnCancelLogin  ");

    }

    public void OnSwitchAccountSuccess(ZXUserInfo _userInfo)
    {
        Debug.Log("  onSwitchAccountSuccess ");
    }

    public void OnLogoutSuccess()
    {
        Debug.Log(" onLogoutSuccess  ");
    }

    public void OnLogoutFailed(string _errMsg)
    {
        Debug.Log(" OnLogoutFailed  " + _errMsg);
    }

    public void OnGamePauseFailed(string _errMsg)
    {
        Debug.Log(" OnGamePauseFailed  " + _errMsg);
    }

    public void OnExitSuccess()
    {
        Debug.Log(" onExitSuccess  ");
        // `Application.Quit` ends the player build; in the Unity Editor it has no effect.
        Application.Quit();
    }

    public void OnCancelExitGame()
    {
        Debug.Log(" OnCancelExitGame  ");
    }

    public void OnNoImplement(string _msg)
    {
        Debug.Log(" OnNoImplement  " + _msg);
    }

    public void OnPaySuccess(ZXPayResult _result)
    {
        Debug.Log(" onPaySuccess  ");
    }

    public void OnPayFailed(ZXPayResult _result)
    {
        Debug.Log(" OnPayFailed  ");
    }

    public void OnPayCancel(params object[] objs)
    {
        ZXPayResult _result = new ZXPayResult();
        // Arguments are read by position: 0 is the game's order ID, 1 the order ID, 2 the extra
        // parameter; fewer than three throws IndexOutOfRangeException and a null entry throws on
        // `ToString`.
        _result.cpOrderId = objs[0].ToString();
        _result.orderId = objs[1].ToString();
        _result.extraParam = objs[2].ToString();
        Debug.Log(" onPayCancel  ");
    }
    #region Public properties


    /// <summary>
    /// get the Channel ID 获取包装渠道的渠道号
    /// </summary>
    /// <returns></returns>
    public string GetChannelId()
    {
        return ZX_Util.GetChannelId();
    }

    /// <summary>
    /// get the Channel name 获取包装渠道的渠道名称
    /// </summary>
    /// <returns></returns>
    public string GetChannelName()
    {
        return ZX_Util.GetChannelName();
    }
    /// <summary>
    /// get the Channel sdk version 获取包装渠道的SDK版本号
    /// </summary>
    /// <returns></returns>

    public string GetChannelVersion()
    {
        return ZX_Util.GetChannelVersion();
    }

    /// <summary>
    /// get the Channel type 获取包装渠道的渠道类型
    /// </summary>
    /// <returns></returns>
    public int GetChannelType()
    {
        return ZX_Util.GetChannelType();
    }

    /// <summary>
    /// get game's sdk version 获取游戏sdk版本号
    /// </summary>
    /// <returns></returns>
    public string GetSDKVersion()
    {
        return ZX_Util.GetSDKVersion();
    }

    /// <summary>
    /// get the device ID 获取设备ID
    /// </summary>
    /// <returns></returns>
    public string GetDeviceID()
    {
        // Used by the Slidey methods as the role ID, so the role is tied to this device.
        return ZX_Util.GetDeviceID();
    }

    /// <summary>
    /// 是否有退出界面
    /// </summary>
    /// <returns></returns>
    public bool IsChannelHasExitDialog()
    {
        return ZX_Util.IsChannelHasExitDialog();
    }

    /// <summary>
    /// 是否支AndroidFuncType类型的功能
    /// </summary>
    /// <param name="funcType">功能类型</param>
    /// <returns>True表示支持，false表示不支持</returns>
    public bool IsFuncSupport(AndroidFuncType funcType)
    {
        return ZX_Util.IsFuncSupport(funcType);
    }

    /// <summary>
    /// load Horizontal RewardVideo AD or Vertical  RewardVideo AD or Vertical Interstitial AD  or Vertical  Banner AD or GDT Horizontal RewardVideo AD
    /// </summary>
    /// <param name="_aduid"></param>
    public void Load(ADsType aDsType, string _aduid)
    {
        ZX_Util.LoadAD(aDsType, _aduid);
    }

    /// <summary>
    /// show Horizontal RewardVideo AD or Vertical  RewardVideo AD or Vertical Interstitial AD  or Vertical  Banner AD  or GDT Horizontal RewardVideo AD
    /// </summary>
    public void Show(ADsType aDsType)
    {
        ZX_Util.ShowAD(aDsType);
    }

    /// <summary>
    /// Destroy Horizontal RewardVideo AD or Vertical  RewardVideo AD or Vertical Interstitial AD  or Vertical  Banner AD    or GDT Horizontal RewardVideo AD
    /// </summary>
    public void Destroy(ADsType aDsType)
    {
        ZX_Util.Destroy(aDsType);
    }

    #endregion

    /// <summary>
    /// 注册回调
    /// </summary>
    /// <param name="callback"></param>
    public void RegisterCallback(ADCallBackBase callback)
    {
        // Keeps one callback per `ADsType`: registering another object for the same type replaces
        // the old one instead of letting `Add` throw on a duplicate key; a null callback throws.
        if (AllAdcallback.ContainsKey(callback.aDsType))
        {
            AllAdcallback.Remove(callback.aDsType);
        }

        AllAdcallback.Add(callback.aDsType, callback);
    }

    /// <summary>
    /// 反注册回调
    /// </summary>
    /// <param name="callback"></param>
    public void RemoveCallback(ADCallBackBase callback)
    {
        // Removes only when the registered entry is this same object, so a replaced callback
        // cannot unregister its successor; a null callback or dictionary does nothing.
        if (callback != null && AllAdcallback != null && AllAdcallback.ContainsKey(callback.aDsType) && AllAdcallback[callback.aDsType] == callback)
        {
            AllAdcallback.Remove(callback.aDsType);
        }
    }


    #region

    /// <summary>
    /// Every ad handler below forwards to the callback registered for the type or logs a warning if
    /// none, and most then log to `TGTalkingData` only for `VerticalRewardVideoAD` and
    /// `VerticalInterstitialAD`; a callback that throws skips that logging.
    /// </summary>
    public void OnAdLoaded(ADsType aDsType)
    {
        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdLoaded();
        }
        Debug.Log("sdkmanager TGTalkingData  OnAdLoaded ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.LOADED, aDsType.ToString(), "SUCCESS");
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.LOADED, aDsType.ToString(), "SUCCESS");
        }
    }
    public void OnAdFailedToLoad(ADsType aDsType, string errormsg)
    {
        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdFailedToLoad(errormsg);
        }
        Debug.Log("sdkmanager TGTalkingData  onFail ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            // Failure logs pass null as the ad name and the SDK error message in place of the
            // status text.
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.FAILED, null, errormsg);
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.FAILED, null, errormsg);
        }
    }

    public void OnAdOpening(ADsType aDsType)
    {

        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdOpening();
        }
        Debug.Log("sdkmanager TGTalkingData OnAdClosed ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.OPENING, aDsType.ToString(), "SUCCESS");
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.OPENING, aDsType.ToString(), "SUCCESS");
        }
    }
    /// <summary>
    /// Started, completed and hide events are forwarded only, with no `TGTalkingData` logging.
    /// </summary>
    public void OnAdStarted(ADsType aDsType)
    {
        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdStarted();
        }
    }

    public void OnAdClosed(ADsType aDsType)
    {

        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdClosed();
        }
        Debug.Log("sdkmanager TGTalkingData  OnAdClosed ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.CLOSE, aDsType.ToString(), "SUCCESSCLOSE");
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.CLOSE, aDsType.ToString(), "SUCCESS");
        }
    }
    public void OnAdRewarded(ADsType aDsType)
    {

        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdRewarded();
        }
        Debug.Log("sdkmanager TGTalkingData  OnAdRewarded ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.REWARDED, aDsType.ToString(), "SUCCESSREWARD");
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.REQUEST, aDsType.ToString(), "SUCCESS");
        }
    }
    public void OnAdLeavingApplication(ADsType aDsType)
    {

        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdLeavingApplication();
        }
        Debug.Log("sdkmanager TGTalkingData  onclick ");
        if (aDsType == ADsType.VerticalRewardVideoAD)
        {
            TGTalkingData.inst.LogVideoAds_ZX(TGTalkingData.VideoAdsAction.CLICK, aDsType.ToString(), "SUCCESS");
        }
        else if (aDsType == ADsType.VerticalInterstitialAD)
        {
            TGTalkingData.inst.LogInterstitialAds(TGTalkingData.InterstitialAdsPlacement.NULL, TGTalkingData.InterstitialAdsAction.CLICK, aDsType.ToString(), "SUCCESS");
        }
    }
    public void OnAdCompleted(ADsType aDsType)
    {

        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdCompleted();
        }
    }

    public void OnAdHide(ADsType aDsType)
    {
        if (!AllAdcallback.ContainsKey(aDsType))
        {
            Debug.LogWarning(aDsType.ToString() + "   no register  ");
        }
        else
        {
            AllAdcallback[aDsType].CallOnAdHide();
        }

    }
    #endregion

    /// <summary>
    /// Filled only in the saved-role branch of `SlideyCreateRole`.
    /// </summary>
    public ZXGameRoleInfo SlideyRoleInfo = new ZXGameRoleInfo();

    private static bool _isActive;
    private static SDKManager instance;
    /// <summary>
    /// Instance fields, so only the singleton's values are ever updated by the login callbacks.
    /// </summary>
    bool isLogin;
    bool isCallcallnotifyZone;

    /// <summary>
    /// Null until the singleton's `Awake` runs; other components reading it in their own `Awake`
    /// may find it missing.
    /// </summary>
    public Dictionary<ADsType, ADCallBackBase> AllAdcallback;
}
