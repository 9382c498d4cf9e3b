using System.Collections.Generic;
using UnityEngine;
using ThinkingGame.TGAnalytics;

public class ThinkingGameExample : MonoBehaviour
{
	// Use this for initialization

	void Start()
	{
	}

	// Update is called once per frame

	void Update()
	{
	}

	/// <summary>
	/// Sends a "test" event whose one property, also named "test", holds the value "test".
	/// </summary>
	public void onClick()
	{

		//埋点演示
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("test", "test");
		TG.track("test", dic);
	}
	
	public void onGetDeviceId()
	{
		Debug.Log("deviceId:"+TG.getDeviceID());
	}

}
