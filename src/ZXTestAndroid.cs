/*
 * Debug panel for an Android build. One button toggles an input field, a text label and three test
 * buttons between shown and hidden, and two of the test buttons log the input field's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZXTestAndroid : MonoBehaviour {

	public InputField massage;
	public Text tips;
	public Button ToAndroid;
	public Button ToUnityReward;
	public Button ToUnityInterstitial;
	public Button active;


	bool isshow;

	// Use this for initialization
	void Awake ()
	{
		// isshow starts true and Active flips it at once, so the panel begins hidden and the
		// toggle label shows its hidden-state text.
		isshow = true;
		Active();
		if (ToUnityInterstitial)
		{
			ToUnityInterstitial.onClick.AddListener(SendMassageToUnityInterstitial);
		}
		if (ToUnityReward)
		{
			ToUnityReward.onClick.AddListener(SendMassageToUnityReward);
		}

		if (ToAndroid)
		{
			ToAndroid.onClick.AddListener(SendMassageToAndroid);
		}

		if (active)
		{
			active.onClick.AddListener(Active);
		}
		
	}

	/// <summary>
	/// All six inspector references must be set, since this method uses them without null checks,
	/// and the toggle button's first child must carry a Text component.
	/// </summary>
	public void Active()
	{
		isshow = !isshow;
		massage.gameObject.SetActive(isshow);
		tips.gameObject.SetActive(isshow);
		ToAndroid.gameObject.SetActive(isshow);
		ToUnityReward.gameObject.SetActive(isshow);
		ToUnityInterstitial.gameObject.SetActive(isshow);
		if (isshow)
		{
			active.transform.GetChild(0).GetComponent<Text>().text = "测试关闭";
		}
		else
		{
			active.transform.GetChild(0).GetComponent<Text>().text = "测试显示";
		}
	}
	public void SendMassageToUnityReward()
	{
		if (massage)
		{
			try
			{
				Debug.Log("   massage.text " + massage.text);
			}
			catch (System.Exception)
			{
				Debug.LogWarning("  massage.text:  " + massage.text);
			}
		}
	}
	public void SendMassageToUnityInterstitial()
	{
		if (massage)
		{
			try
			{
				Debug.Log("   massage.text " + massage.text);
			}
			catch (System.Exception)
			{
				Debug.LogWarning("  massage.text:  " + massage.text);
			}
		}
		
		
	}
	public void SendMassageToAndroid()
	{
		if (massage)
		{
		}
	}

	
}
