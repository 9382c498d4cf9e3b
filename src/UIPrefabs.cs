// Resources paths of the dialog prefabs.
public static class UIPrefabs
{
    /// <summary>
    /// Each path must match a prefab inside a Resources folder, or UILoader.PushDialog returns null
    /// for it.
    /// </summary>
    public static string panelInterstitialFail = "UI/panelInterstitialFail";
    public static string panelInfo = "UI/panelInfo";
    public static string panelPolicyUpdate = "UI/panelPolicyUpdate";
    public static string panelSkinSelection = "UI/panelSkinSelection";
    public static string panelRevival = "UI/panelRevival";
    public static string panelWelcomePack = "UI/panelWelcomePack";
}
