/*
 * Receives JSON callback messages, picks a handler by the funcType field, and shows a key/value
 * summary of each one. Each handler reads its positional data0, data1 and later fields. Some
 * handlers wrap those fields in ZXUserInfo or ZXPayResult. Most then call the matching SDKManager
 * method when SDKManager.Instance is set. Every handler finishes by building text with
 * FormatResultStr and passing it to PrintResult, which writes to the console Text or to the Unity
 * log. The integer code reaches every handler; ad handlers cast it to ADsType, so for them it
 * names the ad kind rather than a status. A missing or mistyped field throws out of the handler,
 * and only AndroidLog catches that.
 */
using UnityEngine;
using SOLVOVIK;
using LitJson;
using UnityEngine.UI;

public class Android_Call_Unity : MonoBehaviour {

	/// <summary>
	/// Output target for PrintResult. Each message replaces the whole text, and when this is
	/// unassigned the output goes to Debug.Log instead.
	/// </summary>
	public Text console;

    /// <summary>
    /// These are the funcType values matched in SendMessageToUnity, and they must equal the
    /// incoming strings exactly. Some differ from their constant names: CALLBACKTYPE_OnFailed
    /// matches "OnLoadFail" and CALLBACKTYPE_OnClosed matches "OnClose".
    /// </summary>
    private const string Log = "Log";
    private const string CALLBACKTYPE_InitSuccess = "InitSuccess";
    private const string CALLBACKTYPE_InitFailed = "InitFailed";
    private const string CALLBACKTYPE_LoginSuccess = "LoginSuccess";
    private const string CALLBACKTYPE_LoginFailed = "LoginFailed";
    private const string CALLBACKTYPE_CancelLogin = "CancelLogin";
    private const string CALLBACKTYPE_OnSwitchAccountSuccess = "OnSwitchAccountSuccess";
    private const string CALLBACKTYPE_LogoutSuccess = "LogoutSuccess";
    private const string CALLBACKTYPE_LogoutFailed = "LogoutFailed";
    private const string CALLBACKTYPE_CancelPause= "CancelPause";
    private const string CALLBACKTYPE_GamePause = "GamePause";
    private const string CALLBACKTYPE_GamePauseFailed = "GamePauseFailed";
    private const string CALLBACKTYPE_OnExitGame = "OnExitGame";
    private const string CALLBACKTYPE_OnCancelExitGame = "OnCancelExitGame";
    private const string CALLBACKTYPE_OnNoImplement = "OnNoImplement";
    private const string CALLBACKTYPE_PaySuccess = "PaySuccess";
    private const string CALLBACKTYPE_PayFailed = "PayFailed";
    private const string CALLBACKTYPE_CancelPay = "CancelPay";
    private const string CALLBACKTYPE_CreatRoleSuccess = "CreatRoleSuccess";
    private const string CALLBACKTYPE_SetGameDataInfo = "SetGameDataInfo";
    private const string CALLBACKTYPE_OnShow = "OnShow";
    private const string CALLBACKTYPE_OnHide = "OnHide";
    private const string CALLBACKTYPE_OnLoaded = "OnLoaded";
    private const string CALLBACKTYPE_OnFailed = "OnLoadFail";
    private const string CALLBACKTYPE_OnComplete = "OnComplete";
    private const string CALLBACKTYPE_OnClosed = "OnClose";
    private const string CALLBACKTYPE_OnClick = "OnClick";
    private const string CALLBACKTYPE_OnReward = "OnReward";
    private const string CALLBACKTYPE_TestPrint = "TestPrint";

    /// <summary>
    /// Reads funcType and code before dispatching, so a message that lacks either, or whose code is
    /// not an integer, throws before any handler runs. A funcType that matches no case only
    /// produces the Debug.Log line below. Example: {"funcType":"LoginFailed","code":0,"data0":"x"}
    /// calls LoginFailed(0, json).
    /// </summary>
    public void SendMessageToUnity(string jsonString){
    
		JsonData json = JsonMapper.ToObject(jsonString);
        string funcType = (string)json["funcType"];
        int code = (int)json["code"];

		Debug.Log("callbackType:" + funcType + "code:" + code);

		switch (funcType){
			case CALLBACKTYPE_InitSuccess:
				InitSuccess(code, json);
				break;
			case CALLBACKTYPE_InitFailed:
				InitFailed(code, json);
				break;
			// Code is handed over as text because AndroidLog only prints it.
			case Log:
				AndroidLog(code.ToString(), json);
				break;
			case CALLBACKTYPE_LoginSuccess:
				LoginSuccess(code, json);
				break;
			case CALLBACKTYPE_LoginFailed:
				LoginFailed(code, json);
				break;
			case CALLBACKTYPE_CancelLogin:
				CancelLogin(code, json);
				break;
			case CALLBACKTYPE_OnSwitchAccountSuccess:
				OnSwitchAccountSuccess(code, json);
				break;
			case CALLBACKTYPE_LogoutSuccess:
				LogoutSuccess(code, json);
				break;
			case CALLBACKTYPE_LogoutFailed:
				LogoutFailed(code, json);
				break;
			case CALLBACKTYPE_CancelPause:
				CancelPause(code, json);
				break;
			case CALLBACKTYPE_GamePause:
				GamePause(code, json);
				break;
			case CALLBACKTYPE_GamePauseFailed:
				GamePauseFailed(code, json);
				break;
			case CALLBACKTYPE_OnExitGame:
				OnExitGame(code, json);
				break;
			case CALLBACKTYPE_OnCancelExitGame:
				OnCancelExitGame(code, json);
				break;
			case CALLBACKTYPE_OnNoImplement:
				OnNoImplement(code, json);
				break;
			case CALLBACKTYPE_PaySuccess:
				PaySuccess(code, json);
				break;
			case CALLBACKTYPE_PayFailed:
				PayFailed(code, json);
				break;
			case CALLBACKTYPE_CancelPay:
				CancelPay(code, json);
				break;
			case CALLBACKTYPE_CreatRoleSuccess:
				CreatRoleSuccess(code, json);
				break;
			case CALLBACKTYPE_SetGameDataInfo:
				SetGameDataInfo(code, json);
				break;
			case CALLBACKTYPE_OnShow:
				OnShow(code, json);
				break;
			case CALLBACKTYPE_OnHide:
				OnHide(code, json);
				break;
			case CALLBACKTYPE_OnLoaded:
				OnLoaded(code, json);
				break;
			case CALLBACKTYPE_OnFailed:
				OnFailed(code, json);
				break;
			case CALLBACKTYPE_OnComplete:
				OnComplete(code, json);
				break;
			case CALLBACKTYPE_OnClosed:
				OnClosed(code, json);
				break;
			case CALLBACKTYPE_OnClick:
				OnClick(code, json);
				break;
			case CALLBACKTYPE_OnReward:
				OnReward(code, json);
				break;
        }
	}

	/// <summary>
	/// Calls SdkActiveSuccess when SDKManager.Instance is present and otherwise only logs a
	/// warning. The summary is printed either way, with code shown under the AdType label.
	/// </summary>
	private void InitSuccess(int code, JsonData json){
        string resultStr = null;
        string data0 = (string)json["data0"];
        if(SDKManager.Instance)
        {
            Debug.Log(" sdk  init success  receive   ");
            SDKManager.Instance.SdkActiveSuccess();
        }
        else
        {
            Debug.LogWarning(" sdk  init success unity no  receive   ");
        }
        resultStr = FormatResultStr(resultStr, new string[]{"info", "AdType"}, new string[]{data0, code.ToString()});
		PrintResult(code, resultStr);
	}
	/// <summary>
	/// Only logs and prints; SDKManager is not told about the failure.
	/// </summary>
	private void InitFailed(int code, JsonData json){
        Debug.LogWarning(" sdk  init Failed ");
        string data0 = (string)json["data0"];
        string resultStr = null;

        resultStr = FormatResultStr(resultStr , new string[]{"info", "AdType"}, new string[]{data0, code.ToString()});
		PrintResult(code, resultStr);
	}

	/// <summary>
	/// The only handler that tolerates a bad data0. A missing or non-string field is caught, an
	/// error is logged, str stays empty, and the log line below still appears.
	/// </summary>
	private void AndroidLog(string code, JsonData json){
		string str = string.Empty;
        try
        {
            str = (string)json["data0"];
        }
        catch (System.Exception )
        {
            Debug.LogError("AndroidLog  AtUnity failed");
        } 
       
		Debug.Log(" code :" + code + "   AtUnity Log : "+str);
	}

	/// <summary>
	/// Reads user id, user name, token and platform uid from data0 through data3, in the same order
	/// SetDate receives them. The printed summary masks the token as "***" and shows data3 under
	/// the errMsg label.
	/// </summary>
	private void LoginSuccess(int code, JsonData json){
        string UserId = (string)json["data0"];
        string UserName = (string)json["data1"];
        string Token = (string)json["data2"];
        string PlatformUid = (string)json["data3"];
        ZXUserInfo tmpZxUserInfo = new ZXUserInfo();

        tmpZxUserInfo.SetDate(UserId, UserName, Token, PlatformUid);

        string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnLoginSuccess(tmpZxUserInfo);
		}
		// Printing does not depend on SDKManager.Instance; without it, the login is only
		// displayed.
		result = "登陆成功！\n";
		result = FormatResultStr(result, new string[]{"uid", "token", "userName", "errMsg"}, new string[]{UserId, "***", UserName, PlatformUid});
		PrintResult(code, result);
	}

	private void LoginFailed(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnLoginFailed(msg);
		}
		result = "登陆失败!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// data0 is only displayed, because OnCancelLogin takes no arguments.
	/// </summary>
	private void CancelLogin(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance){
			SDKManager.Instance.OnCancelLogin();
		}
		result = "取消登陆!\n";
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
        
    }

    /// <summary>
    /// Uses the same field layout as LoginSuccess but reports to OnSwitchAccountSuccess; data3 is
    /// passed as the fourth SetDate value and shown as errMsg.
    /// </summary>
    private void OnSwitchAccountSuccess(int code, JsonData json){
        string userId = (string)json["data0"];
        string userName = (string)json["data1"];
        string token = (string)json["data2"];
        string errMsg = (string)json["data3"];
        ZXUserInfo tmpZxUserInfo = new ZXUserInfo();

        tmpZxUserInfo.SetDate(userId, userName, token, errMsg);

        string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnSwitchAccountSuccess(tmpZxUserInfo);
		}
		result = "选择账号成功!\n";
		result = FormatResultStr(result, new string[]{"uid", "token", "userName", "errMsg"}, new string[]{userId, "***", userName, errMsg});
		PrintResult(code, result);
	}

	private void LogoutSuccess(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance){
			SDKManager.Instance.OnLogoutSuccess();
		}
		result = "注销成功!\n";
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void LogoutFailed(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance){
			SDKManager.Instance.OnLogoutFailed(msg);
		}
		result = "注销失败!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// GamePause and CancelPause only display data0; neither calls SDKManager.
	/// </summary>
	private void GamePause(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void CancelPause(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// data0 is read before OnGamePauseFailed is called, so a missing field throws before the
	/// manager is told.
	/// </summary>
	private void GamePauseFailed(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnGamePauseFailed(msg);
		}
		result = "游戏暂停失败!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	//退出游戏走
	private void OnExitGame(int code, JsonData json){
		// OnExitSuccess takes no message, yet data0 is read first, so a missing data0 throws and
		// skips the exit notification.
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnExitSuccess();
		}
		result = "退出游戏!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// data0 is read here as well before OnCancelExitGame, so a missing field prevents the
	/// notification.
	/// </summary>
	private void OnCancelExitGame(int code, JsonData json){
		string msg = (string)json["data0"];
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnCancelExitGame();
		}
		string result = null;
		result = "取消退出游戏!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// Forwards data0 to OnNoImplement. The printed heading is fixed text whatever call data0
	/// refers to.
	/// </summary>
	private void OnNoImplement(int code, JsonData json){
		string msg = (string)json["data0"];
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnNoImplement(msg);
		}
		string result = null;
		result = "退出游戏没有执行!\n";
		result = FormatResultStr(result, new string[]{"msg"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void PaySuccess(int code, JsonData json){
        // ToString() lets the id be either a JSON string or a JSON number.
        // For example, data1 = 12345 gives "12345", whereas a (string) cast would throw on a
        // number. A missing or null field still throws here.
        string cpOrderID = json["data0"].ToString();
        string orderID = json["data1"].ToString();
        string extraParam = json["data2"].ToString();


        // Bundles the three ids for OnPaySuccess in the order cpOrderID, orderID, extraParam,
        // matching the data0 to data2 order.
        ZXPayResult tmpZXPayResult = new ZXPayResult();
        tmpZXPayResult.SetDate(cpOrderID, orderID, extraParam);

		if(SDKManager.Instance)
		{
            SDKManager.Instance.OnPaySuccess(tmpZXPayResult);
		}
		string result = null;
		result = "购买成功\n";
        result = FormatResultStr(result, new string[] { "cpOrderID", "orderID", "extraParam" }, new string[] { cpOrderID, orderID, extraParam });
		PrintResult(code, result);
	}

	private void PayFailed(int code, JsonData json){
        // Reads fields with ToString like PaySuccess, so numeric order ids are accepted here too.
        string cpOrderID = json["data0"].ToString();
        string orderID = json["data1"].ToString();
        string extraParam = json["data2"].ToString();
        string result = null;
        ZXPayResult tmpZXPayResult = new ZXPayResult();
        tmpZXPayResult.SetDate(cpOrderID, orderID, extraParam);


        if (SDKManager.Instance)
		{
            SDKManager.Instance.OnPayFailed(tmpZXPayResult);
		}
		result = "购买失败\n";
		result = FormatResultStr(result, new string[]{"cpOrderID", "orderID", "extraParam"}, new string[]{cpOrderID, orderID, extraParam});
		PrintResult(code, result);
	}

	private void CancelPay(int code, JsonData json){

        // OnPayCancel below receives the three strings directly, unlike PaySuccess and PayFailed,
        // which pass a ZXPayResult.
        string cpOrderID = json["data0"].ToString();
        string orderID = json["data1"].ToString();
        string extraParam = json["data2"].ToString();
        string result = null;
        ZXPayResult tmpZXPayResult = new ZXPayResult();
        tmpZXPayResult.SetDate(cpOrderID, orderID, extraParam);


        if (SDKManager.Instance)
		{
            SDKManager.Instance.OnPayCancel(cpOrderID, orderID, extraParam);
		}
		result = "取消购买\n";
		result = FormatResultStr(result, new string[]{"cpOrderID", "orderID", "extraParam"}, new string[]{cpOrderID, orderID, extraParam});
		PrintResult(code, result);
	}

	/// <summary>
	/// Role creation is only displayed and no SDKManager method is called. ToString lets roleID
	/// arrive as a JSON number.
	/// </summary>
	private void CreatRoleSuccess(int code, JsonData json){
        string roleName = json["data0"].ToString();
        string roleID = json["data1"].ToString();
		string result = null;

		result = "创建角色成功!\n";
		result = FormatResultStr(result, new string[]{"roleName", "roleID"}, new string[]{roleName, roleID});
		PrintResult(code, result);
	}

	/// <summary>
	/// data0 to data7 map in order to server id, server name, role name, role id, role level, VIP
	/// level, balance and party name. All eight must be present, or the first missing one throws
	/// and nothing is printed.
	/// </summary>
	private void SetGameDataInfo(int code, JsonData json){
        string serverID = json["data0"].ToString();
        string serverName = json["data1"].ToString();
        string roleName = json["data2"].ToString();
        string roleID = json["data3"].ToString();
        string roleLevel = json["data4"].ToString();
        string vipLevel = json["data5"].ToString();
        string gameBalance = json["data6"].ToString();
        string partyName = json["data7"].ToString();

		string result = null;
		result = FormatResultStr(result, new string[]{"serverID", "serverName", "roleName", "roleID", "roleLevel", "vipLevel", "gameBalance", "partyName"}, new string[]{serverID, serverName, roleName, roleID, roleLevel, vipLevel, gameBalance, partyName});
		PrintResult(code, result);
	}

	/// <summary>
	/// Ad handlers cast code to ADsType, and an integer with no matching enum member still casts
	/// without error. Here SDKManager is told before data0 is read, so a missing data0 throws only
	/// after the notification; OnHide, OnComplete, OnClosed, OnLoaded and OnReward use the same
	/// order.
	/// </summary>
	private void OnShow(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdOpening((ADsType)code);
		}
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void OnHide(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdHide((ADsType)code);
		}
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// data0 is read first because OnAdFailedToLoad receives it as the failure message.
	/// </summary>
	private void OnFailed(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdFailedToLoad((ADsType)code, msg);
		}
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void OnComplete(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdCompleted((ADsType)code);
		}
		string msg = (string)json["data0"];

		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	private void OnClosed(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdClosed((ADsType)code);
		}
		string msg = (string)json["data0"];

		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// A click is reported as OnAdLeavingApplication. data0 is read before that call, so a missing
	/// field skips the notification.
	/// </summary>
	private void OnClick(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdLeavingApplication((ADsType)code);
		}
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// OnLoaded and OnReward also print the raw code under the AdType label, next to data0.
	/// </summary>
	private void OnLoaded(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdLoaded((ADsType)code);
		}
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info", "AdType"}, new string[]{msg, code.ToString()});
		PrintResult(code, result);
	}

	private void OnReward(int code, JsonData json){
		if(SDKManager.Instance)
		{
			SDKManager.Instance.OnAdRewarded((ADsType)code);
		}
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info", "AdType"}, new string[]{msg, code.ToString()});
		PrintResult(code, result);
	}

	/// <summary>
	/// Formats data0 under the info label and prints it, with no SDKManager call.
	/// </summary>
	private void JumpToTestADActivity(int code, JsonData json){
		string msg = (string)json["data0"];
		string result = null;
		result = FormatResultStr(result, new string[]{"info"}, new string[]{msg});
		PrintResult(code, result);
	}

	/// <summary>
	/// Appends one "key ====== value" line per pair to resultStr, and a null resultStr acts as
	/// empty because string concatenation treats null as "". Example: resultStr "A\n", keys {"msg"}
	/// and values {"x"} give "A\nmsg ====== x\n". When the array lengths differ, it logs an error
	/// and returns null, which discards the heading as well. A null value prints as nothing after
	/// the separator.
	/// </summary>
	private string FormatResultStr(string resultStr, string[]key, string[]value){
		if (key.Length != value.Length) 
		{
			Debug.LogError("Key与Value个数不同");
			return null;
		}
		for (int i = 0; i < key.Length; i++) 
		{
			resultStr += key[i] + " ====== " + value[i] + "\n";
		}
		return resultStr;
	}

	/// <summary>
	/// Uses Unity's object truth test, so an unassigned or destroyed Text falls back to Debug.Log.
	/// Assigning text replaces the previous message instead of appending, so only the latest
	/// callback stays visible.
	/// </summary>
	private void PrintResult(int code, string result){
		if(console)
		{
			console.text = result;
		}
		else
		{
			Debug.Log(result);
		}
	}
}
