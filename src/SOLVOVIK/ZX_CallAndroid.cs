/*
 * Holds the Java method names that ZX_Util invokes on the current Android activity through
 * AndroidJavaObject.Call; each value equals its field name.
 */
using UnityEngine;

namespace SOLVOVIK
{
    public class ZX_CallAndroid
    {
        /// <summary>
        /// A value that no longer matches a Java method name shows up only at run time, when the
        /// call is made, not at compile time.
        /// </summary>
        public static string Init = "Init";
        public static string LoadAD = "LoadAD";
        public static string ShowAD = "ShowAD";
        public static string Destroy = "Destroy";
        public static string RequestLogin = "RequestLogin";
        public static string RequestLogout = "RequestLogout";
        public static string ExitGame = "ExitGame";
        public static string CreateRole = "CreateRole";
        public static string EnterGame = "EnterGame";
        public static string UpdateRole = "UpdateRole";
        public static string RequestPay = "RequestPay";
        public static string GetChannelId = "GetChannelId";
        public static string GetChannelName = "GetChannelName";
        public static string GetChannelVersion = "GetChannelVersion";
        public static string GetChannelType = "GetChannelType";
        public static string GetSDKVersion = "GetSDKVersion";
        public static string GetDeviceID = "GetDeviceID";
        public static string NotifyZone = "NotifyZone";
        public static string IsChannelHasExitDialog = "IsChannelHasExitDialog";
        public static string IsFuncSupport = "IsFuncSupport";
    }
}
