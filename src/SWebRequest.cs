/*
 * Request payloads, each derived from BaseRequest, that turn their public fields into a WWWForm in
 * GetWWWForm. Form keys are spelled exactly as listed, with casing that differs from one request
 * to the next. The account requests (login, server time, phone confirmation, OTP login, sign-out
 * and history) also append this device's identifier. The lookup, lock, transfer and retrieve
 * requests send only their own fields. Booleans are sent as the strings "true" or "false".
 */
using SimpleJSON;
using UnityEngine;

public class SWebRequest
{
	
}
public class SLoginRequest : BaseRequest
{
	public string Username;
	public string Password;
	public string FacebookToken;
	public bool IsFacebooklogin;
	public string Capcha;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserName", Username);
		form.AddField("Password", Password);
		form.AddField("FacebookToken", FacebookToken);
		// WWWForm fields are strings, so the bool is sent as lowercase "true" or "false".
		form.AddField("IsFacebooklogin", IsFacebooklogin ? "true" : "false");
		// The Capcha value goes out under the form key StrOtp.
		form.AddField("StrOtp", Capcha);
        // SystemInfo.deviceUniqueIdentifier ties the request to this device; each account request
        // below adds the same field.
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        return form;
	}
}

public class SGetServerTime : BaseRequest
{
	public string UserName;
	public string SecretKey;
	public string UserId;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserName", UserName);
		form.AddField("SecretKey", SecretKey);
		form.AddField("UserId", UserId);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        return form;
	}
}

public class SConfirmPhoneNumber : BaseRequest
{
	public string Userid;
	public string code;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("Userid", Userid);
		form.AddField("code", code);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        return form;
	}
}

public class SLoginOTPRequest : BaseRequest {
	public string Userid;
	public string Code;
	public string Token;
	public string Username;
	public string DeviceToken;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("Userid", Userid);
		form.AddField("Code", Code);
		form.AddField("Token", Token);
        form.AddField("Username", Username);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        form.AddField("DeviceToken", DeviceToken);

        return form;
	}
}

public class SSignOutRequest : BaseRequest
{
	public string UserId;
	public string SecretKey;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserId", UserId);
		form.AddField("SecretKey", SecretKey);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        return form;
	}
}

public class SHistoryTranfersRequest : BaseRequest
{
	public string UserId;
	public int Type;
	public int pageSize;
	public int PageNum;
	public string SecretKey;
	public string UserName;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserId", UserId);
		// Int fields use the AddField overload that takes an int.
		form.AddField("Type", Type);
		form.AddField("pageSize", pageSize);
		form.AddField("PageNum", PageNum);
		form.AddField("UserName", UserName);
		form.AddField("SecretKey", SecretKey);
        form.AddField("DeviceId", SystemInfo.deviceUniqueIdentifier);
        return form;
	}
}
///
/// API CHUYEN TIEN BEGIN
///
public class SFindUserRequest : BaseRequest
{
	/// <summary>
	/// This request and the money requests after it send no DeviceId.
	/// </summary>
	public string userName;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("userName", userName);
		return form;
	}
}

public class SLockUserRequest : BaseRequest
{
	public bool lockUser;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("lockUser", lockUser ? "true" : "false");
		return form;
	}
}


public class SFindAgentRequest : BaseRequest
{
	public string agentName;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("agentName", agentName);
		return form;
	}
}

public class STransferGoToUserRequest : BaseRequest
{
	public string EffectedUserID;
	/// <summary>
	/// Amount is held as a string and sent as is, so any formatting is up to the caller.
	/// </summary>
	public string Amount;
	public string Otp;
	public string EffectedUserName;
	public string Note;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		// Both the target's id and its name are sent, while the agent form below identifies its
		// target by name alone.
		form.AddField("EffectedUserID", EffectedUserID);
		form.AddField("EffectedUserName", EffectedUserName);
		form.AddField("Amount", Amount);
		form.AddField("Otp", Otp);
		form.AddField("Note", Note);
		return form;
	}
}

public class STransferGoToAgentRequest : BaseRequest
{
	public string EffectedUserName;
	public string Amount;
	public string Otp;
	public string Note;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("EffectedUserName", EffectedUserName);
		form.AddField("Amount", Amount);
		form.AddField("Otp", Otp);
		form.AddField("Note", Note);
		return form;
	}
}

public class SRetrieveRequest : BaseRequest
{
	public string TransGuid;
	public override WWWForm GetWWWForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("TransGuid", TransGuid);
		return form;
	}
}
