/// <summary>
/// Changes the player's gem balance in the saved prefs and saves them on each call; only additions
/// are also reported to analytics, with their source.
/// </summary>
public class FinancialHelper
{
    public static FinancialHelper SingleInstance = new FinancialHelper();

    public void AddPlayerGems_NoPurchase(int count, GemEarnedSources source)
    {
        GameData.SingleInstance.CurrentUserPref.Gems += count;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        TGTalkingData.inst.LogGemsAdd(source, count);
    }

    // The caller checks the balance and logs the spending.
    public void UsePlayerGems(int count, GemSinkSources sink)
    {
        GameData.SingleInstance.CurrentUserPref.Gems -= count;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
    }
}
