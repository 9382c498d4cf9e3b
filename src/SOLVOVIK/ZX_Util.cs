/*
 * Static bridge from C# to the Android activity. Each public method forwards a name from
 * ZX_CallAndroid plus arguments to the activity, or returns what that activity method returns.
 * Every call goes through the lazily cached handle jo. The role calls pass through
 * RefreshRoleInfo, which turns null strings into empty ones first, while RequestPay and NotifyZone
 * build their argument lists themselves. The Java side must declare each method with the same name
 * and a parameter list matching the arguments sent.
 */
using UnityEngine;
namespace SOLVOVIK
{
    public class ZX_Util
    {
        /// <summary>
        /// Cached handle to the running activity; it stays null until jo is first read.
        /// </summary>
        private static AndroidJavaObject _jo;

        private static AndroidJavaObject jo
        {
            get
            {
                // The handle is looked up once through UnityPlayer.currentActivity and reused for
                // every later call. This only works inside an Android player, where that Java
                // class exists.
                if (null == _jo)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                
                return _jo;
            }
        }

		
		/// <summary>
		/// The ad type enum is sent as its int value followed by the unit id, so the Java LoadAD
		/// method takes an int and a String.
		/// </summary>
		public static void LoadAD(ADsType aDsType, string adUnitId)
		{

            CallAndroidMethod(ZX_CallAndroid.LoadAD, (int)aDsType, adUnitId);
		}

		/// <summary>
		/// ShowAD and Destroy send only the int value of the ad type.
		/// </summary>
		public static void ShowAD(ADsType aDsType)
		{
            CallAndroidMethod(ZX_CallAndroid.ShowAD, (int)aDsType);
		}

		public static void Destroy(ADsType aDsType)
		{
			CallAndroidMethod(ZX_CallAndroid.Destroy, (int)aDsType);
		}


        /// <summary>   
        /// 登录
        /// </summary>
        public static  void RequestLogin()
        {
            CallAndroidMethod(ZX_CallAndroid.RequestLogin);
        }
        
        /// <summary>
        /// 切换账号
        /// </summary>
        public static void RequestLogout()
        {    
            CallAndroidMethod(ZX_CallAndroid.RequestLogout);  
        }
        
        /// <summary>
        /// 退出游戏
        /// </summary>
        public  static void ExitGame()
        {
            CallAndroidMethod(ZX_CallAndroid.ExitGame);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="gameRoleInfo"></param>
        public static void CreateRole(ZXGameRoleInfo gameRoleInfo)
        {
            RefreshRoleInfo(ZX_CallAndroid.CreateRole, gameRoleInfo);
        }

        /// <summary>
        /// 进入游戏
        /// </summary>
        /// <param name="gameRoleInfo"></param>
        public static void EnterGame(ZXGameRoleInfo gameRoleInfo)
        {
            RefreshRoleInfo(ZX_CallAndroid.EnterGame, gameRoleInfo);
        }

        /// <summary>
        /// 升级角色
        /// </summary>
        /// <param name="gameRoleInfo"></param>
        public static void UpdateRole(ZXGameRoleInfo gameRoleInfo)
        {
            RefreshRoleInfo(ZX_CallAndroid.UpdateRole, gameRoleInfo);
        }

        /// <summary>
        /// 付费
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="gameRoleInfo"></param>
        public static void RequestPay(ZXOrderInfo orderInfo, ZXGameRoleInfo gameRoleInfo)
        {
            // Both null checks log and return before jo is touched, so no Java call is made with a
            // missing object.
            if (null==orderInfo)
            {
                Debug.LogError("call pay error, orderInfo is null");
                return;
            }
            if (null == gameRoleInfo)
            {
                Debug.LogError("call pay error, gameRoleInfo is null");
                return;
            }

            // Sends 19 arguments: first ten order fields, then nine role fields. Price, amount and
            // count become strings by concatenating string.Empty, so a price of 6 becomes "6". The
            // role fields are passed as they are, without the null-to-empty step that
            // RefreshRoleInfo applies.
            jo.Call(ZX_CallAndroid.RequestPay, orderInfo.goodsID, orderInfo.goodsName, orderInfo.goodsDesc,
                orderInfo.quantifier, orderInfo.cpOrderID, orderInfo.callbackUrl, orderInfo.extrasParams,
                orderInfo.price + string.Empty, orderInfo.amount + string.Empty, orderInfo.count + string.Empty,
                gameRoleInfo.serverName, gameRoleInfo.serverID, gameRoleInfo.gameRoleName, gameRoleInfo.gameRoleID,
                gameRoleInfo.gameRoleBalance, gameRoleInfo.vipLevel, gameRoleInfo.gameRoleLevel, gameRoleInfo.partyName,
                gameRoleInfo.roleCreateTime);
        }

        /// <summary>
        /// 渠道ID
        /// </summary>
        public static string GetChannelId()
        {
            // Each getter returns the activity method's result converted by Call<T>, so the Java
            // method must return the matching String, int or boolean.
            return jo.Call<string>(ZX_CallAndroid.GetChannelId);
        }

        /// <summary>
        /// 渠道名
        /// </summary>
        public static string GetChannelName()
        {
            return jo.Call<string>(ZX_CallAndroid.GetChannelName);
        }

        /// <summary>
        /// 渠道版本
        /// </summary>
        public static string GetChannelVersion()
        {
            return jo.Call<string>(ZX_CallAndroid.GetChannelVersion);
        }

        /// <summary>
        /// 渠道类型
        /// </summary>
        public static int GetChannelType()
        {
            return jo.Call<int>(ZX_CallAndroid.GetChannelType);
        }

        /// <summary>
        /// SDK版本
        /// </summary>
        public static string GetSDKVersion()
        {
            return jo.Call<string>(ZX_CallAndroid.GetSDKVersion);
        }
        
        /// <summary>
        /// 设备号
        /// </summary>
        public static string GetDeviceID()
        {
            return jo.Call<string>(ZX_CallAndroid.GetDeviceID);
        }
        
        /// <summary>
        /// 上报渠道
        /// </summary>
        /// <param name="gameRoleInfo"></param>
        public static void NotifyZone(ZXGameRoleInfo gameRoleInfo)
        {
			Debug.Log("NotifyZone   jo.Call(ZX_CallAndroid.NotifyZone,gameRoleInfo.ToStrings());");
            // ToStrings yields a string[], which C# array covariance lets stand as the params
            // object[] itself, so each string becomes a separate Java argument. A null
            // gameRoleInfo throws NullReferenceException here, because this method does not check
            // it.
            jo.Call(ZX_CallAndroid.NotifyZone, gameRoleInfo.ToStrings());
        }
        /// <summary>
        /// 检查渠道是否存在退出方法
        /// </summary>
        /// <returns></returns>
        public static bool IsChannelHasExitDialog()
        {
            return jo.Call<bool>(ZX_CallAndroid.IsChannelHasExitDialog);
        }

        public static bool IsFuncSupport(AndroidFuncType funcType)
        {
            // The enum is sent as its int value, and the Java side answers whether that feature is
            // supported.
            return jo.Call<bool>(ZX_CallAndroid.IsFuncSupport, (int) funcType);
        }


        #region 接口函数   刷新调用升级接口

        private static void RefreshRoleInfo(string Method,ZXGameRoleInfo gameRoleInfo)
        {
            // A null role logs an error and skips the Java call entirely.
            if (null == gameRoleInfo)
            {
                Debug.LogError("updateRoleInfo is error, gameRoleInfo is null");
                return;
            }

            // Each of the 17 fields is copied so that null becomes an empty string and an empty
            // string stays empty. The Java method therefore receives 17 non-null strings in this
            // order.
            string serverName = !string.IsNullOrEmpty(gameRoleInfo.serverName) ? gameRoleInfo.serverName : string.Empty;
            string serverId = !string.IsNullOrEmpty(gameRoleInfo.serverID) ? gameRoleInfo.serverID : string.Empty;
            string gameRoleName = !string.IsNullOrEmpty(gameRoleInfo.gameRoleName) ? gameRoleInfo.gameRoleName : string.Empty;
            string gameRoleId = !string.IsNullOrEmpty(gameRoleInfo.gameRoleID) ? gameRoleInfo.gameRoleID : string.Empty;
            string gameRoleBalance = !string.IsNullOrEmpty(gameRoleInfo.gameRoleBalance) ? gameRoleInfo.gameRoleBalance : string.Empty;
            string vipLivel = !string.IsNullOrEmpty(gameRoleInfo.vipLevel) ? gameRoleInfo.vipLevel : string.Empty;
            string roleLevel = !string.IsNullOrEmpty(gameRoleInfo.gameRoleLevel) ? gameRoleInfo.gameRoleLevel : string.Empty;
            string partyName = !string.IsNullOrEmpty(gameRoleInfo.partyName) ? gameRoleInfo.partyName : string.Empty;
            string roleCTime = !string.IsNullOrEmpty(gameRoleInfo.roleCreateTime) ? gameRoleInfo.roleCreateTime : string.Empty;
            string gameRoleGender = !string.IsNullOrEmpty(gameRoleInfo.gameRoleGender) ? gameRoleInfo.gameRoleGender : string.Empty;
            string gameRolePower = !string.IsNullOrEmpty(gameRoleInfo.gameRolePower) ? gameRoleInfo.gameRolePower : string.Empty;
            string partyId = !string.IsNullOrEmpty(gameRoleInfo.partyId) ? gameRoleInfo.partyId : string.Empty;
            string professionId = !string.IsNullOrEmpty(gameRoleInfo.professionId) ? gameRoleInfo.professionId : string.Empty;
            string profession = !string.IsNullOrEmpty(gameRoleInfo.profession) ? gameRoleInfo.profession : string.Empty;
            string partyRoleId = !string.IsNullOrEmpty(gameRoleInfo.partyRoleId) ? gameRoleInfo.partyRoleId : string.Empty;
            string partyRoleName = !string.IsNullOrEmpty(gameRoleInfo.partyRoleName) ? gameRoleInfo.partyRoleName : string.Empty;
            string friendlist = !string.IsNullOrEmpty(gameRoleInfo.friendlist) ? gameRoleInfo.friendlist : string.Empty;

            // The argument order must match the Java method's parameter order; CreateRole,
            // EnterGame and UpdateRole all send this same 17-string list.
            CallAndroidMethod(Method, serverName, serverId, gameRoleName, gameRoleId, gameRoleBalance,
                vipLivel, roleLevel, partyName, roleCTime, gameRoleGender, gameRolePower,partyId,professionId,profession,partyRoleId,partyRoleName, friendlist);
            // The warning is logged after the call returns, so it appears only if Call did not
            // throw.
            Debug.LogWarning("updateRoleInfo executed");
        }
        #endregion

      
        #region CallAndroidMethod
        /// <summary>
        /// Forwards the name and arguments unchanged to jo.Call. With no extra arguments, as from
        /// RequestLogin, RequestLogout and ExitGame, the Java method must take no parameters.
        /// </summary>
        public static void CallAndroidMethod(string Method, params object[] objects)
        {
            jo.Call(Method

            , objects
            );

        }
        #endregion
    }
}
