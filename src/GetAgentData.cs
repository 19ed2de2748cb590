/*
 * Serializable agent list with lookups by exact userName; both lookups scan datas in order and
 * return the first match, so duplicate user names resolve to the earliest entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class MAgentData
{
	public List<MAgentItem> datas;

	/// <summary>
	/// Throws if datas is null or any scanned item has a null userName, since Equals is called on
	/// each userName.
	/// </summary>
	public bool CheckContain(string name)
	{
		return datas.FirstOrDefault(a => a.userName.Equals(name)) != null;
	}

	public MAgentItem GetAgentByName(string name)
	{
		return datas.FirstOrDefault(a => a.userName.Equals(name));
	}
}

[Serializable]
public class MAgentItem
{
	public int tenantId;
	public string name;
	public string userName;
	public string emailAddress;
	public string phoneNumber;
	public string address;
	public int Level;
}
