/*
 * Sends game events to Adjust. Each public method turns its arguments into string key/value pairs,
 * and Send puts them into one AdjustEvent as callback parameters and tracks it. Enum values are
 * sent by name, except a NULL placement, which leaves the placement key out. inst finds the
 * scene's component lazily and caches it.
 */
using UnityEngine;
using com.adjust.sdk;

/// <summary>
/// Adjust twin of TGTalkingData: the same events, names and parameter keys, one event per call.
/// </summary>
public class TGAdjust : MonoBehaviour {

	public enum InterstitialAdsPlacement { NULL, GAME_OVER }
	public enum InterstitialAdsAction { CHANCE, IMPRESSION, CLOSE, CLICK }
	public enum ButtonResult { SUCCESS, BUSY, UNAVAILABLE, PENDING }
	public enum ButtonName { REVIVE_WATCH, WATCH_VIDEO_ADS, WATCH_VIDEO_ADS_CANCEL }
	public enum VideoAdsPlacement { NULL, VIDEO_IN_GAME_2, VIDEO_INGAME_REVIVAL_PANEL, VIDEO_HOME_WATCH_PANEL }
	public enum VideoAdsAction { IMPRESSION, REWARDED, CLOSE, CLICK }
	public enum SkinSelectionButton { HOME, INGAME }
	public enum ThemeSelectionButton { HOME }
	public enum SceneName { HOME }
	public enum PlayButtonLocation { HOME }

	private static TGAdjust _inst;

	// The scene's instance, or null when there is none.
	public static TGAdjust inst {
		get {
			// The search runs only while the cache is null, which includes after the cached object
			// has been destroyed.
			if (_inst == null) {
				_inst = Object.FindObjectOfType<TGAdjust> ();
			}
			return _inst;
		}
	}

	public void LogInterstitialAds (InterstitialAdsPlacement placement, InterstitialAdsAction action, string network, string reason)
	{
		// The enum name is sent as text, e.g. CLOSE. Network and reason are sent only when they
		// are not null.
		Send ("interstitial", "action", action.ToString (), "network", network,
			"placement", placement == InterstitialAdsPlacement.NULL ? null : placement.ToString (), "result", reason);
	}

	public void LogVideoAds (VideoAdsPlacement placement, VideoAdsAction action, string network, string reason = null)
	{
		Send ("video_ads", "action", action.ToString (), "network", network,
			"placement", placement == VideoAdsPlacement.NULL ? null : placement.ToString (), "result", reason);
	}

	public void PressButton (ButtonName button, ButtonResult result)
	{
		Send ("video_ads_click", "button_name", button.ToString (), "button_status", result.ToString ());
	}

	public void LogGemsSub (GemSinkSources action, int count)
	{
		// The count is sent without its sign, so a sink of -30 and one of 30 both log 30.
		Send ("gems", "action", action.ToString (), "count", Mathf.Abs (count).ToString ());
	}

	public void LogRevival (bool revived, RevivalObject price)
	{
		// price is the offer that was shown and plan_price the drawn one. The score is read from
		// GameData at the moment of the call.
		Send ("revival", "revival", revived ? "yes" : "no",
			"price", PriceName (price.RevivalOfferPriceType, price.RevivalIAPPrice),
			"plan_price", PriceName (price.AssumedPriceType, price.AssumedIAPPrice),
			"score", GameData.SingleInstance.CurrentScore.ToString ());
	}

	public void LogSkinButtonClicked (SkinSelectionButton source)
	{
		Send ("skin", "source", source.ToString (), "step", "CLICK");
	}

	public void LogThemeSelected (ThemeSelectionButton source, string theme)
	{
		Send ("theme", "source", source.ToString (), "step", "SELECT", "type", ThemeName (theme));
	}

	public void LogSetting (string source)
	{
		Send ("setting", "source", source, "step", "SHOW", "theme", ThemeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
	}

	public void SetScene (SceneName scene)
	{
		Send ("page_show", "page_name", scene.ToString (), "theme", ThemeName (GameData.SingleInstance.CurrentUserPref.CurrentActiveTheme));
	}

	public void SetPlayButtonLocation (PlayButtonLocation source)
	{
		Send ("play_button", "source", source.ToString ());
	}

	private static string PriceName (RevivalPriceType type, int gems)
	{
		// For example, Free gives "free", RewardedAd gives "video", and IAP with 50 gives
		// "50gems". gems only matters for IAP.
		return type == RevivalPriceType.Free ? "free" : type == RevivalPriceType.RewardedAd ? "video" : gems + "gems";
	}

	private static string ThemeName (string theme)
	{
		// A null or empty theme means classic, so "" gives CLASSIC and "winter" gives WINTER.
		return string.IsNullOrEmpty (theme) ? "CLASSIC" : theme.ToUpper ();
	}

	// Key/value pairs; a pair whose value is null is left out.
	private static void Send (string token, params string[] pairs)
	{
		AdjustEvent e = new AdjustEvent (token);
		// Pairs are read two at a time. Every caller in this class passes an even number of
		// strings, so i + 1 stays in range.
		for (int i = 0; i < pairs.Length; i += 2) {
			if (pairs [i + 1] != null) {
				e.addCallbackParameter (pairs [i], pairs [i + 1]);
			}
		}
		Adjust.trackEvent (e);
	}
}
