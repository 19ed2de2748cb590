using UnityEngine;

public class XODebug
{
    public static void Log(string log)
    {
#if UNITY_EDITOR
        Debug.Log("SAM:" + log);
#endif
    }

    public static void LogWarning(string log)
    {
#if UNITY_EDITOR
        Debug.LogWarning(log);
#endif
    }

    public static void LogError(string log)
    {
#if UNITY_EDITOR
        Debug.LogError(log);
#endif
    }
}
