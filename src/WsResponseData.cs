/*
 * Data shapes that responses are parsed into: login data, account details and paged transfer
 * histories that carry a Count. Timestamps arrive as strings wrapped like /Date(n)/. Each
 * GetDateTime strips the wrapper, parses the number as a long and hands it to
 * Common.ConvertLongToDateTime.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class WSResponseData
{
	public string time;
	public string otp;
	public string lastname;
	public string authorizeToken;

    public double money;

	public bool isAgent;
    public bool islock;

    public DateTime GetDateTime()
    {
        // For "/Date(1500000000000)/" the stripped text is 1500000000000. A null time throws, and
        // any non-numeric text left after stripping makes long.Parse throw.
        return Common.ConvertLongToDateTime(long.Parse(time.Replace("/Date(", "").Replace(")/", "")));
    }
}

public class WSLoginData
{
	public string SecretKey;
	public string Username;
	public string UserId;
	public int Check;
	public string OldCode;
    public string PhoneNumber;
}

[Serializable]
public class WSSubLoginData
{
     public string id;
     public string username;
     public string displayname;
     public string phone;
     public int level;
}

[Serializable]
public class TransactionHistoryDto
{
    public string CreationTime;
    public string SourceUserName;
    public string TargetUserName;

    public double PreviousBalance;
    public double AmountChange;
    public double CurrentBalance;
    public string Note;
    public string TransGUID;

    
    public DateTime GetDateTime()
    {
        return Common.ConvertLongToDateTime(long.Parse(CreationTime.Replace("/Date(", "").Replace(")/", "")));
    }

    public string ConvertTransID()
    {
        // Only the part after the last dash is kept, upper-cased, so "ab12-cd34" becomes "CD34".
        // Without a dash, the whole id is upper-cased.
        return TransGUID.Contains("-") ? TransGUID.Split('-').LastOrDefault().ToUpper() : TransGUID.ToUpper();
    }
    
}

[Serializable]
public class WSHistoryTransferData
{
    public int Count;
    public List<TransactionHistoryDto> Entities;
    
}

[Serializable]
public class TransactionManualListDto
{
    public string CreationTime;
    public string CreatorUserName;
    public string TargetUserName;
    public string TransactionManualTypeName;
    public double Amount;
    public string Note;
    public DateTime GetDateTime()
    {
        return Common.ConvertLongToDateTime(long.Parse(CreationTime.Replace("/Date(", "").Replace(")/", "")));
    }
}

[Serializable]
public class WSHistoryTransferManualData
{
    public List<TransactionManualListDto> Entities;
    public int Count;
    
}
