/*
 * Runs a panel that offers a rewarded video ad for gems, with a 600-second cooldown that starts at
 * the stored WatchRewardedLastTime. Update refreshes the panel whenever every1Sec triggers: it
 * shows either the countdown or the available view and starts or stops the highlight tween. A
 * click either shakes the TV (during the cooldown) or calls showRewarded. showRewarded plays a
 * loaded ad, or marks a request as pending so that onLoad plays the ad once it arrives. As the ads
 * callback, the class pauses the game on onOpen, grants the gems on onReward, and resumes on
 * onClose. A watchdog resumes the game if onClose never arrives. MyLocation "InGameTopMenu" picks
 * other analytics names, text formats, positions and delays.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;


public class WatchAdPanel : MonoBehaviour, AdsRequestHelper.AdsCallback {
	public GameObject pnlImgTvHolder;

	public GameObject messageBoxPanel;
	public GameObject messageBoxText;

	public GameObject pnlAdAvailable;
	public GameObject pnlAdNotAvailable;
	public GameObject txtRemainingTime;
	public GameObject imgDiamondObj;
	public GameObject imgHighlightObj;
	public Canvas canvasTopMenu;
    public GameObject imgNotificationIconForAds;

	private Text remainingTime;
	public Every every1Sec;
	/// <summary>
	/// The cooldown is 600 seconds, which is 10 minutes. IsCountDownActive and PrintWatchAdTime
	/// both measure from WatchRewardedLastTime using this value.
	/// </summary>
	private int timeSpanBetweenRewardedInSeconds = 600;

	private bool highlightTweenActive = false;

	/// <summary>
	/// Three states: null means no request is open, false means a video was asked for or is
	/// playing, and true means a reward was granted. onLoad and onFail act only while this is
	/// false.
	/// </summary>
	private bool? rewardedVideoComplete = null;
	
	private int counter = 0;
	/// <summary>
	/// This is true while OfferRewardedAd's delayed text changes may write to the message box.
	/// hideMessage clears it, so text changes still waiting after the box closes are dropped.
	/// </summary>
	private bool rewardedOfferTextOwnership = false;


	public string MyLocation = "Home"; //Home

	private AdsRequestHelper.AdsAdapter rewardAd;

	/// <summary>
	/// This is the resting position taken in Start. Every slide-in in setMessage ends here.
	/// </summary>
	private Vector3 messageBoxPanelLocation;
	
	void Start () {
		// IsTriggered is forced true so that the first Update draws the panel at once.
		every1Sec = new Every(1f); every1Sec.IsTriggered = true;
		remainingTime = txtRemainingTime.GetComponent<Text>();
		
		messageBoxPanelLocation = messageBoxPanel.GetComponent<RectTransform>().localPosition;
		
		messageBoxPanel.SetActive(false);
		rewardedVideoComplete = null;

		if (MyLocation == "InGameTopMenu" && !AdsRequestHelper.isActive()) {
		}
	}
	
	void Update () {
		// The preference check comes first because updatePanel reads CurrentUserPref through
		// IsCountDownActive.
		if(every1Sec.IsTriggered && GameData.SingleInstance.CurrentUserPref != null){                 
            updatePanel ();
		}
	}
	
	private void updatePanel () 
	{
		if (this.IsCountDownActive()) {

            pnlAdNotAvailable.SetActive(true);
            pnlAdAvailable.SetActive(false);

            imgNotificationIconForAds.SetActive(false);

			this.PrintWatchAdTime();

			// The flag keeps deactivate and activate from running again on every tick. The tween
			// changes only when availability flips.
			if (highlightTweenActive) {
				deactivateHighlightTween();
			}
		} else {

            pnlAdAvailable.SetActive(true);
            pnlAdNotAvailable.SetActive(false);
            imgNotificationIconForAds.SetActive(true);

			if (!highlightTweenActive) {
				activateHighlightTween();
			}
		}
	}


    public void PrintWatchAdTime ()
    {
		// In the in-game top menu the remaining time uses the format without text. Elsewhere the
		// text format is used. It is called only during the cooldown, so the span is not negative.
		if(MyLocation == "InGameTopMenu"){
			remainingTime.text = UtilitySlidey.ConvertTimeSpanToMinuteSecondsWithoutText(GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime.AddSeconds(this.timeSpanBetweenRewardedInSeconds).Subtract(DateTime.Now));
		}
		else{
			remainingTime.text = UtilitySlidey.ConvertTimeSpanToMinuteSeconds(GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime.AddSeconds(this.timeSpanBetweenRewardedInSeconds).Subtract(DateTime.Now));
		}
    }
	
	public bool IsCountDownActive ()
	{
		bool output= false;
		// For example, if the last watch was at 12:00:00 and now is 12:07:30, dif is 450 s, which
		// is within 600, so this returns true and the panel shows 2:30 remaining. A stored time
		// later than now gives a negative dif, which also counts as active.
		TimeSpan dif = DateTime.Now.Subtract(GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime);
		if(dif <= TimeSpan.FromSeconds(this.timeSpanBetweenRewardedInSeconds)){
			output= true;
		}
       
        return output;
	}

	private void setMessage (string message, bool loading) 
    {
		// hideMessage also clears rewardedOfferTextOwnership. That is why OfferRewardedAd sets the
		// flag only after calling this method.
		hideMessage ();

		if (messageBoxPanel == null) {
			return;
		}
		
		messageBoxPanel.SetActive (true);
		
		// A previous loading pulse is stopped by name and the colour is reset, so a new message
		// does not keep blinking.
		iTween.StopByName (messageBoxPanel, "tween_adWatchPanelLoading");
		messageBoxPanel.GetComponent<Image>().color = Color.white;
		
		messageBoxText.GetComponent<Text> ().text = message;

		var rt = messageBoxPanel.GetComponent<RectTransform>(); var start = messageBoxPanelLocation;
		// The box slides in from 30 units to the right over 2 seconds. A message that is not
		// loading hides itself 3 seconds after the slide ends, about 5 seconds in all. A loading
		// message stays until hidden.
		iTween.ValueTo (messageBoxPanel, iTween.Hash(

			"from", start.x + 30f,
			"to", start.x,
			"time", 2f,
			"easeType", iTween.EaseType.easeOutBack,
			"onupdate", (Action<System.Object>) ( (newVal) => { rt.localPosition = new Vector3((float)newVal,start.y,start.z); } ),
			"oncomplete", (Action<System.Object>) ( (newVal)  => { if (!loading) { StartCoroutine(waitAndHideMessage()); } } )
			
			));
		
		if(loading){
			var to_color = new Color(255f/255f,208f/255f,53f/255f);
			
			// The loading pulse is named so that the next setMessage can stop it.
			iTween.ValueTo (messageBoxPanel, iTween.Hash(
				
				"name", "tween_adWatchPanelLoading",
				
				"from", Color.white,
				"to", to_color,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine,
				"looptype", iTween.LoopType.pingPong,
				"onupdate", (Action<System.Object>) ( (newVal) => { messageBoxPanel.GetComponent<Image>().color = (Color)newVal; } )
				
				)
			);
		}
	}
	
	private IEnumerator waitAndHideMessage () 
    {
		yield return new WaitForSeconds (3f);
		hideMessage ();
	}
	
	private void hideMessage () 
    {
		rewardedOfferTextOwnership = false;
		
		if (messageBoxPanel != null) {
			messageBoxPanel.SetActive(false);
		}
	}

	public void btn_ShowRewarded_Clicked () 
    {
		Debug.Log (" btn_ShowRewarded_Clicked, rewardedVideoComplete: " + rewardedVideoComplete);
		
		// if the user has to wait
		if (this.IsCountDownActive()) {
			// The click is refused during the cooldown with a shake, and analytics record it as
			// BUSY.
			iTween.ShakeRotation (pnlImgTvHolder, iTween.Hash(
				"z", 15f,
				"time", 1f,
				"easetype", iTween.EaseType.easeInOutCubic
				));

			TGAdjust.inst.PressButton(MyLocation == "InGameTopMenu" ? TGAdjust.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGAdjust.ButtonName.WATCH_VIDEO_ADS, TGAdjust.ButtonResult.BUSY);
			TGTalkingData.inst.PressButton(MyLocation == "InGameTopMenu" ? TGTalkingData.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGTalkingData.ButtonName.WATCH_VIDEO_ADS, TGTalkingData.ButtonResult.BUSY);
			
		}else{
			showRewarded ();
		}
	}
	
	private void showRewarded () 
    {
		if (!rewardAd.isLoaded ()) {
			// No ad is loaded here. With ads inactive or no network, the request is dropped and
			// rewardedVideoComplete goes back to null. Otherwise it is set to false, so onLoad
			// shows the video as soon as one loads.
			if (!AdsRequestHelper.isActive () || Application.internetReachability == NetworkReachability.NotReachable) {
				hideMessage ();
				setMessage (LocalizationService.Instance.GetTextByKey("txt_Financial_NoAdsAvailable"), false);
				rewardedVideoComplete = null;
				
				TGAdjust.inst.PressButton(MyLocation == "InGameTopMenu" ? TGAdjust.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGAdjust.ButtonName.WATCH_VIDEO_ADS, TGAdjust.ButtonResult.UNAVAILABLE);
				TGTalkingData.inst.PressButton(MyLocation == "InGameTopMenu" ? TGTalkingData.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGTalkingData.ButtonName.WATCH_VIDEO_ADS, TGTalkingData.ButtonResult.UNAVAILABLE);
			} else {
				setMessage (LocalizationService.Instance.GetTextByKey("txt_Financial_Loading"), true);
				Debug.Log (" LoadRewardedVideo");
				rewardedVideoComplete = false;

				TGAdjust.inst.PressButton(MyLocation == "InGameTopMenu" ? TGAdjust.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGAdjust.ButtonName.WATCH_VIDEO_ADS, TGAdjust.ButtonResult.PENDING);
				TGTalkingData.inst.PressButton(MyLocation == "InGameTopMenu" ? TGTalkingData.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGTalkingData.ButtonName.WATCH_VIDEO_ADS, TGTalkingData.ButtonResult.PENDING);
			}
		} else {
			
			Debug.Log ("showRewarded turn music off and show rewarded video");
			SingletonManager.Instance.SoundTrigger.TurnMusicOff ();
			
			rewardedVideoComplete = false;
			rewardAd.Show (this);

			TGAdjust.inst.PressButton(MyLocation == "InGameTopMenu" ? TGAdjust.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGAdjust.ButtonName.WATCH_VIDEO_ADS, TGAdjust.ButtonResult.SUCCESS);
			TGTalkingData.inst.PressButton(MyLocation == "InGameTopMenu" ? TGTalkingData.ButtonName.WATCH_VIDEO_ADS_CANCEL: TGTalkingData.ButtonName.WATCH_VIDEO_ADS, TGTalkingData.ButtonResult.SUCCESS);
		}
	}

	public void onClose (AdsRequestHelper.AdsDriver sender, String networkName) {
		Debug.Log	(" OnAdClosed");
		
		// put music on back
		SingletonManager.Instance.SoundTrigger.SetMusicOn ();
		
		Debug.Log("OnAdClosed timescale = 1");
		// This undoes the pause set in onOpen. rewardedVideoComplete returns to null, so a later
		// load does not start a video by itself.
		Time.timeScale = 1;
		rewardedVideoComplete = null;

		TGAdjust.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGAdjust.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGAdjust.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGAdjust.VideoAdsAction.CLOSE, networkName, null);
		TGTalkingData.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGTalkingData.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGTalkingData.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGTalkingData.VideoAdsAction.CLOSE, networkName, null);
	}

	public void onOpen (AdsRequestHelper.AdsDriver sender, String networkName) {
		Debug.Log	(" OnAdOpening");
		
		// The game is paused while the ad plays. The check is scheduled with setIgnoreTimeScale,
		// so it still fires at timeScale 0, first after 10 seconds.
		Time.timeScale = 0;
		
		rewardedVideoComplete = false;

		LeanTween.delayedCall(10f, checkRewardAdStatusAsync).setIgnoreTimeScale(true);


		TGAdjust.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGAdjust.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGAdjust.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGAdjust.VideoAdsAction.IMPRESSION, networkName, null);
		TGTalkingData.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGTalkingData.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGTalkingData.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGTalkingData.VideoAdsAction.IMPRESSION, networkName, null);
	}
	
	public void onReward(AdsRequestHelper.AdsDriver sender, String networkName) {
		Debug.Log(" OnAdRewarded");
		
		hideMessage();
		
		rewardedVideoComplete = true;



        // The int overload of Random.Range excludes its upper bound, so the reward is 6 to 12
        // gems.
        CongratulateAndGiveGems(UnityEngine.Random.Range(6, 13));

		TGAdjust.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGAdjust.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGAdjust.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGAdjust.VideoAdsAction.REWARDED, networkName, null);
		TGTalkingData.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGTalkingData.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGTalkingData.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGTalkingData.VideoAdsAction.REWARDED, networkName, null);
	}

	public void onClick(AdsRequestHelper.AdsDriver sender, String networkName) {
		TGAdjust.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGAdjust.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGAdjust.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGAdjust.VideoAdsAction.CLICK, networkName, null);
		TGTalkingData.inst.LogVideoAds(MyLocation == "InGameTopMenu" ? TGTalkingData.VideoAdsPlacement.VIDEO_INGAME_REVIVAL_PANEL: TGTalkingData.VideoAdsPlacement.VIDEO_HOME_WATCH_PANEL, TGTalkingData.VideoAdsAction.CLICK, networkName, null);
	}
	
	private void CongratulateAndGiveGems (int howManyGems = 10) 
    {
		Debug.Log("CongratulateAndGiveGems");
		hideMessage();
		
		
		// The localized success text must contain the literal "10", which is replaced by the real
		// count. For example, 8 gems turns "10" into "8".
		setMessage (LocalizationService.Instance.GetTextByKey("txt_Financial_AdSuccess").Replace("10", howManyGems.ToString()), false);
		
		SingletonManager.Instance.SoundTrigger.PlayGemsEarned();
		
		
		
		// The target is a world position, and MoveTo is given no islocal, so each diamond flies in
		// world space to imgBigDiamond.
		Vector3 to = GameObject.Find("imgBigDiamond").transform.position;
		
		// One diamond copy is made per gem. Each starts at a random point with a random delay of
		// up to 0.3 s, shrinks from 0.5 to 0.3 over 1 s, and is destroyed when its tween ends.
		for(int i = 0; i < howManyGems; i++) {
			GameObject copyDiamond = Instantiate(imgDiamondObj);
			copyDiamond.transform.SetParent(this.transform);
			copyDiamond.SetActive(true);
			
			float delay = UnityEngine.Random.Range(0f,0.3f);
			var from = new Vector3(UnityEngine.Random.Range(250f,300f),UnityEngine.Random.Range(100f,0f),-1);
			if(MyLocation == "InGameTopMenu"){
				from = new Vector3(UnityEngine.Random.Range(-80f,80f),UnityEngine.Random.Range(-10f,-60f),-1);
				// In game, the top menu canvas is raised so the diamonds draw above it. Each
				// diamond starts a 5-second coroutine that puts the order back to 0.
				canvasTopMenu.sortingOrder = 1;
				StartCoroutine(WaitAndDeSortCanvas (5f));
			}
			copyDiamond.GetComponent<RectTransform>().localPosition = from;
			copyDiamond.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,1f);
			
			iTween.MoveTo(copyDiamond, iTween.Hash(
				"x", to.x, 
				"y", to.y,
				"delay", delay,
				"time", 1f,
				"easetype", iTween.EaseType.easeInSine
				)
			);
			
			iTween.ValueTo(copyDiamond, iTween.Hash(
				"from", 0.5f,
				"to", 0.3f,
				"delay", delay,
				"time", 1f,
				"easetype", iTween.EaseType.easeInSine,						
				"onstart", (Action<System.Object>)( (newVal) => { 
				}),
				"onupdate", (Action<System.Object>)( (newVal) => { 
					var scale = new Vector3((float)newVal,(float)newVal,1f);
					copyDiamond.transform.localScale = scale;
				}),
				"oncomplete", (Action<System.Object>)( (newVal) => { 
					Destroy(copyDiamond); 
				})
				)
			);
		}
		
		// Setting the timestamp now starts the next 600-second cooldown. The preferences are saved
		// before the gems are added.
		GameData.SingleInstance.CurrentUserPref.WatchRewardedLastTime = DateTime.Now;
		
		if(MyLocation == "InGameTopMenu"){
			GameData.SingleInstance.CurrentUserPref.WatchRewardedInGame = true;
		}
		
		IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
		FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(howManyGems, GemEarnedSources.RewardedAdWatched);
		
		// The gem display refreshes after 1.15 s, while the diamonds are arriving, since their
		// flights end between 1.0 and 1.3 s.
		StartCoroutine(WaitAndSaveGivenGems (1.15f, howManyGems));
	}
	
	private IEnumerator WaitAndSaveGivenGems (float waitTime, int howManyGems) {
		
		yield return new WaitForSeconds(waitTime);
		
		GUIManager.SingleInstance.WriteBoostersGemsToGUI();
	}
	
	
	private IEnumerator WaitAndDeSortCanvas (float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		canvasTopMenu.sortingOrder = 0;
	}
	
	
	
	private void activateHighlightTween () 
    {
		imgHighlightObj.SetActive(true);
		
		var v = imgHighlightObj.GetComponent<RectTransform>().localPosition;
		// The highlight starts at local y 125 and ping-pongs to -100 every second. In game it
		// waits 20 s before moving, elsewhere 0.5 s.
		v.y = 125f;
		imgHighlightObj.GetComponent<RectTransform>().localPosition = v;
		
		var delay = 0.5f;
		if(MyLocation == "InGameTopMenu"){
			delay = 20f;
		}
		
		iTween.MoveTo (imgHighlightObj, iTween.Hash(
			
			"name", "tween_WatchAdPanelHighlight",
			
			"y", -100f,
			"delay", delay,
			"time", 1f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong,
			"islocal", true
			
			)
		);
		
		highlightTweenActive = true;
	}
	
	private void deactivateHighlightTween () 
    {
		// Only the object is hidden and the flag cleared. The next activation resets the start
		// position and begins a new tween.
		imgHighlightObj.SetActive(false);
		
		highlightTweenActive = false;
	}
	
	private bool CheckRewardedSuggestConditions () 
    {
		// This is true only when the player has fewer than 80 gems and more than 3 finished games.
		// For example, 50 gems with 2 games gives false.
		var condition = false;
		
		if (GameData.SingleInstance.CurrentUserPref.Gems < 80) {
			condition = true;
		}
		
		if (GameData.SingleInstance.CurrentUserPref.Count_TotalGameEnd <= 3) {
			condition = false;
		}
		
		return condition;
	}
	
	private void OfferRewardedAd () 
    {
		var offerText = LocalizationService.Instance.GetTextByKey("txt_Financial_100Gems");
		
		
		// The box opens empty, and ownership is set after that, because setMessage clears it
		// through hideMessage.
		setMessage (string.Empty, false);
		
		rewardedOfferTextOwnership = true;
		
		// Four changes are set 0, 1, 2 and 3 seconds apart. Each replaces "100" with its own
		// random number from 6 to 13 and adds " ?", so the shown amount changes every second.
		for(int i = 0; i < 4; i++) {
			StartCoroutine(WaitAndChangeText(1f * i,  offerText.Replace("100",UnityEngine.Random.Range(6,14).ToString()) + " ?"));
		}
	}
	
	private IEnumerator WaitAndChangeText (float waitTime, string text) 
    {
		Debug.Log("waitTime" + waitTime + ", text:" + text);
		yield return new WaitForSeconds(waitTime);

		if (rewardedOfferTextOwnership) {
			messageBoxText.GetComponent<Text>().text = text;
		}
	}
	
	void OnEnable () 
    {

		// Registration is passed to DelayExecute with a 0 delay instead of running inline.
		// rewardAd is assigned only inside this delegate.
		DelayExecute.ExecuteAfter (delegate() {
			

			rewardAd = AdsRequestHelper.getRewardedAdapter();
			
			Debug.Log (" Video Register #1");
			// Add the callback listener
			rewardAd.AddCallback(this);
		}, 0);
	}
	
	void OnDisable () 
    {

		Debug.Log (" Video Unregister #1");
		// rewardAd is set only by the deferred registration, so it can still be null when the
		// panel is disabled.
		if (rewardAd != null) {
			rewardAd.RemoveCallback(this);
		}
	}
	
	
	public void onRequest(AdsRequestHelper.AdsDriver sender, String networkName) {
		
	}
	
	public void onLoad(AdsRequestHelper.AdsDriver sender, String networkName) {
		// Load events are ignored while the adapter is busy or has nothing loaded.
		if (rewardAd.isBusy () || !rewardAd.isLoaded ()) {
			return;
		}
		
		Debug.Log (" OnVideoLoaded from WatchAdPanel");
		// if user watch video
		if (rewardedVideoComplete.HasValue && !rewardedVideoComplete.Value) {
			
			// turn music off
			Debug.Log ("OnVideoReady turn music off and show rewarded video");
			SingletonManager.Instance.SoundTrigger.TurnMusicOff ();
			
			hideMessage ();
			
			// show the video
			rewardAd.Show(this);
		}
	}
	
	/// <summary>
	/// Music is turned back on for every failure, whether or not a request was pending.
	/// </summary>
	public void onFail(AdsRequestHelper.AdsDriver sender, String msg) {
		Debug.Log ("OnVideoFailed from WatchAdPanel: " + msg);
		
		// put music on back
		SingletonManager.Instance.SoundTrigger.SetMusicOn ();

		// A failed load ends a pending request, so a later load does not show a video by itself.
		if (rewardedVideoComplete.HasValue && !rewardedVideoComplete.Value) {
			hideMessage ();
			rewardedVideoComplete = null;
		}
	}
	
	public void checkRewardAdStatusAsync() {
		// Checks every second while the ad plays and keeps the music off; after it stops with the
		// game still paused, the game resumes even if onClose never came.
		if (rewardAd.isPlaying()) {
			SingletonManager.Instance.SoundTrigger.TurnMusicOff ();
			hideMessage();
			LeanTween.delayedCall(1f, checkRewardAdStatusAsync).setIgnoreTimeScale(true);
		}else if (Time.timeScale == 0) {
			SingletonManager.Instance.SoundTrigger.SetMusicOn ();
			Time.timeScale = 1;
			rewardedVideoComplete = null;
		}
	}
}
