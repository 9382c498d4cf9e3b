// Small data types and enums shared by the game scripts.

// Tells the LevelLoader scene what to open.
public class SceneCommand
{
    public SceneCommandEnum Command;

    public SceneCommand(SceneCommandEnum command)
    {
        Command = command;
    }
}

public enum SceneCommandEnum { LoadGameSingle, LoadLevelChallenge, LoadChallengeHome, LoadSettings }

public enum GameModeEnum { Normal, TimeBased, MoveBased }

public enum GemEarnedSources { WelcomeGift, RewardedAdWatched }

public enum GemSinkSources { Revival, Booster }

// BlowingBrick = charger, CleanColor = collector, CleanBoard = smasher.
public enum BoosterName { BlowingBrick, CleanColor, CleanBoard }

// A revival offer: the shown price, the drawn ("assumed") price and an optional bundled booster.
public class RevivalObject
{
    public RevivalPriceType RevivalOfferPriceType;
    public int RevivalIAPPrice;
    public RevivalPriceType AssumedPriceType;
    public int AssumedIAPPrice;
    public BoosterName? OfferBundledBooster;
}

public enum RevivalPriceType { Free, IAP, RewardedAd }

public class RevivalProb
{
    public int RewardedWeight;
    public int IapWeight;

    public RevivalProb(int rewardedWeight, int iapWeight)
    {
        RewardedWeight = rewardedWeight;
        IapWeight = iapWeight;
    }
}

public enum SkinBoosterIconType { NORMAL }

public class SocialLeaderBoardItem
{
    public string fbID;
    public string name;
}

public class DailyReward
{
}
