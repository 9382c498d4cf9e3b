/*
 * Shows the intro pose only on the intro screen, writes the saved rank as text, and shows the mask
 * on request.
 */
using UnityEngine;
using UnityEngine.UI;

// The home mascot.
public class ShamanRanking : MonoBehaviour
{
    public GameObject lookIntro;
    public Text txtRank;
    public GameObject mask;

    public void SetForUI(string screen)
    {
        lookIntro.SetActive(screen == "intro");
        txtRank.text = "Rank " + GameData.SingleInstance.CurrentUserPref.ShamanRank;
    }

    public void WearMask()
    {
        mask.SetActive(true);
    }
}
