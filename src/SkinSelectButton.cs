/*
 * Drives a skin-selection button shown either on the home screen or in game. ChangeStatus
 * refreshes its sprite, "new" badge and selected-skin preview from the saved user preferences, and
 * Update pulses its scale while it is marked new. A click opens the skin-selection dialog and
 * hands it this button. On the home screen, the first click is saved so the badge clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSelectButton : MonoBehaviour {
	public enum Location {
		HOME,
		INGAME
	}

	public Sprite[] skinSpriteList;
	public Sprite[] skinSelectedSpriteList;
	public GameObject selectedSkinObject;
	public GameObject skinSelectedEffect;
	private bool buttonEnabled;

	public GameObject imgNew;
	public GameObject txtNewEn;
	public GameObject txtNewCn;

	public Location myLocation; 
	private bool isNew;

	void Start () {
		buttonEnabled = true;
	}

	public void ChangeStatus(){
		if (myLocation == Location.HOME) {
			// The flag is recomputed only for HOME, so an INGAME button keeps the default false
			// and never shows the badge or pulse.
			isNew = GameData.SingleInstance.CurrentUserPref.changeSkinButtonClicked == false;
		}

		if (isNew == false) {
			// Resets any scale Update left mid-pulse, such as 0.97.
			this.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		}

		// The mapping is inverted: skin 0 shows skinSpriteList[1], and any other skin shows
		// element 0.
		if(GameData.SingleInstance.CurrentUserPref.selectedSkinIndex == 0){
			this.GetComponent<Image>().sprite = skinSpriteList[1];
		}else{
			this.GetComponent<Image>().sprite = skinSpriteList[0];
		}

		if (imgNew) {
			imgNew.SetActive (isNew);
		}

		if (isNew) {
			bool chinese = LocalizationService.Instance.Localization == "ChineseSimplified";
			txtNewEn.SetActive (!chinese);
			txtNewCn.SetActive (chinese);
		}

		if(selectedSkinObject != null){
			// selectedSkinIndex indexes this array directly, so it needs one sprite per skin.
			selectedSkinObject.GetComponent<Image>().sprite = skinSelectedSpriteList[GameData.SingleInstance.CurrentUserPref.selectedSkinIndex];
		}
	}

	public void InitSkinChangedEffect(){

		if (skinSelectedEffect != null && GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme != "winter") {
			GameObject gameObj = GameObject.Instantiate (skinSelectedEffect) as GameObject;
			// Only iPhone X devices get a fixed position; elsewhere the prefab's own position
			// stands.
			if (SingletonManager.Instance.IphoneXFixer.IsIphoneX ()) {
				gameObj.transform.position = new Vector3 (6.1f, 7.27f, 0f);
			}

		}

	}


	public void btnShowSkinSelection_Clicked(bool hasPlayButton) {
		// Clicks are ignored while the button is disabled or a game is running.
		if (!buttonEnabled) {
			return;
		}
		if (SingletonManager.Instance.Main != null && SingletonManager.Instance.Main.GameIdle == false) {
			return;
		}
		SingletonManager.Instance.SoundTrigger.PlayButtonClick();

		GameObject popup = UILoader.Instance.PushDialog(UIPrefabs.panelSkinSelection);
		if(myLocation == Location.INGAME){
			if (SingletonManager.Instance.Main != null) {
				// Gestures are off while the dialog is open and are restored by the hide-complete
				// callback below.
				SingletonManager.Instance.Main.FingerGesturesScript.SetActive (false);
			}
		}
		popup.GetComponent<SkinSelect> ().SetSkinBuyPanel (this, hasPlayButton);
		popup.GetComponent<SkinSelect> ().AddOnHideCompleteAction (()=>{
			if(myLocation == Location.INGAME){
				if (SingletonManager.Instance.Main != null) {
					SingletonManager.Instance.Main.FingerGesturesScript.SetActive (true);
				}
			}
		});

		if (myLocation == Location.HOME && GameData.SingleInstance.CurrentUserPref.changeSkinButtonClicked == false) {
			//The first recommendation, save in case pop up before use press
			GameData.SingleInstance.CurrentUserPref.changeSkinButtonClicked = true;
			IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);

			// Rerunning ChangeStatus now yields isNew false, which hides the badge, resets the
			// scale and stops the pulse.
			ChangeStatus();

		}




		if (myLocation == Location.HOME) {
			TGAdjust.inst.LogSkinButtonClicked (TGAdjust.SkinSelectionButton.HOME);
			TGTalkingData.inst.LogSkinButtonClicked (TGTalkingData.SkinSelectionButton.HOME);

		} else {
			TGAdjust.inst.LogSkinButtonClicked (TGAdjust.SkinSelectionButton.INGAME);
			TGTalkingData.inst.LogSkinButtonClicked (TGTalkingData.SkinSelectionButton.INGAME);
		}
	}

	public void SetEnabledState(bool enabled) {
		Image img = this.GetComponent<Image> ();
		if (enabled) {
			img.color = new Color(1, 1, 1, 1);
			buttonEnabled = true;
		} else {
			// Disabled buttons stay visible at 70% alpha but ignore clicks.
			img.color = new Color (1f, 1f, 1f, 0.7f);
			buttonEnabled = false;
		}
		
	}

	void Update(){
		if (isNew) {
			// Scale swings between 0.9 and 1.0, with a period of 2π/5, about 1.26 seconds.
			float _value = 0.95f + 0.05f * Mathf.Sin(Time.time*5);
			this.GetComponent<RectTransform> ().localScale = new Vector3 (_value, _value, 1);
		}
	}
}
