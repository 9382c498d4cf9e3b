// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) and, behind it, the device's activity,
// the channel SDK's Java side: it records every call and answers queries from a table. It sends nothing back by
// itself (native callbacks come as typed JSON messages), and it never answers a payment as paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		public class Call
		{
			public string Method;
			public object[] Args;
		}

		public static List<Call> Calls = new List<Call>();
		static readonly string deviceId = Guid.NewGuid().ToString("N").Substring(0, 16);
		public static Dictionary<string, object> Values = Defaults();

		static Dictionary<string, object> Defaults()
		{
			return new Dictionary<string, object>
			{
				{ "GetChannelId", "0" }, { "GetChannelName", "standin" }, { "GetChannelVersion", "1.0" },
				{ "GetChannelType", 0 }, { "GetSDKVersion", "1.0" }, { "GetDeviceID", deviceId },
				{ "IsChannelHasExitDialog", false }, { "IsFuncSupport", true },
			};
		}

		internal static object Record(string method, object[] args)
		{
			Calls.Add(new Call { Method = method, Args = args });
			Debug.Log("[device] " + method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
			object value;
			return Values.TryGetValue(method, out value) ? value : null;
		}

		public static void Reset()
		{
			Calls.Clear();
			Values = Defaults();
		}
	}

	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { AndroidDevice.Record(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Convert.ChangeType(AndroidDevice.Record(methodName, args), typeof(ReturnType));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		/// <summary>Only UnityPlayer.currentActivity is asked for: the device's activity.</summary>
		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)(object)new AndroidJavaObject(); }
	}
}
