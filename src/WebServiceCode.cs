/*
 * Lists the service operations that requests are sent under. Error is pinned to 0 and each later
 * member counts up by one, so reordering members changes their numbers.
 */
using UnityEngine;


public class WebServiceCode
{
    public enum Code
    {
        Error = 0,
        Login,
        GetServerTimeFirstLogin,
        GetServerTimeLogin,
        LoginOTP,
        LoginSub,
        LoginOTPSub,
        SignOut,
        GetLogAgent,
        GetLogAgentManual,
        FindUser,
        TransferGOToUser,
        TransferGOToAgent,
        FindAgent,
        GetAllAgent,
        LockUser,
        RetrieveTransfer,
        ConfirmPhoneNumber,
    }

}
