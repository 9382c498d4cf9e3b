/*
 * Drives the in-game GUI from the shared GameData: it writes the gem and booster counts into
 * labels found by object name. At level over it pushes the revival dialog and keeps it, so
 * ShowRevivalPopup must run before either exit. Continuing lets play run again; cancelling resets
 * the revival count, counts a finished game, saves, and asks the AdManager on the game-center
 * object for the game-over interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

// The game GUI: gem and booster counters, and the revival popup at the level-over moment.
public class GUIManager
{
    public static GUIManager SingleInstance = new GUIManager();

    RevivalManager revivalPopup;

    public void WriteBoostersGemsToGUI()
    {
        GameObject.Find("txtGems").GetComponent<Text>().text = GameData.SingleInstance.CurrentUserPref.Gems.ToString();
        foreach (Booster booster in GameData.SingleInstance.CurrentGameBoosters.BoosterList)
        {
            GameObject text = GameObject.Find("txtBooster_" + booster.BoosterName);
            // Booster labels are optional: a booster with no object named txtBooster_ plus its
            // name is skipped.
            if (text != null) text.GetComponent<Text>().text = booster.Count.ToString();
        }
    }

    public void ShowRevivalPopup()
    {
        GameLogic.SingleInstance.levelOver = true;
        revivalPopup = UILoader.Instance.PushDialog(UIPrefabs.panelRevival).GetComponent<RevivalManager>();
        revivalPopup.SetupRevivalPopup();
    }

    public void HideRevivalPopupAndContinueGameFlow()
    {
        revivalPopup.HideAndCleanUp();
        GameData.SingleInstance.GameCanRun = true;
    }

    public void CancelRevivalOption()
    {
        revivalPopup.HideAndCleanUp();
        GameData.SingleInstance.RevivalsUsedInThisGame = 0;
        GameData.SingleInstance.CurrentUserPref.Count_TotalGameEnd++;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.GetComponent<AdManager>().GameOver_ShowInterstitialAd();
    }
}
