/*
 * Static helpers that turn call arguments into request objects or a form and hand them to the
 * shared WebServiceController singleton, mostly keyed by a WebServiceCode. Each method builds one
 * payload and sends it; no response is handled here. Most calls go out as POST, while the
 * history-page and agent-list calls use GET. The history-page call passes its query through the
 * controller's shared dataGame field, so that field must be set right before the send. Several
 * calls pass false as a third argument whose meaning lies in the controller.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SendRequest
{
	//Send login request
	public static void SendLoginRequest(string userName, string pass, string capcha, bool isFacebook = false, string tokenFB = "")
	{
		// With the defaults, isFacebook is false and tokenFB is empty, so a plain call is a
		// username and password login.
		SLoginRequest request = new SLoginRequest() { Password = pass, Username = userName, Capcha = capcha, IsFacebooklogin = isFacebook, FacebookToken = tokenFB };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.Login, request);
	}

	//Send getservertimefirstlogin request
	public static void SendGetServerTimeFirstRequest(string userName, string token, string userId)
	{
		// The token is sent as SecretKey; this payload type also serves the next method, and the
		// two differ only in the code sent.
		SGetServerTime request = new SGetServerTime() { SecretKey = token, UserName = userName, UserId = userId };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.GetServerTimeFirstLogin, request);
	}

	//Send getservertime request
	public static void SendGetServerTimeRequest(string userName, string token, string userId)
	{
		SGetServerTime request = new SGetServerTime() { SecretKey = token, UserName = userName, UserId = userId };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.GetServerTimeLogin, request);
	}

	//Send confirm phone number
	public static void SendConfirmPhoneNumberRequest(string userId, string code)
	{
		// The user id and code are passed as given, with no check for empty input.
		SConfirmPhoneNumber mSConfirmPhoneNumber = new SConfirmPhoneNumber() { Userid = userId, code = code };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.ConfirmPhoneNumber, mSConfirmPhoneNumber);
	}

	//Send login OTP request
	public static void SendLoginOTPRequest(string userId, string code, string token, string userName)
	{
		// Only this OTP login attaches the controller's device token; the sub variant below sends
		// an empty DeviceToken.
		SLoginOTPRequest request = new SLoginOTPRequest() { Username = userName, Code = code, Token = token, Userid = userId, DeviceToken = WebServiceController.Instance.tokenDevice };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.LoginOTP, request);
	}
	
	public static void SendLoginSubRequest(string userName, string pass, string capcha)
	{
		// As a password login of SendLoginRequest: no Facebook flag and an empty FacebookToken.
		SLoginRequest request = new SLoginRequest() { Password = pass, Username = userName, Capcha = capcha, FacebookToken = "" };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.LoginSub, request);
	}
	
	//Send login OTP sub request
	public static void SendLoginOTPSubRequest(string userId, string code, string token, string userName)
	{
		SLoginOTPRequest request = new SLoginOTPRequest() { Username = userName, Code = code, Token = token, Userid = userId, DeviceToken = "" };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.LoginOTPSub, request);
	}

	//Send luu thong tin audit sub login
	public static void SendSaveUserInfoMobileRequest(WSSubLoginData mData)
	{
		// The audit record is sent only when the server setting has a user config, this user is
		// not already stored locally, and a phone number is present.
		var serverConfig = Database.Instance.serverSetting.userconfig;
		WSSubLoginData user = Database.Instance.dLocal.GetUser(mData);
		if (serverConfig != null && user == null && !string.IsNullOrEmpty(mData.phone))
		{
			WWWForm form = new WWWForm();
			// Form field names come from the server config and values from mData, so the keys
			// follow whatever names the server setting supplies.
			form.AddField(serverConfig.id, mData.id);
			form.AddField(serverConfig.username, mData.username);
			form.AddField(serverConfig.displayname, mData.displayname);
			form.AddField(serverConfig.level, mData.level);
			form.AddField(serverConfig.phone, mData.phone);

			// This post goes to the config's link instead of a WebServiceCode.
			WebServiceController.Instance.SendPostRequest(serverConfig.link, form);
			// The user is added and local data saved as soon as the send is issued, without
			// waiting for a response.
			Database.Instance.dLocal.AddUser(mData);
			Database.Instance.SaveLocalData();
		}
	}

	//Send sign out Game
	public static void SendSignOutRequest(string userId, string token)
	{
		// A null or empty userId sends nothing, so this call is a no-op then.
		if (string.IsNullOrEmpty(userId)) return;
		
		SSignOutRequest request = new SSignOutRequest() { UserId = userId, SecretKey = token};
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.SignOut, request);
	}

	//Send Get History Transfer AGENT
	public static void SendGetHistoryPageRequest(int page, int pageSize, WebServiceCode.Code code)
	{
		// The query is stored on the controller before the GET; for page 2 and pageSize 20 it
		// becomes "?pageNum=2&pageSize=20".
		WebServiceController.Instance.dataGame = "?pageNum=" + page + "&pageSize=" + pageSize;
		WebServiceController.Instance.SendGetRequest(code, false);
	}

	//Send Get History
	public static void SendGetHistoryRequest(string userId, LHistory.HistoryType type, string userName, string token, int size, int pageNum, WebServiceCode.Code code)
	{
		// The history type goes out as its int value, and the caller picks the code, so one
		// payload shape serves several history endpoints.
		SHistoryTranfersRequest request = new SHistoryTranfersRequest() { UserId = userId, Type = (int)type, UserName = userName, SecretKey = token, pageSize = size, PageNum = pageNum};
		WebServiceController.Instance.SendPostRequest(code, request, false);
	}

	//Send Find Agent
	public static void SendFindAgentRequest(string agent)
	{
		SFindAgentRequest request = new SFindAgentRequest() { agentName = agent };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.FindAgent, request, false);
	}

	//send find username	
	public static void SendFindUserRequest(string userName)
	{
		SFindUserRequest request = new SFindUserRequest() { userName = userName };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.FindUser, request, false);
	}

	//send lock user	
	public static void SendLockUserRequest(bool isLock)
	{
		// Only the lock flag is sent; this payload carries no user id.
		SLockUserRequest request = new SLockUserRequest() { lockUser = isLock };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.LockUser, request);
	}

	//Send Transfer GO to User	
	public static void SendTransferGoUserRequest(string id, string name, double money, string otp, string note)
	{
			
		// Amount is sent with the invariant culture, for example 1500.5 becomes "1500.5" on any device.
		STransferGoToUserRequest request = new STransferGoToUserRequest()
		{
			Amount = money.ToString(CultureInfo.InvariantCulture), EffectedUserID = id, Otp = otp, EffectedUserName = name, Note = note
		};
		// This transfer names the target user by both id and name.
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.TransferGOToUser, request);
	}

	//Send Transfer GO to Agent	
	public static void SendTransferGoAgentRequest(string name, double money, string otp, string note)
	{
			
		// The agent transfer names its target by name only, with the amount formatted in the
		// invariant culture as above.
		STransferGoToAgentRequest request = new STransferGoToAgentRequest()
		{
			Amount = money.ToString(CultureInfo.InvariantCulture), EffectedUserName = name, Otp = otp, Note = note
		};
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.TransferGOToAgent, request);
	}
	
	//Send Get Daily	
	public static void SendGetDaiLyData()
	{
		// No payload is built; the agent list is requested with only the code.
		WebServiceController.Instance.SendGetRequest(WebServiceCode.Code.GetAllAgent, false);
	}
	
	//Send Retrieve	
	public static void SendRetrieveRequest(string agent)
	{
		// The agent argument is sent as the transfer's TransGuid.
		SRetrieveRequest request = new SRetrieveRequest() { TransGuid = agent };
		WebServiceController.Instance.SendPostRequest(WebServiceCode.Code.RetrieveTransfer, request);
	}
}
