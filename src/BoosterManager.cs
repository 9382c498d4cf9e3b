/// <summary>
/// Adds bought boosters to the saved booster list, takes the gem price only when it is above zero,
/// saves the prefs and reports the purchase; the booster must already be in the list.
/// </summary>
public class BoosterManager
{
    public static BoosterManager SingleInstance = new BoosterManager();

    public void BuyBooster(BoosterName booster, int amount, int gemPrice)
    {
        GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find(b => b.BoosterName == booster).Count += amount;
        if (gemPrice > 0) FinancialHelper.SingleInstance.UsePlayerGems(gemPrice, GemSinkSources.Booster);
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        TGTalkingData.inst.GetBooster(booster, amount, gemPrice);
    }
}
