/*
 * Reads and writes the Android clipboard through static setText and getText calls on a Java class,
 * logging each text set.
 */
using UnityEngine;

internal class AndroidBoard : IBoard
{
    AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
    public void SetText(string str)
    {
        Debug.Log("Set Text At AndroidBoard: " + str);
        cb.CallStatic("setText", str);
    }
    public string GetText()
    {
        return cb.CallStatic<string>("getText");
    }
}
