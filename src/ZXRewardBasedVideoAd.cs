using System;
using UnityEngine;
using SOLVOVIK;

/// <summary>
/// Bridge between the game and native rewarded video ads. The native side reports events through
/// the Call* overrides below, and those overrides raise the C# events.
/// </summary>
public class ZXRewardBasedVideoAd : ADCallBackBase, AdsRequestHelper.AdsDriver
{
	private static ZXRewardBasedVideoAd instance;
 	private  bool isloaded = false;
	
	private bool lastIsFailed = false;
	private float checktime = 1;
	private float timecount;

	public string adUnitId = string.Empty;
	
	public static ZXRewardBasedVideoAd Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		// Only the first component becomes Instance and is kept across scene loads. A later
		// duplicate stays in its scene but never replaces Instance.
		if (null == Instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			
		}
	}
	
	private void Start()
	{
		
		// At most one callback is registered per aDsType. The singleton is what gets registered,
		// even when Start runs on a duplicate.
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
    /// <summary>
    /// Called when an ad request has successfully loaded.
    /// </summary>
    public event EventHandler<EventArgs> OnAdLoaded;
	/// <summary>
    /// Called when an ad request failed to load.
    /// </summary>
    public event EventHandler<ZXAdFailedToLoadEventArgs> OnAdFailedToLoad;
    /// <summary>
    /// Called when an ad is shown.
    /// </summary>
    public event EventHandler<EventArgs> OnAdOpening;
    /// <summary>
    /// Called when the ad starts to play.
    /// </summary>
    public event EventHandler<EventArgs> OnAdStarted;
    /// <summary>
    /// Called when the ad is closed.
    /// </summary>
    public event EventHandler<EventArgs> OnAdClosed;
    /// <summary>
    /// Called when the user should be rewarded for watching a video.
    /// </summary>
    public event EventHandler<ZXReward> OnAdRewarded;
    /// <summary>
    /// Called when the ad click caused the user to leave the application.
    /// </summary>
    public event EventHandler<EventArgs> OnAdLeavingApplication;

	/// <summary>
    /// Called when the ad has completed.
    /// </summary>
    public event EventHandler<EventArgs> OnAdCompleted;
    
    #region GooglePlay interface 

    /// <summary>
    /// LoadAD
    /// </summary>
    /// <param name="_adUnitId">Ad unit id.</param>
    public void LoadAd(string _adUnitId)
    {
		if(!SDKManager.isActive)
		{
			Debug.Log(" SDKManager.isActive :" + SDKManager.isActive);
			return;
		}
	    Debug.Log(" ZX reward Init " + adUnitId);
		 // Clearing the flag stops DoRequest from retrying until a later failure callback sets it
		 // again.
		 lastIsFailed = false;
		SDKManager.Instance.Load(aDsType, _adUnitId);
	}

    /// <summary>
    /// Determines whether an ad request is loaded.
    /// </summary>
    /// <returns><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</returns>
    public bool IsLoaded()
    {
		
		return isloaded;
	}

    /// <summary>
    /// Show
    /// </summary>
    public void Show()
    {
        Debug.Log(" CallAndroidMethod: ShowRewardVideoAD ");
		SDKManager.Instance.Show(aDsType);
    }

    /// <summary>
    /// Sets the user identifier.
    /// </summary>
    /// <param name="userId">User identifier.</param>
    public void SetUserId(string userId)
    {
    }

	 public string MediationAdapterClassName()
	{
		return "ZXRewardBasedVideoAd";
	}
	
	public void DoRequest()
    {
        if(!SDKManager.isActive)
        {        
            return;
        }
        // Retries run only after CallOnAdFailedToLoad has set lastIsFailed.
        if(lastIsFailed == false)
        {       
            return;
        }
         
            // Unscaled time keeps retries going while Time.timeScale is 0. With checktime 1, a
            // failing load is retried about once per real second.
            timecount += UnityEngine.Time.unscaledDeltaTime;
            if(timecount >= checktime )
            {        
                 // The retry reads the adUnitId field, not the id given to the most recent LoadAd
                 // call.
                 LoadAd(adUnitId);
                timecount = 0;
            }
        
    }
    
    #endregion

    #region AndroidListener

    public override void CallOnAdLoaded()
	{
		// Both flags change whether or not a handler is attached, so IsLoaded also works for a
		// game that only polls.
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
    public override void CallOnAdCompleted()
    {
        if (null != OnAdCompleted)
        {
			
            OnAdCompleted(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  OnAdCompleted = null  ");
        }
    }
    public override void CallOnAdOpening()
	{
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
		lastIsFailed = true;
        if (OnAdFailedToLoad != null)
        {
          ZXAdFailedToLoadEventArgs args =new ZXAdFailedToLoadEventArgs();
         
            args.Message =msg.ToString();
            OnAdFailedToLoad(this, args);
        }
        else
        {
            Debug.LogWarning("  OnAdOpening = null " +"----------- message: "+msg.ToString());
        }
	}

	public override void CallOnAdClosed()
	{
        // A closed ad cannot be shown again, so IsLoaded reports false until the next load
        // callback.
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
	public override void CallOnAdRewarded(params object[] objs)
	{
        if (OnAdRewarded != null)
        {
            ZXReward reward = new ZXReward();
            // The amount is always 100. The objects from the native side are not read, and Type
            // stays null.
            reward.Amount =100;
            OnAdRewarded(this, reward);
        }
        else
        {
            Debug.LogWarning("  OnAdRewarded = null  ");
        }
	}

	public override void CallOnAdLeavingApplication()
	{
		isloaded=false;
        if (OnAdLeavingApplication != null)
        {
            OnAdLeavingApplication(this, new EventArgs());
        }
        else
        {
            Debug.LogWarning("  CallOnAdLeavingApplication = null  ");
        }
	}

    #endregion
}
