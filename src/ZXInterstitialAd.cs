/*
 * Wraps the `VerticalInterstitialAD` slot: it registers itself with `SDKManager` as the callback
 * for that type, starts loads, shows and destroys through it, and turns the routed callbacks into
 * C# events plus two state flags. `Awake` creates the singleton, and `Start` registers it, which
 * needs `SDKManager`'s `Awake` to have run first. After a failed load, `Update` retries every
 * second of unscaled time while the SDK is active. `isloaded` is true from a load until the ad
 * opens, closes or fails.
 */
using UnityEngine;
using System;
using System.Collections;
using SOLVOVIK;

/// <summary>
/// Depicts an interstitial ad
/// </summary>
public class ZXInterstitialAd : ADCallBackBase, AdsRequestHelper.AdsDriver
{
    public string adUnitId = string.Empty;

    private static ZXInterstitialAd instance;

    private bool isloaded;
    private bool lastIsFailed;
    private float checktime = 1.0f;
    private float timecount;

    public static ZXInterstitialAd Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Only the first instance survives scene loads; `Awake` runs before `Start`, so `Init`
    /// precedes registration.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Init(ADsType.VerticalInterstitialAD);
        }
    }
    public void Start()
    {
        // Registers only if no callback exists for the type, leaving an earlier one in place;
        // throws if `SDKManager.Instance` is still null.
        if (!SDKManager.Instance.AllAdcallback.ContainsKey(aDsType))
        {
            SDKManager.Instance.RegisterCallback(Instance);
        }
    }
    public void Update()
    {
        DoRequest();
    }

    public void OnDestroy()
    {
    }

    public event EventHandler<EventArgs> OnAdLoaded;

    public event EventHandler<ZXAdFailedToLoadEventArgs> OnAdFailedToLoad;

    public event EventHandler<EventArgs> OnAdOpening;

    public event EventHandler<EventArgs> OnAdClosed;

    public event EventHandler<EventArgs> OnAdLeavingApplication;

    public void DoRequest()
    {
        if (!SDKManager.isActive)
        {
            return;
        }

        // Retries run only after a failure; `LoadAd` and `CallOnAdLoaded` clear the flag.
        if (!lastIsFailed)
        {
            return;
        }

        // Unscaled time keeps retries going when `Time.timeScale` is 0; at 60 fps, about 60 frames
        // reach 1.0 second before `LoadAd` fires with `adUnitId`.
        timecount = timecount + Time.unscaledDeltaTime;
        if (timecount >= checktime)
        {
            LoadAd(adUnitId);
            timecount = 0;
        }
    }

    public void LoadAd(string _adUnitId)
    {
        if (!SDKManager.isActive)
        {
            Debug.Log(" SDKManager.isActive :" + SDKManager.isActive);
            return;
        }
        Debug.Log(" ZX Interstitial LoadAd " );
        // Cleared before the request so `Update` stops retrying until a new failure sets it; an
        // inactive SDK returns earlier, keeping a pending retry.
        lastIsFailed = false;
        SDKManager.Instance.Load(aDsType, _adUnitId);
    }

    public bool IsLoaded()
    {
        Debug.Log(" ZX Interstitial LoadAded " + isloaded.ToString());
        return isloaded;
    }

    public void Show()
    {
        Debug.Log(" ZX Interstitial Show ");
        SDKManager.Instance.Show(aDsType);
    }

    IEnumerator WaitTocClose()
    {
        // Real-time wait, unaffected by `timeScale`; raises `OnAdClosed` directly without changing
        // `isloaded`.
        yield return new WaitForSecondsRealtime(2f);
        OnAdClosed(this, new EventArgs());
    }

    public void Destroy()
    {
        Debug.Log("ZX  Interstitial Destroy ");
        SDKManager.Instance.Destroy(aDsType);
    }

    public string MediationAdapterClassName()
    {
        Debug.Log(" ZXInterstitialAd " );
        return "  ZXInterstitialAd  ";
    }


    #region ADCallBackBase 抽象方法实现

    /// <summary>
    /// The state flags change whether or not a listener is subscribed, so IsLoaded and the
    /// automatic retries also work for a game that only polls.
    /// </summary>
    public override void CallOnAdLoaded()
    {
        isloaded = true;
        lastIsFailed = false;
        if (OnAdLoaded != null)
        {
            OnAdLoaded(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  OnAdLoaded = null  ");
        }
    }

    public override void CallOnAdOpening()
    {
        isloaded = false;
        if (OnAdOpening != null)
        {
            OnAdOpening(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  OnAdOpening = null  ");
        }
    }

    public override void CallOnAdFailedToLoad(string msg)
    {
        isloaded = false;
        // Marks the slot for `DoRequest`'s timed retry.
        lastIsFailed = true;
        if (OnAdFailedToLoad != null)
        {
            OnAdFailedToLoad(this, new ZXAdFailedToLoadEventArgs() { Message = msg.ToString() });
        }
        else
        {
            Debug.LogWarning("  OnAdFailedToLoad = null  ----------- message: " + msg.ToString());
        }
    }

    public override void CallOnAdClosed()
    {
        isloaded = false;
        if (OnAdClosed != null)
        {
            OnAdClosed(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  OnAdClosed = null  ");
        }
    }

    public override void CallOnAdLeavingApplication()
    {
        // Changes no flags; the ad stays loaded or not as before.
        if (OnAdLeavingApplication != null)
        {
            OnAdLeavingApplication(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  OnAdLeavingApplication = null  ");
        }
    }
    #endregion

}
