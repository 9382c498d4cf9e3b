/*
 * Shows either the winter or the normal home screen, depending on the theme stored in the user
 * preferences. Each pair of panels is switched so that only one of each pair is active. The winter
 * theme forces the default skin and remembers the skin the player had chosen. The normal theme
 * brings that skin back, works out a one-time winter unlock flag that is saved once, and locks or
 * unlocks the winter tab. Both paths then refresh the skin manager and the skin select button.
 * Update makes the winter tab image pulse while it is marked new.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeOrganizerHome : MonoBehaviour
{
    public GameObject pnlBackgroundWinter;
    public GameObject pnlBackgroundHome;
    public GameObject txtHighscore;

    public GameObject pnlButtonHolderWinter;
    public GameObject pnlButtonHolderHome;

    public GameObject pnlShamanNormal;
    public GameObject pnlShamanWinter;

    public GameObject pnlCatSkinButton;

    public GameObject pnlLockMask_Winter;

    public Button tabBtnGoToWinter;

    public GameObject SkinSelectButton;

    public GameObject imgWinterTheme;
    public GameObject sprShamanGhost;
    public GameObject imgLockIcon;

    /// <summary>
    /// Set only by ChangeTheme, when winter is unlocked but has not been used yet. While it is
    /// true, Update pulses imgWinterTheme.
    /// </summary>
    private bool isWinterThemeNew = false;
    /// <summary>
    /// Start reads this once to show or hide the ghost sprite, and the next Update clears it. A
    /// later Start therefore hides the ghost unless something sets this again.
    /// </summary>
    public static bool hasShamanGhost = false;

	// Use this for initialization
	void Start () {
        sprShamanGhost.SetActive(hasShamanGhost);
        ChangeTheme();
	}

    public void ChangeTheme()
    {
        // It is cleared first so the winter branch stops the pulse, and the normal branch sets it
        // again only when winter is unlocked.
        isWinterThemeNew = false;
        if(GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme == "winter"){

            txtHighscore.GetComponent<Shadow>().effectColor = new Color(7f/255f, 11f/255f, 51f/255f, 0.40392157f);
            pnlBackgroundWinter.SetActive(true);
            pnlBackgroundHome.SetActive(false);

            pnlButtonHolderWinter.SetActive(true);
            pnlButtonHolderHome.SetActive(false);

            pnlShamanWinter.SetActive(true);
            pnlShamanNormal.SetActive(false);

            pnlCatSkinButton.SetActive(false);

            // Winter allows only the default skin. For example, with skin 4 selected, the previous
            // selection becomes 4, the index becomes 0, and this is saved. If the index is already
            // 0, nothing is written.
            if(GameData.SingleInstance.CurrentUserPref.selectedSkinIndex != 0){
                GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex;
                GameData.SingleInstance.CurrentUserPref.selectedSkinIndex = 0;//default
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
        }
        else
        {
            txtHighscore.GetComponent<Shadow>().effectColor = new Color(111f/255f, 8f/255f, 20f/255f, 0.40392157f);
            pnlBackgroundWinter.SetActive(false);
            pnlBackgroundHome.SetActive(true);

            pnlButtonHolderWinter.SetActive(false);
            pnlButtonHolderHome.SetActive(true);

            pnlShamanWinter.SetActive(false);
            pnlShamanNormal.SetActive(true);

            pnlCatSkinButton.SetActive(true);
            // A value of 0 means the flag has not been worked out yet. A rank below 3 stores 1 and
            // any higher rank stores 2, and this is saved once, so later calls skip this block.
            if(GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 0){
                if(GameData.SingleInstance.CurrentUserPref.ShamanRank < 3){
                    GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 1;
                }
                else{
                    GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility = 2;
                }
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
            Debug.Log("WinterVersionUnlocked_BackwardCompatibility: " + GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility);

            // Winter unlocks at rank 15 or more, or when the flag is 2. So a player whose flag was
            // set to 2 keeps access at any rank.
            if(GameData.SingleInstance.CurrentUserPref.ShamanRank >= 15 || GameData.SingleInstance.CurrentUserPref.WinterVersionUnlocked_BackwardCompatibility == 2){
                pnlLockMask_Winter.SetActive(false);
                tabBtnGoToWinter.interactable = true;

                isWinterThemeNew = !GameData.SingleInstance.CurrentUserPref.winterThemeUsed;
                imgWinterTheme.transform.GetChild(0).gameObject.SetActive(isWinterThemeNew);
            }
            else
            {
                pnlLockMask_Winter.SetActive(true);
            }
            // This restores the skin that winter put aside. For example, with index 0 and previous
            // 4, the index returns to 4. If the previous selection is 0 or less, a skin picked
            // here is kept instead: with index 3 and previous 0, previous becomes 3.
            if(GameData.SingleInstance.CurrentUserPref.selectedSkinIndex != GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection){
                if(GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection > 0){
                    GameData.SingleInstance.CurrentUserPref.selectedSkinIndex = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection;    
                }
                else{
                    GameData.SingleInstance.CurrentUserPref.selectedSkinIndex_PreviousSelection = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex;
                }
                
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
        }

        // Both branches end here, so the skin manager and the button see the selectedSkinIndex
        // that has just been updated.
        SingletonManager.Instance.SkinManager.ChangeSkin();

        SkinSelectButton.GetComponent<SkinSelectButton>().ChangeStatus();
    }

    void Update(){
        if(hasShamanGhost){
            hasShamanGhost = false;
        }

        if(isWinterThemeNew){
            // The scale swings between 0.90 and 1.00, one cycle about every 1.26 seconds (2π/5).
            float scale = 0.95f + 0.05f * Mathf.Sin(Time.time * 5f);
            imgWinterTheme.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
        }
    }
}
