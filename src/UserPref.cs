/*
 * Holds the player's saved settings, counters, gems and unlocks as public fields, which
 * XmlSerializer writes and reads by name. Renaming a field therefore makes older saves load that
 * value as its default. The initializers give a fresh profile empty strings, consentGiven of -1, a
 * rewarded-watch time of DateTime.MinValue and one booster entry for each of the three booster
 * names.
 */
using System;
using System.Collections.Generic;

// The player's saved preferences and progress, written as XML by IOManager.
public class UserPref
{
    public bool RemoveAdsPurchased;
    public int Count_TotalGameEnd;
    public int Count_TotalGameStart;
    public bool TutorialPlayed;
    public bool WelcomeGiftGiven;
    /// <summary>
    /// Empty counts as the classic theme for ScoreManager and TGAdjust; only "winter" selects the
    /// winter high score.
    /// </summary>
    public string CurrentActiveTheme = string.Empty;
    public int UserHighScore;
    public int UserHighScore_Winter;
    public bool winterThemeUsed;
    public int WinterVersionUnlocked_BackwardCompatibility;
    public int ShamanRank;
    public int CurrentXP;
    public bool FacebookConnected;
    public string UserFacebookId = string.Empty;
    public bool ShamanUnlockedInGame;
    public int isGDPRArea;
    public int consentGiven = -1;
    public int tutorialRevivalCount;
    public int cancelledGemRevivalCount;
    public int Gems;
    public bool changeSkinButtonClicked;
    public int selectedSkinIndex;
    public int selectedSkinIndex_PreviousSelection;
    public DateTime WatchRewardedLastTime = DateTime.MinValue;
    public bool WatchRewardedInGame;
    public int PiggyBankAmount;
    public int amountLastRewardDay_PiggyBank;
    public string ActiveOfferPack = string.Empty;

    public GameBoosters Boosters = new GameBoosters
    {
        BoosterList = new List<Booster>
        {
            new Booster { BoosterName = BoosterName.BlowingBrick },
            new Booster { BoosterName = BoosterName.CleanColor },
            new Booster { BoosterName = BoosterName.CleanBoard },
        }
    };
}
