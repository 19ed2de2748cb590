/*
 * Static hook that takes a server status value for display.
 */
using UnityEngine;


public class ServerErrorController
{
    public static void ShowServerError(WebServiceStatus.Status status)
    {
    }
}
