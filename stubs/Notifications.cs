// Stand-in for the device's local-notification plug-in: prints what it would schedule and counts the calls.
using UnityEngine;

public class LocalNotifications : MonoBehaviour
{
	public static int ScheduleCalls;

	public void ScheduleNotifications()
	{
		ScheduleCalls++;
		Debug.Log("[LocalNotifications] cancel pending, schedule \"come back and play\" reminder in 24 h");
	}
}
