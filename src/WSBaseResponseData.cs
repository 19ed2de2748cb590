/*
 * The same base response fields plus a data payload carried as a string.
 */
using System;

[Serializable]
public class WSBaseResponseData
{
	public int error;
	public string message;
	public int status;
	public string data;
}
