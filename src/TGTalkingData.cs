/*
 * Reports gameplay, ad, purchase and UI events to TalkingData analytics. Most log methods build a
 * string-keyed parameter dictionary and pass it to TalkingDataGA.OnEvent inside a try/catch that
 * only logs exceptions. One persistent instance is reached through inst. Awake starts the
 * analytics session and creates the account that later SetLevel and SetGameServer calls depend on.
 * Per-game counters live in PlayerPrefs through SessionStorage: LogGameStart clears them, gameplay
 * calls add to them, and LogGameEnd reads them into the game_end event. Update counts play
 * seconds, OnApplicationPause sends app_start and app_end, and several source fields remember the
 * last click so later select or click events can report it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class TGTalkingData : MonoBehaviour {
	
	/// <summary>
	/// Passed with channelId to TalkingDataGA.OnStart in Awake.
	/// </summary>
	private string appId = "YOUR_TALKINGDATA_APP_ID";
	/// <summary>
	/// This starting value is replaced by SetChannelId in Awake before OnStart reads it.
	/// </summary>
	private string channelId = "TGTalkingData";
	/// <summary>
	/// Sent to account.SetGameServer each time OnApplicationPause(false) runs, including the first
	/// call scheduled from Start.
	/// </summary>
	private string GameSever = "国服";
	#region meta
	public enum ButtonResult
	{
		SUCCESS, BUSY, UNAVAILABLE, PENDING
	}
	
	public enum ButtonName
	{
		ELIXIR_HOME, ELIXIR_IN_GAME, REVIVE_WATCH, PRESENT_BLOCK, WATCH_VIDEO_ADS, WATCH_VIDEO_ADS_CANCEL
	}
	
	public enum TutorialType
	{
		FIRST_PLAY, SECOND_PLAY, REVIVAL, REWARD_BLOCK_WATCH
	}
	
	public enum BoosterType
	{
		/// <summary>
		/// Numbering starts at 1, so LogGemsSub's int booster maps 1 to SMASHER, 2 to CHARGER and 3
		/// to COLLECTOR. Any other int prints as a plain number through Enum.ToString. These
		/// numbers match the useitemN and getitemN PlayerPrefs keys.
		/// </summary>
		SMASHER = 1, CHARGER, COLLECTOR
	}
	
	public enum SceneName
	{
		HOME, IN_GAME, RESULT_IN_GAME
	}
	
	public enum PlayButtonLocation
	{
		HOME, GAMEOVER
	}
	
	public enum VideoAdsPlacement
	{
		/// <summary>
		/// NULL makes LogVideoAds leave out the placement key entirely.
		/// </summary>
		NULL, MAIN_SCREEN, VIDEO_IN_GAME_1, VIDEO_IN_GAME_2, VIDEO_IN_GAME_3, VIDEO_IN_GAME_4, VIDEO_INGAME_REVIVAL_PANEL, VIDEO_HOME_WATCH_PANEL
	}
	
	public enum VideoAdsAction
	{
		REQUEST, IMPRESSION, REWARDED, CLOSE, CLICK, OPENING, FAILED, LOADED
	}
	
	public enum InterstitialAdsAction
	{
		REQUEST, IMPRESSION, CHANCE, CLOSE, CLICK, OPENING, FAILED, LOADED
	}
	
	public enum InterstitialAdsPlacement
	{
		NULL, GAME_OVER
	}
	
	public enum GameEndReason
	{
		RESTART, EXIT, GAMEOVER
	}
	
	public enum LevelType
	{
		IN_GAME_LEVEL, RANK
	}
	
	public enum VideoBlockAction
	{
		SHOW_BLOCK, MATCH_BLOCK, COLLECT, TIMEOUT, POPUP_SHOW, POPUP_CLICK, POPUP_CLOSE
	}

	/// <summary>
	/// Assigned only in Awake after the SDK starts. It stays null if that init throws, so
	/// SetRankLevel, SetGameServer and the RANK branch of LogAchievedLevelEvent depend on a
	/// successful Awake.
	/// </summary>
	public static TDGAAccount account;
	#endregion
	
	/// <summary>
	/// Indexed by selectedSkinIndex and by LogSkinSelected's skinIndex, so only 0 and 1 resolve.
	/// Any other index throws inside the caller's try, and that event is dropped and logged.
	/// </summary>
	private string[] skinList = new string[]{"CLASSIC", "CAT"};
	
	
	/// <summary>
	/// Holds no fields. Every property reads or writes PlayerPrefs directly, so values survive app
	/// restarts and every SessionStorage instance sees the same data.
	/// </summary>
	protected class SessionStorage
	{
		public SessionStorage()
		{
			
		}
		
		/// <summary>
		/// Seconds of play for the current game, read back in Start and written in
		/// OnApplicationPause(true).
		/// </summary>
		public int timePlayed
		{
			get { return PlayerPrefs.GetInt ("playtime", 0); }
			set { PlayerPrefs.SetInt ("playtime", value); }
		}
		
		public int usedCharger
		{
			get { return PlayerPrefs.GetInt ("useitem2", 0); }
			set { PlayerPrefs.SetInt ("useitem2", value); }
		}
		
		public int usedCollector
		{
			get { return PlayerPrefs.GetInt ("useitem3", 0); }
			set { PlayerPrefs.SetInt ("useitem3", value); }
		}
		
		public int usedSmasher
		{
			get { return PlayerPrefs.GetInt ("useitem1", 0); }
			set { PlayerPrefs.SetInt ("useitem1", value); }
		}
		
		public int boughtCharger
		{
			get { return PlayerPrefs.GetInt ("getitem2", 0); }
			set { PlayerPrefs.SetInt ("getitem2", value); }
		}
		
		public int boughtCollector
		{
			get { return PlayerPrefs.GetInt ("getitem3", 0); }
			set { PlayerPrefs.SetInt ("getitem3", value); }
		}
		
		public int boughtSmasher
		{
			get { return PlayerPrefs.GetInt ("getitem1", 0); }
			set { PlayerPrefs.SetInt ("getitem1", value); }
		}
		
		public string playFrom
		{
			get { return PlayerPrefs.GetString ("playfrom", string.Empty); }
			set { PlayerPrefs.SetString ("playfrom", value); }
		}
		
		public string iapCurrency
		{
			get { return PlayerPrefs.GetString ("iap_currency", string.Empty); }
			set { PlayerPrefs.SetString ("iap_currency", value); }
		}
		
		/// <summary>
		/// Lifetime IAP spend, which clearAll leaves untouched. It is reported as total_cost in
		/// UserData, and purchases in different currencies are summed as plain numbers.
		/// </summary>
		public float iapTotal
		{
			get { return PlayerPrefs.GetFloat ("iap_total", 0); }
			set { PlayerPrefs.SetFloat ("iap_total", value); }
		}
		
		public string iapIgCurrency
		{
			get { return PlayerPrefs.GetString ("iap_ig_currency", string.Empty); }
			set { PlayerPrefs.SetString ("iap_ig_currency", value); }
		}
		
		/// <summary>
		/// Per-game IAP spend; clearAll resets it and LogGameEnd reports it as iap_price.
		/// </summary>
		public float iapIgTotal
		{
			get { return PlayerPrefs.GetFloat ("iap_ig_total", 0); }
			set { PlayerPrefs.SetFloat ("iap_ig_total", value); }
		}
		
		/// <summary>
		/// Each product string gets its own key, for example "Gems300" reads "iap_ig_Gems300". A
		/// product never stored reads 0.
		/// </summary>
		public int getIap (string product)
		{
			return PlayerPrefs.GetInt ("iap_ig_" + product, 0);
		}
		
		public void setIap (string product, int value)
		{
			PlayerPrefs.SetInt ("iap_ig_" + product, value);
		}
		
		public int revivalTimes
		{
			get { return PlayerPrefs.GetInt ("revivalcount", 0); }
			set { PlayerPrefs.SetInt ("revivalcount", value); }
		}
		
		/// <summary>
		/// Resets the per-game values only; iapTotal and iapCurrency keep accumulating. Only the
		/// nine listed products are zeroed, so counters for other product ids passed to LogIAP
		/// carry over between games.
		/// </summary>
		public void clearAll ()
		{
			timePlayed = 0;
			usedCharger = 0;
			usedCollector = 0;
			usedSmasher = 0;
			boughtCharger = 0;
			boughtCollector = 0;
			boughtSmasher = 0;
			playFrom = string.Empty;
			iapIgCurrency = string.Empty;
			iapIgTotal = 0;
			revivalTimes = 0;
			
			setIap ("Gems100", 0);
			setIap ("Gems300", 0);
			setIap ("Gems600", 0);
			setIap ("Gems1400", 0);
			setIap ("Gems3000", 0);
			setIap ("Gems7000", 0);
			setIap ("Pack_S", 0);
			setIap ("Pack_M", 0);
			setIap ("RemoveAd", 0);
		}
	}
	
	private SessionStorage dataStore = new SessionStorage ();
	
	/// <summary>
	/// Filled in Awake from the SDK and used as the account id.
	/// </summary>
	public static string DeviceId;
	
	private static TGTalkingData _inst;

	// Static Singleton Instance.
	public static TGTalkingData inst {

		// Looks for the instance in three steps: the cached field, then FindObjectOfType, then
		// instantiating the Prefabs/Adjust resource and taking its component. An exception in the
		// lookup is logged and the getter returns _inst as it stands, which can be null.
		get {
			if (_inst == null) {
				// Otherwise, just find the object
				try {
					
					_inst = UnityEngine.Object.FindObjectOfType<TGTalkingData> ();
					
					// If it is still null, create a new instance
					if (_inst == null) {
						
						// Instantiating runs the new object's Awake, which registers it as _inst
						// and marks it DontDestroyOnLoad.
						GameObject go = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/Adjust"));
						_inst = go.GetComponent<TGTalkingData> ();
					}
				} catch (Exception e) {
					
					Debug.LogError (e.StackTrace);
				}
			}
			return _inst;
		}
	}
	public void Awake ()
	{
		// A second copy destroys itself, so one instance persists across scenes. The instance may
		// already be this object when inst was read before this Awake.
		if (_inst != null && _inst != this) {
			GameObject.Destroy (gameObject);
			return;
		}
		GameObject.DontDestroyOnLoad (gameObject);
		_inst = this;
		
		// The order matters: the channel must be set before OnStart, the device id is read only
		// after the SDK starts, and the account is keyed by that id.
		try {
			SetChannelId ();
			TalkingDataGA.OnStart (appId, channelId);
			DeviceId = TalkingDataGA.GetDeviceId ();
			account = TDGAAccount.SetAccount (DeviceId);
			Debug.Log ("  TGTalkingData==========init=====succeed====DeviceId======" + DeviceId + "====channelId====" + channelId);
		} catch (Exception ex) {
			Debug.LogError ("  TGTalkingData==========init=====failing");
			Debug.LogException (ex);
		}
	}
	public void SetChannelId ()
	{
		channelId = getSource ();
	}
	/// <summary>
	/// Returns a fixed channel string that depends on no runtime input.
	/// </summary>
	public String getSource ()
    {
		string channel = "TGTalkingData";
		
		channel = "XIAOMI";
		
		return channel;
	}
	#region automatic
	
	/// <summary>
	/// Live second counter for the current game. Update advances it, LogGameStart resets it, and
	/// LogGameEnd sends it as duration.
	/// </summary>
	private int timePlayed = 0;
	
	/// <summary>
	/// Restores the saved play time so a game's duration survives a relaunch. It then passes
	/// OnApplicationPause(false) to DelayExecute.ExecuteAfter with zero delay, which sends the
	/// first app_start.
	/// </summary>
	private void Start ()
	{
		timePlayed = dataStore.timePlayed;
		DelayExecute.ExecuteAfter (() => {
			
			OnApplicationPause (false);
		}, 0F);
	}
	
	private void OnDestroy ()
	{
		// A destroyed duplicate leaves the live instance's session running.
		if (_inst == this) {
			TalkingDataGA.OnEnd ();
		}
		
		Debug.Log ("onDestroy TGTalkingData");
	}
	#endregion
	
	
	#region mega event log functions
	
	/// <summary>
	/// Set by SetPlayButtonLocation, then consumed and cleared by LogGameStart. A game started
	/// without a prior SetPlayButtonLocation reports an empty source.
	/// </summary>
	private string playLoc = string.Empty;
	
	public void SetPlayButtonLocation (PlayButtonLocation source)
	{
		playLoc = source.ToString ();
	}
	
	/// <summary>
	/// Starts a new game's counters and sends game_start with the mode, source, skin and theme.
	/// </summary>
	public void LogGameStart (bool isChallenge)
	{
		try {
			timePlayed = 0;
			dataStore.clearAll ();
			// Must follow clearAll, which blanks playFrom. Stored in PlayerPrefs so LogGameEnd can
			// report it, even after a relaunch.
			dataStore.playFrom = playLoc;
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("is_challenge", isChallenge.ToString ());
			param.Add ("source", playLoc);
			
			param.Add ("skin", skinList [GameData.SingleInstance.CurrentUserPref.selectedSkinIndex]);
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("game_start", param);
			
			// Cleared after sending so the next game does not reuse this source unless
			// SetPlayButtonLocation runs again.
			playLoc = string.Empty;
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Reports everything accumulated since the last LogGameStart without clearing it, so calling
	/// it twice sends the same counters twice.
	/// </summary>
	public void LogGameEnd (GameEndReason reason, int currentScore)
	{
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("end_type", reason.ToString ());
			param.Add ("duration", timePlayed);
			param.Add ("score", currentScore);
			
			param.Add ("source", dataStore.playFrom);
			
			param.Add ("used_charger_count", dataStore.usedCharger);
			param.Add ("used_collector_count", dataStore.usedCollector);
			param.Add ("used_smasher_count", dataStore.usedSmasher);
			param.Add ("exchange_charger_count", dataStore.boughtCharger);
			param.Add ("exchange_collector_count", dataStore.boughtCollector);
			param.Add ("exchange_smasher_count", dataStore.boughtSmasher);
			
			param.Add ("iap_Gems100", dataStore.getIap ("Gems100"));
			param.Add ("iap_Gems300", dataStore.getIap ("Gems300"));
			param.Add ("iap_Gems600", dataStore.getIap ("Gems600"));
			param.Add ("iap_Gems1400", dataStore.getIap ("Gems1400"));
			param.Add ("iap_Gems3000", dataStore.getIap ("Gems3000"));
			param.Add ("iap_Gems7000", dataStore.getIap ("Gems7000"));
			param.Add ("iap_ig_Pack_S", dataStore.getIap ("Pack_S"));
			param.Add ("iap_ig_Pack_M", dataStore.getIap ("Pack_M"));
			param.Add ("iap_ig_RemoveAd", dataStore.getIap ("RemoveAd"));
			param.Add ("iap_currency", dataStore.iapIgCurrency);
			param.Add ("iap_price", dataStore.iapIgTotal);
			
			param.Add ("skin", skinList [GameData.SingleInstance.CurrentUserPref.selectedSkinIndex]);
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			param.Add ("revival_times", dataStore.revivalTimes);
			
			// Sent as 1 when the interstitial adapter reports a loaded ad, otherwise 0.
			param.Add ("has_interstitial", AdsRequestHelper.getInterstitialAdapter ().isLoaded () ? 1 : 0);
			
			TalkingDataGA.OnEvent ("game_end", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Sends the iap event and adds the cost to the lifetime total before UpdateUserData runs, so
	/// UserData already includes this purchase. For example, 1.98 plus 0.99 gives total_cost 2.97.
	/// The per-game total and the product count are updated afterwards. The currency fields hold
	/// only the latest purchase's currency.
	/// </summary>
	public void LogIAP (string product, string currency, double cost)
	{
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("iap_product_id", product);
			param.Add ("iap_currency", currency);
			param.Add ("iap_price", cost);
			
			TalkingDataGA.OnEvent ("iap", param);
			dataStore.iapTotal += (float)cost;
			dataStore.iapCurrency = currency;
			
			UpdateUserData ();
			
			dataStore.iapIgTotal += (float)cost;
			dataStore.iapIgCurrency = currency;
			// Increments the per-game count for this product, so a second Gems300 purchase in one
			// game stores 2.
			dataStore.setIap (product, dataStore.getIap (product) + 1);

		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogCompletedTutorialEvent (TutorialType type, bool success)
	{
		try {
			
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Both branches send the level. RANK also records it on the account, so RANK needs a non-null
	/// account or the event is dropped.
	/// </summary>
	public void LogAchievedLevelEvent (LevelType type, int level)
	{
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("type", type.ToString ());
			param.Add ("skin", skinList [GameData.SingleInstance.CurrentUserPref.selectedSkinIndex]);
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			switch (type) {
			case LevelType.IN_GAME_LEVEL:
				param.Add ("level", level);
				break;
			case LevelType.RANK:
				account.SetLevel (level);
				param.Add ("level", level);
				break;
			}
			
			TalkingDataGA.OnEvent ("levelup", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	
	/// <summary>
	/// Reports count units to TDGAItem, but the per-game use counter rises by 1 per call whatever
	/// count is. For example, count 3 on BlowingBrick logs 3 used and adds 1 to usedCharger.
	/// Booster names other than the three listed are ignored.
	/// </summary>
	public void UseBooster (BoosterName booster, int count)
	{
		try {

			if (booster == BoosterName.BlowingBrick) {
                Consume("BlowingBrick", count);
                dataStore.usedCharger += 1;
				
			} else if (booster == BoosterName.CleanColor) {
                Consume("CleanColor", count);
                dataStore.usedCollector += 1;
				
			} else if (booster == BoosterName.CleanBoard) {
                Consume("CleanBoard", count);
                dataStore.usedSmasher += 1;
			}
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Adds amount to the per-game bought counter and reports a unit price of gemToSpend/amount
	/// rounded to two decimals. For example, 100 gems for 3 gives 33.33.
	/// </summary>
	public void GetBooster (BoosterName booster, int amount, int gemToSpend)
	{
		try {
			if (booster == BoosterName.BlowingBrick) {
				dataStore.boughtCharger += amount;
                TDGAItem.OnPurchase("BlowingBrick", amount, Math.Round((float)gemToSpend / amount, 2));
			} else if (booster == BoosterName.CleanColor) {
				dataStore.boughtCollector += amount;
                TDGAItem.OnPurchase("CleanColor", amount, Math.Round((float)gemToSpend / amount, 2));
			} else if (booster == BoosterName.CleanBoard) {
				dataStore.boughtSmasher += amount;
                TDGAItem.OnPurchase("CleanBoard", amount, Math.Round((float)gemToSpend / amount, 2));
			}
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Builds a snapshot of the user's state. Gems and high score go straight into param, while
	/// piggy, rank and winter high score pass through a separate int dictionary that is merged at
	/// the end. A null user prefs or booster list leaves those keys out.
	/// </summary>
	public void UpdateUserData ()
	{
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			Dictionary<string, int> level = new Dictionary<string, int> ();
			
			if(GameData.SingleInstance.CurrentUserPref != null)
			{
				param.Add ("gems", GameData.SingleInstance.CurrentUserPref.Gems);
				param.Add ("high_score", GameData.SingleInstance.CurrentUserPref.UserHighScore);
				level.Add ("piggy_count", GameData.SingleInstance.CurrentUserPref.PiggyBankAmount);
				level.Add ("rank", GameData.SingleInstance.CurrentUserPref.ShamanRank);
				level.Add ("high_score_winter", GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter);
			}
			
			if (GameData.SingleInstance.CurrentGameBoosters != null && GameData.SingleInstance.CurrentGameBoosters.BoosterList != null) {
				
				// Find returns null when a booster type is missing from the list. Reading Count
				// then throws inside the try, and the whole UserData event is dropped.
				param.Add ("charger_count", GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (boosterType => boosterType.BoosterName == BoosterName.BlowingBrick).Count);
				param.Add ("collector_count", GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (boosterType => boosterType.BoosterName == BoosterName.CleanColor).Count);
				param.Add ("smasher_count", GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (boosterType => boosterType.BoosterName == BoosterName.CleanBoard).Count);
			}
			
			param.Add ("iap_currency", dataStore.iapCurrency);
			param.Add ("total_cost", dataStore.iapTotal);
			// These keys differ from every key already in param, so Add does not hit a duplicate.
			foreach (KeyValuePair<string, int> entry in level) {
				param.Add (entry.Key, entry.Value);
			}
			
			TalkingDataGA.OnEvent ("UserData", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// REWARDED is also reported to GameLog before sending. Null network or reason and a NULL
	/// placement leave their keys out.
	/// </summary>
	public void LogVideoAds (VideoAdsPlacement placement, VideoAdsAction action, string network, string reason = null)
	{
		try {
			
			if (action == VideoAdsAction.REWARDED) {
				GameLog.SingleInstance.LogRewardedAdShown ();
			}
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", action.ToString ());
			
			if (network != null) {
				param.Add ("network", network);
			}
			
			if (placement != VideoAdsPlacement.NULL) {
				param.Add ("placement", placement.ToString ());
			}
			
			if (reason != null) {
				param.Add ("result", reason);
			}
			
			TalkingDataGA.OnEvent ("video_ads", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	/// <summary>
	/// Packs action and network into one result string. For example, REWARDED with "video" gives
	/// "action:REWARDED-------adtype:video".
	/// </summary>
	public void LogVideoAds_ZX(VideoAdsAction action, string network, string reason = null)
	{
		try
		{
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("result", "action:"+action.ToString()+"-------adtype:" + network);
			
			TalkingDataGA.OnEvent ("video_ads_new", param);
		} catch (System.Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	public void LogInterstitialAds (InterstitialAdsPlacement placement, InterstitialAdsAction action, string network, string reason = null)
	{
		try {
			
			// Only CLOSE is counted as a shown interstitial in GameLog.
			if (action == InterstitialAdsAction.CLOSE) {
				GameLog.SingleInstance.LogInterstitialAdShown ();
			}
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", action.ToString ());
			
			if (network != null) {
				param.Add ("network", network);
			}
			
			if (placement != InterstitialAdsPlacement.NULL) {
				param.Add ("placement", placement.ToString ());
			}
			
			if (reason != null) {
				param.Add ("result", reason);
			}
			
			TalkingDataGA.OnEvent ("interstitial", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	#region
	/// <summary>
	/// The gems event gets the magnitude, so -50 is logged as 50, while
	/// TDGAVirtualCurrency.OnReward receives count unchanged.
	/// </summary>
	public void LogGemsAdd (GemEarnedSources action, int count)
	{
		LogGems (action.ToString (), count <= 0 ? - count : count);
		
		TDGAVirtualCurrency.OnReward(count, action.ToString());
	}
	
	public void LogGemsSub (GemSinkSources action, int count)
	{
		LogGems (action.ToString (), count <= 0 ? - count : count);
	}
	
	/// <summary>
	/// For the Booster sink, the int is shown as its BoosterType name, so 2 becomes "CHARGER".
	/// Other sinks use the action name and ignore booster.
	/// </summary>
	public void LogGemsSub (GemSinkSources action, int booster, int count)
	{
		string consumer = action.ToString ();
		if (action == GemSinkSources.Booster) {
			consumer = ((BoosterType)booster).ToString();
		}
		LogGems (consumer, count <= 0 ? - count : count);
	}
	
	private void LogGems (string action, int count)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", action.ToString ());
			param.Add ("count", count);
			
			TalkingDataGA.OnEvent ("gems", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	#endregion//gems消耗运营
	/// <summary>
	/// Builds text for the offered and assumed prices: free, video, or the gem price with "gems"
	/// appended, such as "20gems". It also sends score, best scores and the revival count.
	/// </summary>
	public void LogRevival (bool revived, RevivalObject price)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("revival", revived ? "yes" : "no");
			
			switch (price.RevivalOfferPriceType) {
			case RevivalPriceType.Free:
				param.Add ("price", "free");
				break;
			case RevivalPriceType.RewardedAd:
				param.Add ("price", "video");
				break;
			case RevivalPriceType.IAP:
				param.Add ("price", price.RevivalIAPPrice + "gems");
				break;
			}
			
			switch (price.AssumedPriceType) {
			case RevivalPriceType.Free:
				param.Add ("plan_price", "free");
				break;
			case RevivalPriceType.RewardedAd:
				param.Add ("plan_price", "video");
				break;
			case RevivalPriceType.IAP:
				param.Add ("plan_price", price.AssumedIAPPrice + "gems");
				break;
			}
			
			param.Add ("score", GameData.SingleInstance.CurrentScore);
			// Computed before the increment below, so the first revival offer of a game reports 1
			// whether or not the player accepted.
			param.Add ("times", dataStore.revivalTimes + 1);
			param.Add ("best_score", GameData.SingleInstance.CurrentUserPref.UserHighScore);
			param.Add ("best_score_winter", GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter);
			param.Add ("gem_times", GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount);
			
			// Only an accepted revival counts toward later offers and toward revival_times in
			// game_end.
			if (revived) {
				dataStore.revivalTimes += 1;
			}
			
			TalkingDataGA.OnEvent ("revival", param);
			
			if (revived) {
				int p = 0;
				switch (price.RevivalOfferPriceType) {
				case RevivalPriceType.Free:
					break;
				case RevivalPriceType.RewardedAd:
                    break;
				case RevivalPriceType.IAP:
					p = price.RevivalIAPPrice;
					break;
				}
				
				// Records one revived item priced at the gem cost for IAP revivals and at 0 for
				// free or video revivals.
				TDGAItem.OnPurchase("revived", 1, p);
			}
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	#region EVENT LOG
	
	/// <summary>
	/// Starts as HOME, the first enum member, until SetScene runs. The piggy-bank events read it as
	/// their placement.
	/// </summary>
	private SceneName currentScene;
	
	/// <summary>
	/// Sets the scene before the try, so it changes even if page_show fails. The piggy-bank check
	/// that follows runs outside the try, so an exception there reaches the caller. At or above the
	/// threshold, every scene change sends a SHOW event.
	/// </summary>
	public void SetScene (SceneName scene)
	{
		currentScene = scene;
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			
			param.Add ("page_name", scene.ToString ());
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("page_show", param);
		} catch (Exception ex) {	
			Debug.LogException (ex);
		}
		
		if (GameData.SingleInstance.CurrentUserPref.PiggyBankAmount >= Constants.PiggyBankThresholdMin) {
			LogPiggyBankCharged ();
		}
	}
	
	/// <summary>
	/// Each press sends two events: the combined-string one first, then video_ads_click with
	/// separate keys.
	/// </summary>
	public void PressButton (ButtonName button, ButtonResult result)
	{
		
		PressButton_ZX(button, result);
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("button_name", button.ToString ());
			param.Add ("button_status", result.ToString ());
			
			TalkingDataGA.OnEvent ("video_ads_click", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}

	public void PressButton_ZX(ButtonName button, ButtonResult result)
	{
		try {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			// For example, REVIVE_WATCH with SUCCESS gives
			// "btnname:REVIVE_WATCH-------btnstauts:SUCCESS".
			param.Add ("btnclick", "btnname:"+button.ToString()+"-------btnstauts:"+ result.ToString());
			
			TalkingDataGA.OnEvent ("video_ads_click_new", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	#region LogTest
	public void LogTest ()
	{
	}
	#endregion
	#region LogVideoBlock
	public void LogVideoBlock (VideoBlockAction action)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("step", action.ToString ());
			
			TalkingDataGA.OnEvent ("video_block", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// MinValue makes the first LogVideoBlockChance call always send.
	/// </summary>
	private DateTime lastLogTime = DateTime.MinValue;
	
	public void LogVideoBlockChance (bool cond1, bool cond2, bool cond3, bool cond4)
	{
		// Skips the call if the last send was less than two minutes ago. With a send at t=0s, a
		// call at 90s is skipped and one at 120s is sent. The timestamp is updated before the try,
		// so a failed send still starts a new window.
		if (DateTime.Now.Subtract (new TimeSpan (0, 2, 0)) < lastLogTime) {
			return;
		}
		lastLogTime = DateTime.Now;
		
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("step", "CHANCE");
			
			param.Add ("score", GameData.SingleInstance.CurrentScore);
			param.Add ("cond1", cond1 ? 1 : 0);
			param.Add ("cond2", cond2 ? 1 : 0);
			param.Add ("cond3", cond3 ? 1 : 0);
			param.Add ("cond4", cond4 ? 1 : 0);
			param.Add ("best_score", GameData.SingleInstance.CurrentUserPref.UserHighScore);
			param.Add ("best_score_winter", GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter);
			param.Add ("gems_got", GameData.SingleInstance.CurrentUserPref.amountLastRewardDay_PiggyBank);
			
			TalkingDataGA.OnEvent ("video_block", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	#endregion
	#region Piggy bank
	public enum PiggyBankSource
	{
		GAMEOVER, VIDEO_BLOCK
	}
	
	/// <summary>
	/// Sends STORE, then SHOW only when this add crossed the threshold. This relies on
	/// PiggyBankAmount already including count. For example, with a threshold of 100, going from 90
	/// to 110 with count 20 fires, but going from 110 to 130 does not.
	/// </summary>
	public void LogPiggyBankAdd (int count, PiggyBankSource source)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", "STORE");
			param.Add ("count", count);
			param.Add ("source", source.ToString ());
			
			TalkingDataGA.OnEvent ("piggy_bank", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
		
		if (GameData.SingleInstance.CurrentUserPref.PiggyBankAmount >= Constants.PiggyBankThresholdMin &&
		    GameData.SingleInstance.CurrentUserPref.PiggyBankAmount - count < Constants.PiggyBankThresholdMin) {
			LogPiggyBankCharged ();
		}
	}
	
	public enum PiggyBankUI
	{
		PANEL, STORE
	}
	
	public void LogPiggyBankBuy (int count, PiggyBankUI ui, bool finished)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			// finished separates a completed purchase from a tap on the buy button.
			param.Add ("action", finished ? "PURCHASE" : "PURCHASE_CLICK");
			param.Add ("count", count);
			param.Add ("source", ui.ToString ());
			
			param.Add ("placement", currentScene.ToString ());
			
			TalkingDataGA.OnEvent ("piggy_bank", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogPiggyBankTimeout (int count)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", "TIMEOUT");
			param.Add ("count", count);
			
			param.Add ("placement", currentScene.ToString ());
			
			TalkingDataGA.OnEvent ("piggy_bank", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogPiggyBankClick (bool opened)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", opened ? "OPEN" : "CLOSE");
			
			param.Add ("placement", currentScene.ToString ());
			param.Add ("piggy_count", GameData.SingleInstance.CurrentUserPref.PiggyBankAmount);
			
			TalkingDataGA.OnEvent ("piggy_bank", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Sends the SHOW action with the current amount. SetScene and LogPiggyBankAdd both call it.
	/// </summary>
	public void LogPiggyBankCharged ()
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("action", "SHOW");
			
			param.Add ("placement", currentScene.ToString ());
			param.Add ("piggy_count", GameData.SingleInstance.CurrentUserPref.PiggyBankAmount);
			
			TalkingDataGA.OnEvent ("piggy_bank", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	#endregion
	
	#region Save logs
	
	public void ReportDebug (string sType, string sFrom, string sStackTrace)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("type", sType);
			param.Add ("from", sFrom);
			param.Add ("stacktrace", sStackTrace);
			
			TalkingDataGA.OnEvent ("debug", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public enum SkinSelectionButton
	{
		HOME, TUTORIAL, INGAME
	}
	
	/// <summary>
	/// Stays HOME until LogSkinButtonClicked runs; LogSkinSelected reports whatever click came
	/// last.
	/// </summary>
	private SkinSelectionButton skinSelectionSource;
	
	public void LogSkinButtonClicked (SkinSelectionButton source)
	{
		try {
			skinSelectionSource = source;
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source.ToString ());
			param.Add ("step", "CLICK");
			
			TalkingDataGA.OnEvent ("skin", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogSkinSelected (int skinIndex)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", skinSelectionSource.ToString ());
			param.Add ("step", "SELECT");
			param.Add ("type", skinList [skinIndex]);
			
			TalkingDataGA.OnEvent ("skin", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public enum MaskSelectionButton
	{
		HOME
	}
	
	/// <summary>
	/// Remembered from LogMaskButtonClicked for the following LogMaskSelected event.
	/// </summary>
	private MaskSelectionButton maskSelectionSource;
	
	public void LogMaskButtonClicked (MaskSelectionButton source)
	{
		try {
			maskSelectionSource = source;
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source.ToString ());
			param.Add ("step", "CLICK");
			
			TalkingDataGA.OnEvent ("mask", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogMaskSelected (bool buy, int maskIndex)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", maskSelectionSource.ToString ());
			param.Add ("step", buy ? "BUY" : "SELECT");
			// Sent as the raw index number, unlike skins, which are mapped through skinList.
			param.Add ("type", maskIndex.ToString ());
			
			TalkingDataGA.OnEvent ("mask", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// A null or empty theme reports "CLASSIC"; any other theme is uppercased, so "winter" becomes
	/// "WINTER".
	/// </summary>
	private string themeName (string theme)
	{
		return string.IsNullOrEmpty (theme) ? "CLASSIC" : theme.ToUpper ();
	}
	
	public enum ThemeSelectionButton
	{
		HOME, AUTO
	}
	
	public void LogThemeSelected (ThemeSelectionButton source, string theme)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source.ToString ());
			param.Add ("step", "SELECT");
			param.Add ("type", themeName (theme));
			
			TalkingDataGA.OnEvent ("theme", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Null until LogGemShopShow runs. LogGemShopClick reports the last shop source.
	/// </summary>
	private string gemShopSource;
	
	public void LogGemShopShow (string source)
	{
		try {
			gemShopSource = source;
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source);
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			param.Add ("step", "SHOW");
			
			param.Add ("piggy_count", GameData.SingleInstance.CurrentUserPref.PiggyBankAmount);
			
			TalkingDataGA.OnEvent ("shop", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogGemShopClick (string productId)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", gemShopSource);
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			param.Add ("step", "CLICK");
			param.Add ("iap_product_id", productId);
			
			
			param.Add ("piggy_count", GameData.SingleInstance.CurrentUserPref.PiggyBankAmount);
			
			TalkingDataGA.OnEvent ("shop", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	/// <summary>
	/// Set outside the try, so LogOnSaleClick sees the new source even if the popup event fails.
	/// </summary>
	private string onSaleSource;
	
	public void LogOnSaleShow (string source)
	{
		onSaleSource = source;
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source);
			param.Add ("step", "POPUP");
			param.Add ("offer", GameData.SingleInstance.CurrentUserPref.ActiveOfferPack);

			TalkingDataGA.OnEvent("on_sale", param);

		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogOnSaleClick ()
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", onSaleSource);
			param.Add ("step", "CLICK");
			param.Add ("offer", GameData.SingleInstance.CurrentUserPref.ActiveOfferPack);
			
			TalkingDataGA.OnEvent ("on_sale", param);

		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogSetting (string source)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source);
			param.Add ("step", "SHOW");
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("setting", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public enum ButtonClick
	{
		HOME, SHARE
	}
	
	public void LogButtonClick (ButtonClick button, string source)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("source", source);
			param.Add ("button", button.ToString ());
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("click", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	#region danger recommend
	/// <summary>
	/// LogDangerShow and LogDangerClick share the item_recommend event and differ only in step.
	/// </summary>
	public void LogDangerShow (string type)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("type", type);
			param.Add ("step", "SHOW");
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("item_recommend", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	
	public void LogDangerClick (string type)
	{
		try {
			
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("type", type);
			param.Add ("step", "CLICK");
			param.Add ("theme", themeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
			
			TalkingDataGA.OnEvent ("item_recommend", param);
		} catch (Exception ex) {
			
			Debug.LogException (ex);
		}
	}
	#endregion
	
	
	/// <summary>
	/// Set on each resume in unscaled real time, so the app_end duration measures only the latest
	/// foreground span.
	/// </summary>
	private float appStartTime;
	
	/// <summary>
	/// On pause it sends app_end with whole seconds since the last resume, truncated: resumed at
	/// 12.4s and paused at 75.9s sends 63. It also saves the play time. On resume it restarts that
	/// span, sends app_start and sets the game server, which needs a non-null account.
	/// </summary>
	private void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == true) {
			int playTimed = (int)(Time.realtimeSinceStartup - appStartTime);
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("duration", playTimed);
			TalkingDataGA.OnEvent ("app_end", param);
			
			// Saved so Start can restore it if the app is killed while paused.
			dataStore.timePlayed = timePlayed;
		} else {
			appStartTime = Time.realtimeSinceStartup;
			TalkingDataGA.OnEvent ("app_start", new Dictionary<string, object> ());
			SetGameServer (GameSever);
		}
	}
	public void SetGameServer (string _GameSever)
	{
		account.SetGameServer (_GameSever);
	}
	
	/// <summary>
	/// Quitting is treated as a pause, so app_end is sent and the play time is saved.
	/// </summary>
	private void OnApplicationQuit ()
	{
		OnApplicationPause (true);
	}
	
	private int lastCheckpoint = 0;
	
	/// <summary>
	/// Adds one second each time the whole-second part of realtimeSinceStartup changes while the
	/// game can run. Frames at 3.9s and 4.1s add one, and a stall from 4.1s to 7.2s also adds only
	/// one. Because lastCheckpoint freezes while the game cannot run, the first running frame
	/// afterwards adds one.
	/// </summary>
	private void Update ()
	{
		if (GameData.SingleInstance.GameCanRun && (int)Time.realtimeSinceStartup != lastCheckpoint) {
			timePlayed++;
			lastCheckpoint = (int)Time.realtimeSinceStartup;
		}
	}


	public void SetRankLevel (int _rank)
	{
		account.SetLevel (_rank);
	}

	/// <summary>
	/// Reports items used to TDGAItem; UseBooster calls it for each booster used.
	/// </summary>
	public void Consume (string _itemName, int _count)
	{
		TDGAItem.OnUse(_itemName,_count);
	}

	#endregion
	#endregion
	#endregion
}
