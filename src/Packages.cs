using UnityEngine;

public class MPurchase
{
    public int moneyAdd;
    public int moneyDeduct;
    public double userMoney;
}

public class UniClipboard
{
    static IBoard _board;
    static IBoard board {
        get {
            if(_board == null) {
#if UNITY_EDITOR || UNITY_STANDALONE
                _board = new EditorBoard();
#elif UNITY_ANDROID
                _board = new AndroidBoard();
#endif
            }
            return _board;
        }
    }

    public static void SetText(string str)
    {
        XODebug.Log("SetText");
#if UNITY_IOS && !UNITY_EDITOR
        UniClipboardIos.SetText(str);
#else
        board.SetText(str);
#endif
    }

    public static string GetText() {
#if UNITY_IOS && !UNITY_EDITOR
        return UniClipboardIos.GetText();
#else
        return board.GetText();
#endif
    }
}
