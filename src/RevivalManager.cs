/*
 * Decides how a revive is offered when a game ends (free, paid with gems, or by watching a
 * rewarded ad), fills the revival popup for that choice and carries out the revive.
 * SetupRevivalPopup asks GetRevivalOfferObject for an offer, keeps it in CurrentRevivalObject and
 * wires the one use button to the matching click handler. The free, gem and ad paths all end in
 * DoReviveOperation, which hides the popup and clears CurrentRevivalObject, while
 * CancelRevivalPopup is the way out without reviving. The ad path is asynchronous: OnEnable
 * registers this object on the rewarded adapter, and rewardedVideoComplete holds a pending request
 * across showRewarded and the onLoad, onFail, onOpen and onClose callbacks. The user-pref counters
 * tutorialRevivalCount and cancelledGemRevivalCount are saved after each change and steer which
 * offers come later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RevivalManager : Dialog, AdsRequestHelper.AdsCallback
{
    /// <summary>
    /// Gem price for the scripted tutorial purchase offers and for the first gem revive within one
    /// game.
    /// </summary>
    int FirstTimeRevivalPurchasePrice = 50;
    /// <summary>
    /// Gem price once a revive has already been used in this game; that offer also bundles a
    /// booster.
    /// </summary>
    int SecondTimeInGameIAPPurchasePrice = 100;

    public GameObject pnlRevivalItemsExplanation_OnlyRevive;
    public GameObject pnlRevivalItemsExplanation_ReviveBundle;
    public GameObject BtnRevivalItemUse;
    public GameObject txtUseFree;

    public GameObject PnlRevivalButtonWatchAd;
    public GameObject PnlRevivalButtonBuyRevival;
    public GameObject TxtRevivalButtonPrice;

    public RevivalObject CurrentRevivalObject;

    public GameObject txtMessageForRewarded;
    public GameObject btnCloseButton;

    public GameObject txtScore;
    public GameObject go_imgBoosterIcon;

    // ================= ADS ======================
    public AdsRequestHelper.AdsAdapter rewardAd;
    /// <summary>
    /// Only false and null are assigned in this class: false means the player asked for an ad that
    /// must play once it loads, and null means nothing is pending.
    /// </summary>
    bool? rewardedVideoComplete;
    // ============================================

    SortedList<int, RevivalProb> revivalProbabilityMap;

    public RevivalManager()
    {
        // Keys are score thresholds, kept ascending by SortedList, and each value holds the
        // rewarded and gem weights for scores from that key up to the next one. For example, a
        // score of 12000 uses the entry keyed 10000 and a score of 499 uses the entry keyed 0.
        revivalProbabilityMap = new SortedList<int, RevivalProb>
        {
            {0      , new RevivalProb(5, 0)},
            {500    , new RevivalProb(5, 0)},
            {3000    , new RevivalProb(5, 0)},
            {5000    , new RevivalProb(5, 1)},
            {10000    , new RevivalProb(5, 3)},
            {20000    , new RevivalProb(5, 5)},
            {30000    , new RevivalProb(5, 8)},
            {50000   , new RevivalProb(5, 10)},
            {100000  , new RevivalProb(5, 15)},
            {150000  , new RevivalProb(5, 20)},
            {200000, new RevivalProb(5, 25)},
            {300000, new RevivalProb(5, 30)},
            {500000, new RevivalProb(5, 30)},
            {1000000, new RevivalProb(5, 40)},
            {1500000, new RevivalProb(5, 45)},
            {2000000, new RevivalProb(5, 95)},
            {2147483000, new RevivalProb(5, 95)},
        };
    }

    /// <summary>
    /// Builds the offer from tutorial progress, the cancel history, the current score and whether a
    /// rewarded ad is loaded right now. The Assumed fields usually match the offer but can say
    /// RewardedAd while a gem offer is shown.
    /// </summary>
    public RevivalObject GetRevivalOfferObject()
    {
        RevivalObject result = new RevivalObject();

        var adIsReady = rewardAd.isLoaded();

        Debug.Log("tutorialRevivalCount: " + GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount + " rewardedReady: " + adIsReady);

        // The first three revivals follow a fixed script: count 0 is free, count 1 costs gems, and
        // count 2 is an ad if one is loaded, otherwise gems.
        if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3)
        {
            switch (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount)
            {
                case 0: //0. revival
                    //this is a free option, the close button is hidden
                    result.RevivalOfferPriceType = RevivalPriceType.Free;
                    break;
                case 1: // 1. revival
                    //this is by purchase
                    result.RevivalOfferPriceType = RevivalPriceType.IAP;
                    result.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
                    break;
                case 2: // 2. revival
                    if (adIsReady)
                    {
                        //this is by rewarded video
                        result.RevivalOfferPriceType = RevivalPriceType.RewardedAd;
                    }
                    else
                    {
                        result.RevivalOfferPriceType = RevivalPriceType.IAP;
                        result.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
                    }
                    break;
            }

            // In the scripted stage the assumed type and price always match what is actually
            // offered.
            result.AssumedPriceType = result.RevivalOfferPriceType;
            result.AssumedIAPPrice = result.RevivalIAPPrice;
        }
        else
        {
            //we wanna turn off the IAP revival mechanism
            if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount >= 2 && adIsReady == true)
            {
                // After two or more gem offers were cancelled since the last revive, a loaded ad
                // is offered with no weighted roll.
                result.RevivalOfferPriceType = RevivalPriceType.RewardedAd;
                result.AssumedPriceType = RevivalPriceType.RewardedAd;
            }
            else
            {

                //first get the probability for score
                int adWeight = 0;
                int iapWeight = 0;
                // Walks the thresholds in ascending order and keeps the weights of the last key
                // not above the score, stopping at the first larger key. A score below 0 matches
                // no entry, so both weights stay 0.
                foreach (KeyValuePair<int, RevivalProb> pair in this.revivalProbabilityMap)
                {
                    if (pair.Key <= GameData.SingleInstance.CurrentScore)
                    {
                        adWeight = pair.Value.RewardedWeight;
                        iapWeight = pair.Value.IapWeight;
                    }
                    else
                    {
                        // once the current score is smaller
                        // than the revival probability we
                        // found the probability for our score
                        break;
                    }
                }

                // The integer overload excludes its upper bound, so the roll lies in
                // 1..adWeight+iapWeight. With weights 5 and 3 the values 1–5 (5 of 8) favour the
                // ad; with both weights 0 the range collapses and the roll is 1.
                int randomValue = UnityEngine.Random.Range(1, adWeight + iapWeight + 1);
                Debug.Log(randomValue);
                // The ad is offered only when the roll lands in the ad share and an ad is already
                // loaded. Otherwise the player gets a gem offer, even if the roll favoured the ad.
                if (randomValue <= adWeight && adIsReady == true)
                {
                    result.RevivalOfferPriceType = RevivalPriceType.RewardedAd;
                    result.AssumedPriceType = result.RevivalOfferPriceType;
                }
                else
                {
                    result.RevivalOfferPriceType = RevivalPriceType.IAP;

                    //defining price for gem revival
                    if (GameData.SingleInstance.RevivalsUsedInThisGame > 0)
                    {
                        // A revive was already used this game, so the higher price applies with a
                        // bundled booster: CleanBoard if unlocked, then CleanColor, else
                        // BlowingBrick.
                        result.RevivalIAPPrice = SecondTimeInGameIAPPurchasePrice;
                        //check for clean board booster unlocked
                        var CleanBoard = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == BoosterName.CleanBoard);
                        // Booster entries are looked up by name in the current game's booster list
                        // and chosen by their Unlocked flag.
                        if (CleanBoard.Unlocked)
                        {
                            result.OfferBundledBooster = BoosterName.CleanBoard;
                        }
                        else
                        {
                            //clean board is not unlocked yet, check for clean color booster
                            var CleanColor = GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(name => name.BoosterName == BoosterName.CleanColor);
                            if (CleanColor.Unlocked)
                            {
                                result.OfferBundledBooster = BoosterName.CleanColor;
                            }
                            else
                            {
                                //Step into the last case: give blowing brick booster
                                result.OfferBundledBooster = BoosterName.BlowingBrick;
                            }
                        }
                    }
                    else
                    {
                        //this revival type is given if first revival is tried
                        result.RevivalIAPPrice = FirstTimeRevivalPurchasePrice;
                        result.OfferBundledBooster = null;
                    }

                    // Records the offer the roll would have made: RewardedAd when the roll
                    // favoured the ad but none was loaded.
                    if (randomValue <= adWeight)
                    {
                        result.AssumedPriceType = RevivalPriceType.RewardedAd;
                    }
                    else
                    {
                        // Two or more cancelled gem offers also mark the assumption as RewardedAd.
                        // AssumedIAPPrice is set only when the assumption stays IAP.
                        if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount >= 2)
                        {
                            result.AssumedPriceType = RevivalPriceType.RewardedAd;
                        }
                        else
                        {
                            result.AssumedPriceType = result.RevivalOfferPriceType;
                            result.AssumedIAPPrice = result.RevivalIAPPrice;
                        }
                    }
                }
            }

        }


        return result;
    }

    public void SetupRevivalPopup()
    {
        Debug.Log("Setup Revival Popup");
        // Computes a new offer every time the popup is set up, so the price and booster can change
        // between games.
        this.CurrentRevivalObject = this.GetRevivalOfferObject();

        Debug.Log("RevivalObject Received: " +
                        "PriceType:" + CurrentRevivalObject.RevivalOfferPriceType +
                        " IAPPrice" + CurrentRevivalObject.RevivalIAPPrice +
                        " BundledBooster:" + CurrentRevivalObject.OfferBundledBooster);

        // Both explanation panels are hidden first so that exactly one is shown, chosen by whether
        // a booster is bundled.
        pnlRevivalItemsExplanation_OnlyRevive.SetActive(false);
        pnlRevivalItemsExplanation_ReviveBundle.SetActive(false);

        //setting tooltips
        if (CurrentRevivalObject.OfferBundledBooster == null)
        {
            pnlRevivalItemsExplanation_OnlyRevive.SetActive(true);
        }
        else
        {
            pnlRevivalItemsExplanation_ReviveBundle.SetActive(true);
            // Shows the bundled booster's icon from the current skin's normal icon set.
            go_imgBoosterIcon.GetComponent<Image>().sprite =
                SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterIcon(CurrentRevivalObject.OfferBundledBooster.Value, SkinBoosterIconType.NORMAL);
        }

        txtScore.GetComponent<Text>().text =
            LocalizationService.Instance.GetTextByKey("txt_Score") +
            GameData.SingleInstance.CurrentScore.ToString();

        // The close button is visible by default; only the free offer hides it, so the scripted
        // free revive cannot be declined.
        btnCloseButton.SetActive(true);

        txtUseFree.SetActive(false);
        PnlRevivalButtonWatchAd.SetActive(false);
        PnlRevivalButtonBuyRevival.SetActive(false);
        // The same button is reused each time the popup opens, so old listeners are removed first;
        // otherwise earlier handlers would fire too and could revive or charge twice.
        BtnRevivalItemUse.GetComponent<Button>().onClick.RemoveAllListeners();

        switch (CurrentRevivalObject.RevivalOfferPriceType)
        {
            case RevivalPriceType.Free:
                txtUseFree.SetActive(true);
                btnCloseButton.SetActive(false);

                BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() =>
                {
                    BtnFreeUse_Clicked();
                });

                break;
            case RevivalPriceType.RewardedAd:

                PnlRevivalButtonWatchAd.SetActive(true);
                BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() =>
                {
                    BtnWatchAdToRevive_Clicked();
                });

                break;
            case RevivalPriceType.IAP:
                PnlRevivalButtonBuyRevival.SetActive(true);
                TxtRevivalButtonPrice.GetComponent<Text>().text = CurrentRevivalObject.RevivalIAPPrice.ToString();
                BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() =>
                {
                    BtnBuyRevivalWithGems_Clicked();
                });
                break;
        }

        // Added after the action listener, so every click runs the chosen handler and then the
        // click sound.
        BtnRevivalItemUse.GetComponent<Button>().onClick.AddListener(() => { SingletonManager.Instance.SoundTrigger.PlayButtonClick(); });

        HideMessage();

        // Finger gestures are turned off while the popup is up and turned back on by the
        // hide-complete action. Both steps check that Main exists.
        if (SingletonManager.Instance.Main != null) SingletonManager.Instance.Main.FingerGesturesScript.SetActive(false);

        this.AddOnHideCompleteAction(() =>
        {
            Debug.Log("Dialog Revival SetOnHideCompleteAction can run ?" + (SingletonManager.Instance.Main != null));
            if (SingletonManager.Instance.Main != null) SingletonManager.Instance.Main.FingerGesturesScript.SetActive(true);
        });
    }

    /// <summary>
    /// Revives first, then advances the tutorial count, but only from 0, so the free offer appears
    /// once.
    /// </summary>
    public void BtnFreeUse_Clicked()
    {
        DoReviveOperation();

        //Increase revivaL count
        if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount == 0)
        {
            GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }
    }

    /// <summary>
    /// The revive itself happens later in onReward, when the ad reports its reward.
    /// </summary>
    public void BtnWatchAdToRevive_Clicked()
    {
        Debug.Log(" BtnWatchAdToRevive_Clicked, rewardedVideoComplete: " + rewardedVideoComplete);

        showRewarded();
    }

    public void BtnBuyRevivalWithGems_Clicked()
    {
        // With too few gems nothing happens; the popup stays open and no counter changes.
        if (GameData.SingleInstance.CurrentUserPref.Gems < CurrentRevivalObject.RevivalIAPPrice)
        {
        }
        else
        { 
            //Increase revivaL count
            if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3)
            {
                // Moves the tutorial script forward only while it is still in its first three
                // steps.
                GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }

            // The bundled booster, if any, is handed over through BoosterManager before the gems
            // are taken.
            if (CurrentRevivalObject.OfferBundledBooster != null)
            {
                BoosterManager.SingleInstance.BuyBooster(CurrentRevivalObject.OfferBundledBooster.Value, 1, 0);
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            }

            // Takes the offer price from the player's gems and refreshes the gem and booster
            // display.
            FinancialHelper.SingleInstance.UsePlayerGems(CurrentRevivalObject.RevivalIAPPrice, GemSinkSources.Revival);
            GUIManager.SingleInstance.WriteBoostersGemsToGUI();

            // DoReviveOperation ends in HideRevivalPopup, which sets CurrentRevivalObject to null,
            // so the offer is kept here for the logging after it.
            var revivalObject = this.CurrentRevivalObject;

            DoReviveOperation();

            // log transaction
            TGAdjust.inst.LogGemsSub(GemSinkSources.Revival, revivalObject.RevivalIAPPrice);
            TGTalkingData.inst.LogGemsSub(GemSinkSources.Revival, revivalObject.RevivalIAPPrice);
        }
    }

    /// <summary>
    /// Cancelling advances the tutorial count only at 1 or 2; at 0 the close button is hidden, and
    /// from 3 on the script is done.
    /// </summary>
    public void CancelRevivalPopup()
    {
        //Increase revivaL count
        if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount < 3 && GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount != 0)
        { 
            GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }


        // A declined gem offer adds to the cancel count and any other declined offer resets it.
        // Two or more cancels make GetRevivalOfferObject prefer a loaded ad.
        try
        {
            //Important!!! For tracking and for preventing IAP revive if user cancelled gem revive period
            if (CurrentRevivalObject.RevivalOfferPriceType == RevivalPriceType.IAP)
                GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount++;
            else GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount = 0;

            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }
        catch (Exception)
        {

        }
        GUIManager.SingleInstance.CancelRevivalOption();

        // Resets a slowed or paused game to normal speed and leaves a speed above 1 as it is.
        if (Time.timeScale <= 1f)
        {
            Time.timeScale = 1f;
        }

        // Logged before CurrentRevivalObject is cleared, because the offer is passed to the logs.
        TGAdjust.inst.LogRevival(false, CurrentRevivalObject);
        TGTalkingData.inst.LogRevival(false, CurrentRevivalObject);

        // Clearing the offer marks that no popup is in progress.
        CurrentRevivalObject = null;
    }

    public void HideRevivalPopup()
    {
        // Clears the offer before handing control back to the game flow.
        CurrentRevivalObject = null;

        if (Time.timeScale <= 1f)
        {
            Time.timeScale = 1f;
        }
        GUIManager.SingleInstance.HideRevivalPopupAndContinueGameFlow();
    }

    /// <summary>
    /// Shared end of all three revive paths. Counting the revive here makes the next gem offer in
    /// this game use the higher price and a bundle.
    /// </summary>
    public void DoReviveOperation()
    {
        GameData.SingleInstance.RevivalsUsedInThisGame++;

        // A completed revive ends a cancel streak, so the ad-first rule in GetRevivalOfferObject
        // no longer applies.
        if (GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount > 0)
        {
            GameData.SingleInstance.CurrentUserPref.cancelledGemRevivalCount = 0;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }

        // Marks the game as revived and clears levelOver before the revive message is shown.
        GameLogic.SingleInstance.isRevival = true;
        GameLogic.SingleInstance.levelOver = null;
        SingletonManager.Instance.CanvasManager.ShowRevivalMessage();

		// Logged before HideRevivalPopup, which clears the offer that is passed here.
		TGAdjust.inst.LogRevival(true, CurrentRevivalObject);
		TGTalkingData.inst.LogRevival(true, CurrentRevivalObject);
        HideRevivalPopup();
    }

    /// <summary>
    /// The message id is a localization key, and the call does nothing if the message object is not
    /// assigned.
    /// </summary>
    public void ShowMessage(string messageId)
    {
        if (this.txtMessageForRewarded != null)
        {
            this.txtMessageForRewarded.SetActive(true);
            this.txtMessageForRewarded.GetComponent<Text>().text = LocalizationService.Instance.GetTextByKey(messageId);
        }
    }

    public void HideMessage()
    {
        if (this.txtMessageForRewarded != null)
            this.txtMessageForRewarded.SetActive(false);
    }

    public void btn_ShowRewarded_Clicked()
    {
    }

    // =======================================================
    // ADS
    // =======================================================

    void showRewarded()
    {
        // If no ad is loaded, this tells apart no ads at all from ads that are still loading.
        if (!rewardAd.isLoaded())
        {
            // With ads inactive or no network the request is dropped (null), so a later load will
            // not start an ad by itself.
            if (!AdsRequestHelper.isActive() || Application.internetReachability == NetworkReachability.NotReachable)
            { // no internet
                rewardedVideoComplete = null;
                ShowMessage("txt_Financial_NoAdsAvailable");

                TGAdjust.inst.PressButton(TGAdjust.ButtonName.REVIVE_WATCH, TGAdjust.ButtonResult.UNAVAILABLE);
                TGTalkingData.inst.PressButton(TGTalkingData.ButtonName.REVIVE_WATCH, TGTalkingData.ButtonResult.UNAVAILABLE);
            }
            else
            {
                // Loading case: false keeps the request pending, and onLoad shows the ad once it
                // is ready.
                ShowMessage("txt_Financial_Loading");
                Debug.Log(" LoadRewardedVideo");
                rewardedVideoComplete = false;

                TGAdjust.inst.PressButton(TGAdjust.ButtonName.REVIVE_WATCH, TGAdjust.ButtonResult.PENDING);
                TGTalkingData.inst.PressButton(TGTalkingData.ButtonName.REVIVE_WATCH, TGTalkingData.ButtonResult.PENDING);
            }

        }
        else
        {
            // Music is turned off before the ad plays and comes back on in onClose, onFail or the
            // status check.
            Debug.Log("showRewarded turn music off and show rewarded video");
            SingletonManager.Instance.SoundTrigger.TurnMusicOff();
            rewardedVideoComplete = false;
            rewardAd.Show(this);

            TGAdjust.inst.PressButton(TGAdjust.ButtonName.REVIVE_WATCH, TGAdjust.ButtonResult.SUCCESS);
            TGTalkingData.inst.PressButton(TGTalkingData.ButtonName.REVIVE_WATCH, TGTalkingData.ButtonResult.SUCCESS);
        }
    }

    void OnVideoLoadedTest(object sender, EventArgs e)
    {
        Debug.Log(" OnVideoLoaded 2nd event");
    }

    public void onLoad(AdsRequestHelper.AdsDriver sender, string networkName)
    {
        // Loads that arrive while the adapter is busy or not actually loaded are ignored.
        if (rewardAd.isBusy() || !rewardAd.isLoaded()) return;

        Debug.Log(" OnVideoLoaded");
        // Shows the ad only when a request from showRewarded is still pending, not for background
        // loads.
        if (rewardedVideoComplete != null && rewardedVideoComplete == false)
        {
            Debug.Log("OnVideoReady turn music off and show rewarded video");
            SingletonManager.Instance.SoundTrigger.TurnMusicOff();
            rewardAd.Show(this);
            HideMessage();


        }
    }
    public void onFail(AdsRequestHelper.AdsDriver sender, string msg)
    {
        Debug.Log(" OnVideoFailed: " + msg);
        SingletonManager.Instance.SoundTrigger.SetMusicOn();
        // A failed load ends a pending request, so a later load does not show the ad by itself.
        if (rewardedVideoComplete != null && rewardedVideoComplete == false)
        {
            // Clears the loading message shown by showRewarded.
            HideMessage();
            rewardedVideoComplete = null;
        }
    }
    public void onClose(AdsRequestHelper.AdsDriver sender, string networkName)
    {
        Debug.Log(" OnAdClosed");
        SingletonManager.Instance.SoundTrigger.SetMusicOn();
        Debug.Log("OnAdClosed timescale = 1");
        Time.timeScale = 1f;
        // Clears any pending request so a later load does not start the ad again.
        rewardedVideoComplete = null;
        TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.CLOSE, networkName);
        TGTalkingData.inst.LogVideoAds(TGTalkingData.VideoAdsPlacement.VIDEO_IN_GAME_2, TGTalkingData.VideoAdsAction.CLOSE, networkName);
    }
    public void onOpen(AdsRequestHelper.AdsDriver sender, string networkName)
    {
        Debug.Log(" OnAdOpening, adapter: " + networkName);
        // Pauses the game while the ad is open; onClose or the status check sets the time scale
        // back to 1.
        Time.timeScale = 0f;

        // The delay ignores time scale, since with the scale at 0 a scaled delay would never fire.
        LeanTween.delayedCall(10f, checkRewardAdStatusAsync).setIgnoreTimeScale(true); // check for fullscreen ready
        rewardedVideoComplete = null;
        TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.IMPRESSION, networkName);
        TGTalkingData.inst.LogVideoAds(TGTalkingData.VideoAdsPlacement.VIDEO_IN_GAME_2, TGTalkingData.VideoAdsAction.IMPRESSION, networkName);
    }
    public void onReward(AdsRequestHelper.AdsDriver sender, string networkName)
    {
        Debug.Log(" OnAdRewarded");
        HideMessage();
        // The request is settled first, then the revive runs and hides the popup.
        rewardedVideoComplete = null;
        DoReviveOperation();

        //Increase revivaL count
        if (GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount <= 3)
        {
            // Here the count advances up to 3 inclusive, so it can reach 4, while the other
            // handlers stop at 3.
            GameData.SingleInstance.CurrentUserPref.tutorialRevivalCount++;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }

        TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.REWARDED, networkName);
        TGTalkingData.inst.LogVideoAds(TGTalkingData.VideoAdsPlacement.VIDEO_IN_GAME_2, TGTalkingData.VideoAdsAction.REWARDED, networkName);
    }
    public void onClick(AdsRequestHelper.AdsDriver sender, string networkName)
    {
        TGAdjust.inst.LogVideoAds(TGAdjust.VideoAdsPlacement.VIDEO_IN_GAME_2, TGAdjust.VideoAdsAction.CLICK, networkName);
        TGTalkingData.inst.LogVideoAds(TGTalkingData.VideoAdsPlacement.VIDEO_IN_GAME_2, TGTalkingData.VideoAdsAction.CLICK, networkName);
    }
    public void onRequest(AdsRequestHelper.AdsDriver sender, string networkName)
    {
    }

    /// <summary>
    /// Gets the shared rewarded adapter and registers for its callbacks while this object is
    /// enabled; OnDisable removes the registration.
    /// </summary>
    void OnEnable()
    {
        rewardAd = AdsRequestHelper.getRewardedAdapter();
        Debug.Log(" Video Register #2");
        rewardAd.AddCallback(this);
    }

    void OnDisable()
    {
        Debug.Log(" Video Unregister #2");
        rewardAd.RemoveCallback(this);
    }

    public void checkRewardAdStatusAsync()
    {
        // While the ad is still playing, this keeps music off and checks again every second.
        if (rewardAd != null && rewardAd.isPlaying())
        {
            SingletonManager.Instance.SoundTrigger.TurnMusicOff(); // keep audio mute
            HideMessage();
            // Re-schedules itself in unscaled time, so it keeps running while the game is paused.
            LeanTween.delayedCall(1f, checkRewardAdStatusAsync).setIgnoreTimeScale(true);
        }
        else if (Time.timeScale == 0f)
        {
            // Once the ad is no longer playing and the game is still paused, so onClose never came,
            // music, time scale and the pending state are restored. This also covers an ad that
            // never became fullscreen within 10 seconds.
            ShowMessage("txt_Financial_NoAdsAvailable");
            // Undoes onOpen's pause and clears the pending state, so the game can go on without
            // the ad.
            SingletonManager.Instance.SoundTrigger.SetMusicOn();
            Time.timeScale = 1f;
            rewardedVideoComplete = null;
        }
    }
}
