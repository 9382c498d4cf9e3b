using System;
using System.Collections.Generic;
using SOLVOVIK;

/// <summary>
/// Ad facade over the ZX ad objects: one long-lived adapter per ad type, made again when its ZX
/// object is destroyed.
/// </summary>
public class AdsRequestHelper
{
	public interface AdsCallback
	{
		void onRequest(AdsDriver sender, string networkName);
		void onLoad(AdsDriver sender, string networkName);
		void onFail(AdsDriver sender, string msg);
		void onOpen(AdsDriver sender, string networkName);
		void onClose(AdsDriver sender, string networkName);
		void onClick(AdsDriver sender, string networkName);
		void onReward(AdsDriver sender, string networkName);
	}

	public interface AdsDriver
	{
		void LoadAd(string adUnitId);
		bool IsLoaded();
		void Show();
		string MediationAdapterClassName();
		event EventHandler<EventArgs> OnAdLoaded;
		event EventHandler<ZXAdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<EventArgs> OnAdOpening;
		event EventHandler<EventArgs> OnAdClosed;
		event EventHandler<EventArgs> OnAdLeavingApplication;
	}

	/// <summary>
	/// Keeps one ad loaded: it asks for a load on creation, after each close, and on isLoaded()
	/// once the SDK is active. After a failure the ZX object retries by itself every second.
	/// onLoad/onFail/onRequest go to every added callback, the show events to the one given to Show.
	/// </summary>
	public class AdsAdapter
	{
		internal readonly ADCallBackBase zx;
		private readonly AdsDriver driver;
		private readonly string adUnitId;
		private readonly List<AdsCallback> callbacks = new List<AdsCallback>();
		private AdsCallback shown;
		private bool requesting, busy, playing;

		public AdsAdapter(ADCallBackBase ad, string adUnitId)
		{
			zx = ad; driver = (AdsDriver)ad; this.adUnitId = adUnitId;
			driver.OnAdLoaded += Loaded;
			driver.OnAdFailedToLoad += Failed;
			driver.OnAdOpening += Opened;
			driver.OnAdClosed += Closed;
			driver.OnAdLeavingApplication += Clicked;
			if (ad is ZXRewardBasedVideoAd) ((ZXRewardBasedVideoAd)ad).OnAdRewarded += Rewarded;
			Request();
		}

		public bool isLoaded() { Request(); return driver.IsLoaded(); }
		public bool isBusy() { return busy; }
		public bool isPlaying() { return playing; }

		public void AddCallback(AdsCallback callback)
		{
			if (!callbacks.Contains(callback)) callbacks.Add(callback);
		}

		public void RemoveCallback(AdsCallback callback) { callbacks.Remove(callback); }

		public void Show(AdsCallback callback)
		{
			shown = callback;
			busy = true;
			driver.Show();
		}

		// ZX LoadAd does nothing while the SDK is inactive, so no request is counted then.
		private void Request()
		{
			if (requesting || !SDKManager.isActive || driver.IsLoaded()) return;
			requesting = true;
			ToAll(c => c.onRequest(driver, Network()));
			driver.LoadAd(adUnitId);
		}

		private string Network() { return driver.MediationAdapterClassName(); }

		private void ToAll(Action<AdsCallback> call)
		{
			foreach (AdsCallback c in callbacks.ToArray()) call(c);
		}

		private void Loaded(object sender, EventArgs e)
		{
			requesting = false;
			ToAll(c => c.onLoad(driver, Network()));
		}

		private void Failed(object sender, ZXAdFailedToLoadEventArgs e)
		{
			busy = playing = false;
			ToAll(c => c.onFail(driver, e.Message));
			// the ZX object's retry is the next request
			requesting = true;
			ToAll(c => c.onRequest(driver, Network()));
		}

		private void Opened(object sender, EventArgs e)
		{
			playing = true;
			shown?.onOpen(driver, Network());
		}

		private void Closed(object sender, EventArgs e)
		{
			busy = playing = false;
			shown?.onClose(driver, Network());
			Request();
		}

		private void Clicked(object sender, EventArgs e) { shown?.onClick(driver, Network()); }

		private void Rewarded(object sender, EventArgs e) { shown?.onReward(driver, Network()); }
	}

	private static AdsAdapter interstitial, rewarded;

	public static bool isActive() { return SDKManager.isActive; }

	public static AdsAdapter getInterstitialAdapter()
	{
		if (interstitial == null || interstitial.zx == null) interstitial = new AdsAdapter(ZXInterstitialAd.Instance, ZXInterstitialAd.Instance.adUnitId);
		return interstitial;
	}

	public static AdsAdapter getRewardedAdapter()
	{
		if (rewarded == null || rewarded.zx == null) rewarded = new AdsAdapter(ZXRewardBasedVideoAd.Instance, ZXRewardBasedVideoAd.Instance.adUnitId);
		return rewarded;
	}
}
