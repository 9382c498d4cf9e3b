/*
 * Runs the home screen of a Unity game. On Start it adjusts canvas scaling and may show the GDPR
 * consent dialog. It then either leaves at once for the LevelLoader scene, when the tutorial is
 * unplayed or a saved game is in progress, or sets up the home UI, theme, shaman animation and
 * welcome gift. Button handlers write a SceneCommand and game mode into the shared GameData
 * singleton before loading LevelLoader, so the next scene gets its instructions through that
 * shared state. Persistent choices live in GameData.CurrentUserPref and are written with
 * IOManager.SaveUserPref after each change. The welcome gift, Facebook login and info-message
 * flows finish in tween or SDK callbacks rather than returning results.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using Facebook.Unity;

public class Intro : MonoBehaviour {

    public GameObject CanvasGameMessageImage;
    public GameObject pnlGameMessageImage;
    public GameObject btnContinueGameMessage;
    public GameObject txtLogo;
    public GameObject txtHighScore;
    public GameObject btnSendFeedback;
    public GameObject btnFbLogin;
    public GameObject prefabShaman;
    public GameObject prefabFox;
    public Every every5Seconds;
    Every every4_6Seconds;
    Every every1minute;


    public GameObject pnlGameMessageImageOverlay;
    public GameObject imgDiamondObj;
    Animation shamanAnim;
    public GameObject pnlXpRankCircle;
    public GameObject pnlExitGame;
    public GameObject imgBaloonChangeMask;
    /// <summary>
    /// Reference to the info dialog currently shown by ShowMessage; null means no dialog is open,
    /// and at most one is kept at a time.
    /// </summary>
    private GameObject pnlMessage;
    public GameObject CanvasHome;
    public GameObject imgTopLine;
    public GameObject imgPlusSign;
    public GameObject txtHealthAdvice1;
    public GameObject txtHealthAdvice2;

	DailyReward dailyRewardGiven;
    Vector3 chestInitialPosition;
	/// <summary>
	/// Set by CheckConsentForGDPR while the consent dialog is up, so Start does not jump into a
	/// saved game behind it.
	/// </summary>
	bool consentPopupActive = false;
    private bool _authenticated = false;
    private bool _accountUpdated = false;
    private bool _welcomeGiftChecked = false;
    private bool _heyzapCalled = false;

    
    // Use this for initialization
    void Start () {

        // The float cast avoids integer division: a 2048x1536 screen gives 1.33 and shifts scaling
        // toward height, while 1920x1080 gives 1.78 and keeps the default; with integers both
        // would come out as 1.
        if ((float)Screen.height / Screen.width < 1.45f)
        {
            CanvasHome.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.75f;
        }


        GameLog.SingleInstance.LogHomeScreenLoad();      
        ManageHomeScreenWelcomeOffers();
		// Consent is checked before the saved-game test below, because that test reads
		// consentPopupActive.
		CheckConsentForGDPR();


        Debug.Log("home 1111");

        // Tutorial mode wins over everything else, including a pending consent dialog and a saved
        // game, and leaves Start immediately.
        if (!GameData.SingleInstance.CurrentUserPref.TutorialPlayed || GameData.SingleInstance.TutorialMode)
        {
            GameLog.SingleInstance.LogTutorialStarted();
            GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
            GameData.SingleInstance.GameMode = GameModeEnum.Normal;
            GameData.SingleInstance.TutorialMode = true;
            SceneManager.LoadScene("LevelLoader");
            return;
        }
        GameData.SingleInstance.SavedGameInProgress = IOManager.SingleInstance.LoadGameInProgress();

		// open game-in-progress only if consent popup is not active
        if (!consentPopupActive && GameData.SingleInstance.SavedGameInProgress != null)
        {
            // The stored copy is reset, but the loaded game stays in GameData.SavedGameInProgress
            // for the scene being loaded.
            IOManager.SingleInstance.ResetGameInProgress();
            GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
            GameData.SingleInstance.GameMode = GameModeEnum.Normal;
            SceneManager.LoadScene("LevelLoader");
            return;
        }

        // With no dialog overriding it, the back button quits the app directly rather than opening
        // pnlExitGame.
        SingletonManager.Instance.BackButtonAction.SetDefaultAction(() => { pnlExitQuitGame_Clicked(); });
        GUIManager.SingleInstance.WriteBoostersGemsToGUI();
        SetupRankXpCircle();
        CheckSavedHighscore();
        Debug.Log("Language  " + Application.systemLanguage.ToString());
        
        ChangeTheme();


        if (ThemeOrganizerHome.hasShamanGhost)
        {
            
        }
        else
        {
            // The gift is offered once the player has started at least one game: on a first
            // session the count is 0 and the upsell popup is tried instead; after returning from a
            // game with the gift still unclaimed, the gift is shown.
            if (GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart >= 1 && !GameData.SingleInstance.CurrentUserPref.WelcomeGiftGiven)
            {
                GiveWelcomeGift();
            }
            else
            {
                //should show sale popup
                UpSellDecisionMaker.SingleInstance.DecideToShowWelcomePackPopup_OnHomeScreen();
            }
        }

        imgPlusSign.SetActive(false);
        txtHealthAdvice1.SetActive(true);
        txtHealthAdvice2.SetActive(true);

        ManageIconsForPlatform();
    }

    void ChangeTheme()
    {
        // An empty theme string stands for the default theme; only non-winter themes set up the
        // shaman and its idle animation loop.
        if (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme != "winter")
        {
            prefabShaman.GetComponent<ShamanRanking>().SetForUI("intro");
            prefabShaman.GetComponent<ShamanRanking>().WearMask();
            // ManageAnim first runs after 3 s and then every 5 s; the three Play calls below run
            // the excited clip once and queue it twice more.
            InvokeRepeating("ManageAnim", 3f, 5f);
            shamanAnim = prefabShaman.GetComponent<Animation>();
            shamanAnim.Play("shamanExcited2");
            shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
            shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
        }

        // The best-score label is refreshed here, so both theme-switch buttons update it by
        // calling this method.
        txtHighScore.GetComponent<Text>().text = LocalizationService.Instance.GetTextByKey("txt_BestScore") + ": " + ScoreManager.SingleInstance.GetHighScoreOfTheme();
    }
    /// <summary>
    /// Moves temporary high scores from PlayerPrefs into the saved user prefs, but only when they
    /// beat the stored value.
    /// </summary>
    void CheckSavedHighscore()
    {
        try
        {
            // Example: stored 500 and temp 700, so 700 is saved and the key deleted; with a temp
            // of 400 nothing changes and the key stays.
            if (PlayerPrefs.HasKey(Constants.PlayerPrefKey.TempHighScore_Winter) && GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter < PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Winter))
            {
                GameData.SingleInstance.CurrentUserPref.UserHighScore_Winter = PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Winter);
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                PlayerPrefs.DeleteKey(Constants.PlayerPrefKey.TempHighScore_Winter);

            }
            if (PlayerPrefs.HasKey(Constants.PlayerPrefKey.TempHighScore_Classic) && GameData.SingleInstance.CurrentUserPref.UserHighScore < PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Classic))
            {
                GameData.SingleInstance.CurrentUserPref.UserHighScore = PlayerPrefs.GetInt(Constants.PlayerPrefKey.TempHighScore_Classic);
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                PlayerPrefs.DeleteKey(Constants.PlayerPrefKey.TempHighScore_Classic);
            }
        }catch(Exception ex)
        {
            // Any failure is logged and swallowed, so the home screen keeps loading.
            Debug.LogException(ex);
        }
    }
    // Update is called once per frame
    void Update () {
    }
    /// <summary>
    /// Called repeatedly by InvokeRepeating; it only starts clips when none is playing, so a
    /// running animation is never cut off.
    /// </summary>
    void ManageAnim()
    {
        if (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme == "winter") return;
        if (!prefabShaman.GetComponent<Animation>().isPlaying)
        {
            // Integer Range excludes the upper bound, so this yields 0, 1 or 2 and only 2
            // animates, which happens on roughly one idle tick in three.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    shamanAnim.Play("shamanExcited2");
                    shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
                    // A further coin flip decides between two and three back-to-back plays.
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        shamanAnim.Play("shamanExcited2", AnimationPlayMode.Queue);
                    }
                    break;
            }
        }
    }
    public void BtnPlay_Clicked()
    {
        // SceneManager.LoadScene takes effect on the next frame, so the TGAdjust call after it in
        // this method still runs.
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        // Challenge data is cleared so the plain single game starts without it.
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.SetPlayButtonLocation(TGAdjust.PlayButtonLocation.HOME);
    }
    public void BtnPlayWinter_Clicked()
    {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        // The winterThemeUsed flag is saved only the first time, which avoids a write on every
        // later play.
        if (!GameData.SingleInstance.CurrentUserPref.winterThemeUsed)
        {
            GameData.SingleInstance.CurrentUserPref.winterThemeUsed = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }
        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.SetPlayButtonLocation(TGAdjust.PlayButtonLocation.HOME);
    }

    public void BtnGoToWinterHome_Clicked()
    {
        // A value of 0 means the unlock state has not been fixed yet; the first visit sets it to 1
        // below rank 3 or to 2 from rank 3 up, and the choice is saved.
        if (GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 0)
        {
            if (GameData.SingleInstance.CurrentUserPref.ShamanRank < 3)
            {
                GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 1;
            }
            else
            {
                GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 2;
            }
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }


        // Example: first visit at rank 5 stores 2 and unlocks winter for good; first visit at rank
        // 1 stores 1 and keeps winter locked until rank 15.
        if (GameData.SingleInstance.CurrentUserPref.ShamanRank >= 15||
            GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 2)
        {
            GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme = "winter";
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            GameData.SingleInstance.CurrentChallengeData = null;
            // The theme organizer switches its visuals before the local ChangeTheme refreshes the
            // shaman and the best-score label.
            GetComponent<ThemeOrganizerHome>().ChangeTheme();
            ChangeTheme();
            TGAdjust.inst.LogThemeSelected(TGAdjust.ThemeSelectionButton.HOME, "winter");
        }
        else
        {
            // Feedback for the locked case: the lock icon pulses to 1.6x and back while it shakes
            // about the z axis.
            LeanTween.scale(
                  SingletonManager.Instance.ThemeOrganizerHome.imgLockIcon,
                  new Vector3(1.6f, 1.6f, 0),
                  1f
              ).setLoopPingPong(1);

            iTween.ShakeRotation(SingletonManager.Instance.ThemeOrganizerHome.imgLockIcon, iTween.Hash("z", 30f, "time", 2f));
        }
    }
    public void BtnGoToNormalHome_Clicked()
    {
        // Clearing the theme selects the default look, which ChangeTheme treats as non-winter.
        GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme = string.Empty;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        GameData.SingleInstance.CurrentChallengeData = null;
        GetComponent<ThemeOrganizerHome>().ChangeTheme();
        ChangeTheme();
        TGAdjust.inst.LogThemeSelected(TGAdjust.ThemeSelectionButton.HOME, "shaman");

    }
    public void BtnPlayTimeBased_Clicked()
    {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ScheduleNotifications");
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.TimeBased;
        SceneManager.LoadScene("LevelLoader");
    }

    /// <summary>
    /// Unlike the other play buttons, this one does not schedule notifications.
    /// </summary>
    public void BtnPlayMoveBased_Clicked()
    {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.MoveBased;
        SceneManager.LoadScene("LevelLoader");
    }
    public void BtnPlayChallengeLevels_Clicked()
    {
        // open challenge level
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadLevelChallenge);
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnChallenge_Clicked()
    {
        
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadChallengeHome);
        SceneManager.LoadScene("LevelLoader");
    }

    public void BtnSettingsClicked()
    {
        // RedirectedFrom records where Settings was opened from.
        GameData.SingleInstance.RedirectedFrom = "Home";

        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadSettings);
        SceneManager.LoadScene("LevelLoader");
        TGAdjust.inst.LogSetting("Home");

    }

    public void BtnPlayTutorial_Clicked()
    {
        GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
        GameData.SingleInstance.GameMode = GameModeEnum.Normal;
        GameData.SingleInstance.CurrentChallengeData = null;
        GameData.SingleInstance.TutorialMode = true;
        SceneManager.LoadScene("LevelLoader");
    }



    /// <summary>
    /// Delegates to ShowWelcomeGift; the gems are only granted later, in HideWelcomeGift.
    /// </summary>
    public void GiveWelcomeGift()
    {
        ShowWelcomeGift();     
    }



    public void ShowWelcomeGift()
    {
        CanvasGameMessageImage.SetActive(true);
        pnlGameMessageImage.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        iTween.ScaleTo(pnlGameMessageImage, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        // While the gift panel is open, the back button claims the gift instead of quitting.
        SingletonManager.Instance.BackButtonAction.SetOverrideAction(() =>
            {
                HideWelcomeGift();
            });
    }

    public void HideWelcomeGift()
    {
        // The override is removed first, so a second back press cannot start the collect animation
        // again.
        SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
        List<GameObject> diamondList = new List<GameObject>();
        // All 20 diamonds fly toward the world position of the object named imgBigDiamond, which
        // must exist in the scene.
        Vector3 targetPos_Big = GameObject.Find("imgBigDiamond").transform.position;
        for(int i = 0; i < 20; i++)
        {
            var newDiamond = Instantiate(imgDiamondObj) as GameObject;
            newDiamond.transform.SetParent(pnlGameMessageImageOverlay.transform);
            newDiamond.SetActive(true);
            var delay = UnityEngine.Random.Range(0f, 0.3f);
            // Each diamond starts at a random spot in the overlay (x from -100 to 100, y from 0 to
            // 100) and begins its move after a random delay of up to 0.3 s.
            newDiamond.GetComponent<RectTransform>().localPosition = new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(100f, 0f), -1f);
            newDiamond.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
            iTween.MoveTo(newDiamond, iTween.Hash("x", targetPos_Big.x, "y", targetPos_Big.y, "delay", delay, "time", 1f, "easetype", iTween.EaseType.easeInSine));

            iTween.ScaleTo(newDiamond, iTween.Hash("x", 0.4f, "y", 0.4f, "delay", delay, "time", 1f, "easetype", iTween.EaseType.easeInBack));
            diamondList.Add(newDiamond);
        }

        // A tween from 0 to 0 works only as a timer: onstart fires after 1 s, roughly when the
        // diamonds arrive, and oncomplete fires 0.8 s later.
        iTween.ValueTo(pnlGameMessageImageOverlay, iTween.Hash("from", 0, "to", 0,
            "delay", 1f, "time", 0.8f,
            "onstart", (Action<object>)((newVal) =>
            {
                SingletonManager.Instance.SoundTrigger.PlayGemsEarned();
                // The 60 gems, the WelcomeGiftGiven flag and the save all happen together, so the
                // gift is granted once even if the animation is cut short afterwards.
                FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(60, GemEarnedSources.WelcomeGift);
                GameData.SingleInstance.CurrentUserPref.WelcomeGiftGiven = true;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            }),
            "onupdate", (Action<object>)((newVal) =>
            {

            }),
            "oncomplete", (Action<object>)((newVal) =>
            {
                foreach (GameObject diamond in diamondList)
                {
                    Destroy(diamond);
                }
                CanvasGameMessageImage.SetActive(false);
                // The panel is reactivated after the canvas is hidden, so a later ShowWelcomeGift
                // finds it active again.
                pnlGameMessageImage.SetActive(true);
                GUIManager.SingleInstance.WriteBoostersGemsToGUI();
            })
        ));

        // Meanwhile the gift panel shrinks from 1 to 0.5 over 0.3 s and is then deactivated.
        iTween.ValueTo(pnlGameMessageImage, iTween.Hash("from", 1f, "to", 0.5f, "time", 0.3f,
            "onupdate", (Action<object>)((newVal) =>
            {
                //update the UI with the new value
                pnlGameMessageImage.GetComponent<RectTransform>().localScale = new Vector3((float)newVal, (float)newVal, 0);

            }),
            "oncomplete", (Action<object>)((newVal) =>
            {
                pnlGameMessageImage.SetActive(false);
            })
        ));
    }


    public void ContactUs_Clicked()
    {
        // Builds a mailto link whose pre-filled body ends with the player's id.
        string recipient = GameData.SingleInstance.ContactEmailAddress;
        string subject = MyEscapeURL("My FeedBack About Slidey");
        string body = MyEscapeURL("Dear Altazo Games, " +
        "\r\n" + "What I like about Slidey :" + "\r\n" + "\r\n" +
        "What I don't like about Slidey :" + "\r\n" + "\r\n" + "\r\n" + "\r\n" + "\r\n" + "\r\n" +
            GameData.SingleInstance.CurrentUserGSId);
        Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
    }
    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mail clients would show literally, so they become
        // %20: "My FeedBack" becomes "My%20FeedBack". A literal '+' in the text is already encoded
        // as %2B and is not affected.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void LoadIfFBLoggedIn()
    {
        
    }

    public void btnFacebookLoginClicked()
    {
        List<string> perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        // The outcome arrives asynchronously in FacebookLoginResult.
        FB.LogInWithReadPermissions(perms,FacebookLoginResult);
    }

    void FacebookLoginResult(ILoginResult result)
    {
        Debug.Log("FacebookLoginResult received");

        // Checks run in order: null, error, cancelled, then non-empty raw result; only the last
        // counts as a successful login.
        if (result == null)
        {
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_FacebookLoginFailed"));
            return;
        }
        
            
            if (!string.IsNullOrEmpty(result.Error))
            {

            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_FacebookLoginFailed") + System.Environment.NewLine + "" + result.Error);
                // Error Handling Here
            }
            else if (result.Cancelled)
            {
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_FacebookLoginFailed") + System.Environment.NewLine + result.RawResult);
                // Cancelled Log in and cancel button Handling Here
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
            // Only the connected flag is persisted here; profile and friends are fetched by
            // separate methods.
            GameData.SingleInstance.CurrentUserPref.FacebookConnected = true;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
            else
            {
            ShowMessage(LocalizationService.Instance.GetTextByKey("txt_FacebookLoginFailed"));
                // There was a problem, this should handld all (not enough information came back from the login, usually means problem with the app setup)
            }
            
        
        
    }

    /// <summary>
    /// The login result argument is not used; the friends request relies on the current SDK
    /// session.
    /// </summary>
    void GetFriends(ILoginResult fbResult)
    {
        FB.API("/me/friends", HttpMethod.GET, GetFriendsCallBack);
    }

    void GetFriendsCallBack(IGraphResult result)
    {
        var dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;

        object friends;
        List<object> friendList = new List<object>();
        List<SocialLeaderBoardItem> parsedFriendsList = new List<SocialLeaderBoardItem>();

        // Without a "friends" key the stored list is replaced by an empty one.
        if (dict.TryGetValue("friends", out friends))
        {
            friendList = (List<object>)((Dictionary<string, object>)friends)["data"];

            for (int i = 0; i < friendList.Count; i++)
            {
                SocialLeaderBoardItem newFriend = new SocialLeaderBoardItem();
                var tempItem = (Dictionary<string, object>)friendList[i];

                // Only id and first_name are read from each entry; both are cast directly to
                // string.
                newFriend.fbID = (string)tempItem["id"];
                newFriend.name = (string)tempItem["first_name"];

                parsedFriendsList.Add(newFriend);
            }
        }
        GameData.SingleInstance.friendsList = parsedFriendsList;
    }


    void GetPublicProfile()
    {
        FB.API("/me", HttpMethod.GET, GetMyProfileCallBack);
    }

    void GetMyProfileCallBack(IGraphResult result)
    {
        // Parse JSON Result into usable object
        var dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
        GameData.SingleInstance.CurrentUserGSName = (string)dict["name"];
        GameData.SingleInstance.CurrentUserGSFacebookId = (string)dict["id"];
        // The id goes both into session data and into the saved prefs, so it persists across
        // launches.
        GameData.SingleInstance.CurrentUserPref.UserFacebookId = (string)dict["id"];
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        
    }


    #region facebookinvite_rigging
    public void btn_InviteFriends_Clicked()
    {
        string appLinkUrl;

        appLinkUrl = GameData.SingleInstance.GameRateUrlIOS;
        appLinkUrl = GameData.SingleInstance.GameRateUrlAndroid;

        
        FB.Mobile.AppInvite(new Uri(appLinkUrl), null, InviteFriendsCallback);

    }

    public void InviteFriendsCallback(IAppInviteResult inviteResult)
    {
    }
    #endregion facebokkinvite_rigging
    public void ShowMessage(string message)
    {
        // If a message is already showing, the new one is dropped instead of stacking dialogs.
        if (pnlMessage == null)
        {
            pnlMessage = UILoader.Instance.PushDialog(UIPrefabs.panelInfo);
            DialogInfo dialog = pnlMessage.GetComponent<DialogInfo>();
            dialog.animationType = Dialog.AnimationType.None;
            dialog.SetOnHideCompleteAction(() =>
            {
                // Clearing the reference when the dialog hides lets the next ShowMessage open a
                // fresh one.
                pnlMessage = null;
            });
            dialog.SetText(message);
        }
    }
    public void HideMessage()
    {
        if (pnlMessage != null)
        {
            pnlMessage.GetComponent<Dialog>().HideAndCleanUp();
            // Cleared straight away as well, so a ShowMessage called right after this opens a new
            // dialog.
            pnlMessage = null;
        }
    }
    public void btn_PopupTest_Clicked()
    {
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("ShowNativePopup", "Test Popup _Seems like it works huh? ");
    }
    public void SetupRankXpCircle()
    {
        // Current XP is passed both as the second and the fourth argument, along with the shaman
        // rank.
        pnlXpRankCircle.GetComponent<XPRankCircle>().InitiateHome(
            0,
            GameData.SingleInstance.CurrentUserPref.CurrentXP,
            GameData.SingleInstance.CurrentUserPref.ShamanRank,
            GameData.SingleInstance.CurrentUserPref.CurrentXP,
            true
        );
    }
    public void RateNow_Clicked()
    {
        Application.OpenURL(GameData.SingleInstance.GameRateUrlUnified);
    }
    public void pnlExitCancel_Clicked()
    {
        pnlExitGame.SetActive(false);
    }
    public void pnlExitQuitGame_Clicked()
    {
        Application.Quit();
    }
    public void ShowChangeMaskBaloon()
    {
        // The balloon needs the shaman unlocked and a coin flip, and then appears after a random 5
        // to 10 s.
        if (GameData.SingleInstance.CurrentUserPref.ShamanUnlockedInGame && UnityEngine.Random.Range(0, 2) == 1)
        {
            StartCoroutine(WaitAndShowBaloon(UnityEngine.Random.Range(5f, 10f)));
        }
    }
    IEnumerator WaitAndShowBaloon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        imgBaloonChangeMask.SetActive(true);
        // Starts squashed at 0.8 by 0.5 and springs to full size.
        imgBaloonChangeMask.transform.localScale = new Vector3(0.8f, 0.5f, 1f);
        iTween.ScaleTo(imgBaloonChangeMask.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
    }
    public void HideChangeMaskBaloon()
    {
        imgBaloonChangeMask.SetActive(false);
    }

    public void btnBuyGem_Clicked()
    {
        
    }

    public void ManageHomeScreenWelcomeOffers()
	{
    }

    public void AddGem()
    {
        // Credits 20000 gems through the no-purchase path, tagged with the welcome-gift source.
        FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(20000, GemEarnedSources.WelcomeGift);
    }

    public void ChangeLanguage(string language)
    {
        LocalizationService.Instance.Localization = language;
        // Reloading Home rebuilds every label in the new language; TGAdjust is null-checked before
        // it is used.
        SceneManager.LoadScene("Home");
        if (TGAdjust.inst != null)
        {
            TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
        }
    }
    void InitGameAnalytics()
    {
        Debug.Log("GameAnalytics: Initializing started..");
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

	void CheckConsentForGDPR()
	{
		// A consentGiven value of -1 means no answer yet; the dialog is shown only to players in
		// the GDPR area with no answer recorded.
		if (GameData.SingleInstance.CurrentUserPref.isGDPRArea == 1 && GameData.SingleInstance.CurrentUserPref.consentGiven == -1)
		{
            GameObject consentDialog = UILoader.Instance.PushDialog(UIPrefabs.panelPolicyUpdate);
			// The continue button is found by its path inside the dialog prefab and wired to the
			// accept handler.
			consentDialog.transform.Find("pnlPopupBackground/BtnContinueAfterInterstitialFail").GetComponent<Button>().onClick.AddListener(btn_AcceptConsentClicked);
			consentPopupActive = true;
		}
	}

    public void btn_AcceptConsentClicked()
    {
        consentPopupActive = false;
		GameData.SingleInstance.CurrentUserPref.consentGiven = 1;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

        // Reloading Home reruns Start with consent recorded, so a pending saved game can now
        // resume.
        SceneManager.LoadScene("Home");
        if (TGAdjust.inst != null)
        {
            TGAdjust.inst.SetScene(TGAdjust.SceneName.HOME);
        }
    }
    public void ManageAndroidLeaderboardConnectedStatus(bool connected)
    {
    }

    public void ManageIconsForPlatform()
    {
        // Reads the game-service connection status from the UM_GameServiceManager singleton and
        // forwards it.
        ManageAndroidLeaderboardConnectedStatus(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected);
    }
}
