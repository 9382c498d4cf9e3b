/*
 * Saves the chosen skin as both the current and the previous selection, then applies it, refreshes
 * the button and logs the choice.
 */
using UnityEngine;
using UnityEngine.UI;

// The skin picker; skin buttons call SelectSkin with the index of TGTalkingData.skinList.
public class SkinSelect : Dialog
{
    public GameObject btnPlay;

    SkinSelectButton skinButton;

    /// <summary>
    /// Must run before SelectSkin, which uses the button stored here.
    /// </summary>
    public void SetSkinBuyPanel(SkinSelectButton button, bool hasPlayButton)
    {
        skinButton = button;
        btnPlay.SetActive(hasPlayButton);
        btnPlay.GetComponent<Button>().onClick.AddListener(HideAndCleanUp);
    }

    public void SelectSkin(int index)
    {
        // SkinManager.ChangeSkin reads this index from CurrentUserPref, so the index must be set
        // before that call below.
        GameData.SingleInstance.CurrentUserPref.selectedSkinIndex = index;
        GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection = index;
        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        SingletonManager.Instance.SkinManager.ChangeSkin();
        skinButton.ChangeStatus();
        skinButton.InitSkinChangedEffect();
        TGTalkingData.inst.LogSkinSelected(index);
    }
}
