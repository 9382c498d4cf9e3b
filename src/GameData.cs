/*
 * Holds the state shared across scenes in one static instance: the user prefs, loaded from
 * IOManager on first read and kept for the session, the boosters read through them, and plain
 * fields for the current game such as score, revivals used and whether play may run.
 */
using System.Collections.Generic;

// Session state shared across scenes; CurrentUserPref is read from disk on first use.
public class GameData
{
    public static GameData SingleInstance = new GameData();

    UserPref currentUserPref;
    public UserPref CurrentUserPref
    {
        get
        {
            // Loaded once, so later reads return the same object, and changes made through it are
            // what callers pass to SaveUserPref.
            if (currentUserPref == null) currentUserPref = IOManager.SingleInstance.LoadUserPref();
            return currentUserPref;
        }
    }

    // The boosters are saved inside the user prefs.
    public GameBoosters CurrentGameBoosters { get { return CurrentUserPref.Boosters; } }

    public bool TutorialMode;
    public SceneCommand CurrentSceneCommand;
    public GameModeEnum GameMode;
    public SavedGame SavedGameInProgress;
    public ChallengeData CurrentChallengeData;
    public string RedirectedFrom;
    public int CurrentScore;
    public int RevivalsUsedInThisGame;
    /// <summary>
    /// GameBoard.Awake sets this true and LevelOver sets it false; continuing after the revival
    /// popup sets it true again.
    /// </summary>
    public bool GameCanRun;

    public string CurrentUserGSId = string.Empty;
    public string CurrentUserGSName;
    public string CurrentUserGSFacebookId;
    public List<SocialLeaderBoardItem> friendsList = new List<SocialLeaderBoardItem>();

    public string ContactEmailAddress = "support@example.com";
    public string GameRateUrlIOS = "https://example.com/game/ios";
    public string GameRateUrlAndroid = "https://example.com/game/android";
    public string GameRateUrlUnified = "https://example.com/game";
}

public class GameBoosters
{
    public List<Booster> BoosterList;
}

/// <summary>
/// BoosterName is the key BuyBooster searches for; Count is raised there and shown by GUIManager.
/// </summary>
public class Booster
{
    public BoosterName BoosterName;
    public bool Unlocked;
    public int Count;
}

// An unfinished game as stored by IOManager.
public class SavedGame
{
}

public class ChallengeData
{
}
