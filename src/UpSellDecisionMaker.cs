// Offers the welcome pack once, on the home screen (it cannot be bought here).
public class UpSellDecisionMaker
{
    public static UpSellDecisionMaker SingleInstance = new UpSellDecisionMaker();

    public void DecideToShowWelcomePackPopup_OnHomeScreen()
    {
        UserPref pref = GameData.SingleInstance.CurrentUserPref;
        if (!string.IsNullOrEmpty(pref.ActiveOfferPack)) return;
        pref.ActiveOfferPack = "WelcomePack";
        IOManager.SingleInstance.SaveUserPref(pref);
        UILoader.Instance.PushDialog(UIPrefabs.panelWelcomePack).GetComponent<DialogInfo>()
            .SetText(LocalizationService.Instance.GetTextByKey("txt_WelcomePack"));
        TGTalkingData.inst.LogOnSaleShow("HOME");
    }
}
