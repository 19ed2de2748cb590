/*
 * Serializable common response fields: error code, message and status.
 */
using System;

[Serializable]
public class WSBaseResponse
{
    public int error;
    public string message;
    public int status;
}
