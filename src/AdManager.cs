/*
 * Shows an interstitial ad at game over and reacts to the ad adapter's callbacks. OnEnable
 * registers this object with the interstitial adapter through a delayed call, and OnDisable
 * removes it. When the ad opens, the game is paused and a recovery panel with a continue button is
 * pushed. Close, failure or that button hides the panel, sets time scale back to 1 and turns music
 * on. Each ad step is logged to two analytics helpers with the same placement, action and result.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using GameAnalyticsSDK;

using UnityEngine.UI;

using GameAnalyticsSDK.Events;

public class AdManager : MonoBehaviour, AdsRequestHelper.AdsCallback {

	/// <summary>
	/// Holds the recovery dialog pushed in onOpen and is null when no panel is showing.
	/// InterstitialFailHidePanel resets it after cleanup, so a second hide does nothing.
	/// </summary>
	GameObject CanvasInterstitialFail;

	/// <summary>
	/// Set by the delayed call in OnEnable and stays null until that call runs.
	/// </summary>
	AdsRequestHelper.AdsAdapter interstitialAd = null;

	// Use this for initialization
	void Start () {
		Debug.Log ("AdManager Start is running..");
	}

	public void onRequest (AdsRequestHelper.AdsDriver sender, string networkName)
	{
	}

	public void GameOver_ShowInterstitialAd ()
	{
		// Players who bought ad removal get no ad and no log. A Count_TotalGameEnd of 0 or 1 also
		// skips the ad, so it is only considered from a count of 2 on.
		if (!GameData.SingleInstance.CurrentUserPref.RemoveAdsPurchased) {
			int luckyNumber = UnityEngine.Random.Range (1, 11);
			if (GameData.SingleInstance.CurrentUserPref.Count_TotalGameEnd >= 2) {
				if (interstitialAd.isLoaded ()) {
					// Music goes off before Show and comes back in onClose, onFail or the recovery
					// button.
					SingletonManager.Instance.SoundTrigger.TurnMusicOff ();
					interstitialAd.Show (this);
					TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.CHANCE, null, TGAdjust.ButtonResult.SUCCESS.ToString ());
					TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.CHANCE, null, TGTalkingData.ButtonResult.SUCCESS.ToString ());
				} else {
					// When no ad is loaded, the result logged is UNAVAILABLE if the ad service is
					// inactive or there is no network. Otherwise it is PENDING.
					if (!AdsRequestHelper.isActive () || Application.internetReachability == NetworkReachability.NotReachable) {
						TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.CHANCE, null, TGAdjust.ButtonResult.UNAVAILABLE.ToString ());
						TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.CHANCE, null, TGTalkingData.ButtonResult.UNAVAILABLE.ToString ());
					} else {
						TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.CHANCE, null, TGAdjust.ButtonResult.PENDING.ToString ());
						TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.CHANCE, null, TGTalkingData.ButtonResult.PENDING.ToString ());
					}
				}
			}
		}
	}
		
	//change the state of ad

	public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName){
		Debug.Log("onInterstitialShow");
		Time.timeScale = 0; //pause game
		// The panel is pushed at open time, under the ad, so its continue button can restore the
		// game if neither onClose nor onFail arrives.
		InterstitialFailShowRecoverPanel();

		TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.IMPRESSION, networkName, null);
		TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.IMPRESSION, networkName, null);
	}


	public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName){
		Debug.Log("onInterstitialReady");
	}

	/// <summary>
	/// Undoes the same pause and music change as onClose, but logs nothing.
	/// </summary>
	public void onFail(AdsRequestHelper.AdsDriver sender, string msg){
		Debug.Log("onInterstitialFail");
		InterstitialFailHidePanel();
		Time.timeScale = 1; //resume game
		SingletonManager.Instance.SoundTrigger.SetMusicOn ();
	}

	public void  onClose(AdsRequestHelper.AdsDriver sender, string networkName){
		Debug.Log("onInterstitialDismiss");

		InterstitialFailHidePanel();
		Time.timeScale = 1; //resume game
		SingletonManager.Instance.SoundTrigger.SetMusicOn ();

		TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.CLOSE, networkName, null);
		TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.CLOSE, networkName, null);
	}

	public void onClick(AdsRequestHelper.AdsDriver sender, string networkName){
		TGAdjust.inst.LogInterstitialAds (TGAdjust.InterstitialAdsPlacement.GAME_OVER, TGAdjust.InterstitialAdsAction.CLICK, networkName, null);
		TGTalkingData.inst.LogInterstitialAds (TGTalkingData.InterstitialAdsPlacement.GAME_OVER, TGTalkingData.InterstitialAdsAction.CLICK, networkName, null);
	}

	public void onReward(AdsRequestHelper.AdsDriver sender, string networkName){}

	public void ShowNativePopup(string title_message)
	{
		// Text without an underscore shows nothing. "Title_Body" shows "Title" and "Body" on two
		// lines, and any part after a second underscore is dropped.
		if(title_message.IndexOf ("_") == -1)
		{
			return;
		}
		string[] fields;
		fields = title_message.Split('_'); // convert to array split by _
		UILoader.Instance.PushDialog (UIPrefabs.panelInfo).GetComponent<DialogInfo> ().SetText (fields [0] + "\n" + fields [1]);
	}
		
	/// <summary>
	/// Fallback for a missing close event: the player's tap does what onClose would, then reports
	/// an error event.
	/// </summary>
	public void Btn_InterstitialEventFailClick()
	{
		Debug.Log ("Btn_InterstitialEventFailClick");
		Time.timeScale = 1; //resume game
		SingletonManager.Instance.SoundTrigger.SetMusicOn ();

		InterstitialFailHidePanel();

		GA_Error.NewEvent (GAErrorSeverity.Error, "Error in interstitial dismiss event. It didn't trigger close or dismiss. Player had to click continue button", null);
	}

	public void InterstitialFailShowRecoverPanel()
	{
		// If PushDialog returns null, the button is not wired and an error event with the active
		// scene name is sent instead.
		CanvasInterstitialFail = UILoader.Instance.PushDialog (UIPrefabs.panelInterstitialFail);
		//check GameObject not null
		if (CanvasInterstitialFail != null) {
			Button BtnContinueAfterInterstitialFail = CanvasInterstitialFail.transform.Find ("BtnContinueAfterInterstitialFail").GetComponent<Button> ();
			// The button restores time scale and music, hides the panel and reports the missing event.
			BtnContinueAfterInterstitialFail.onClick.AddListener (Btn_InterstitialEventFailClick);
			CanvasInterstitialFail.SetActive (true);
		} else {
			//create log for report this issue
			GameAnalytics.NewErrorEvent (GAErrorSeverity.Error, "CanvasInterstitialFail is null. Scene : " + SceneManager.GetActiveScene().name);
		}
	}

	public void InterstitialFailHidePanel()
	{
		if (CanvasInterstitialFail != null) {
			// Clearing the field after cleanup keeps later calls from onClose, onFail or the
			// button from touching a removed dialog.
			CanvasInterstitialFail.GetComponent<Dialog> ().HideAndCleanUp ();
			CanvasInterstitialFail = null;
		}
	}

	#region New Ad Manager Function

	//Interstitial
	void OnEnable(){
		// Registration is deferred through DelayExecute with a zero delay, so interstitialAd stays
		// null until this callback runs.
		DelayExecute.ExecuteAfter (() => {
			interstitialAd = AdsRequestHelper.getInterstitialAdapter ();
			Debug.Log ("AD Inter Register #1");
			interstitialAd.AddCallback (this);
		}, 0.0f);
	}

	void OnDisable(){
		Debug.Log ("AD Inter Unregister #1");
		// Uses the adapter set in OnEnable; if the object is disabled before that delayed call
		// runs, interstitialAd is still null here and there is nothing to remove.
		if (interstitialAd != null) {
			interstitialAd.RemoveCallback (this);
		}
	}

	#endregion
}
