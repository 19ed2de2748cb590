using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message over every layer; the text's AutoHide takes it away again.
/// </summary>
public class NotifyController : MonoBehaviour
{
    public static NotifyController Instance;

    public enum TypeNotify
    {
        Normal,
        Error,
    }

    public Text txtNotify;

    void Awake()
    {
        Instance = this;
    }

    public void Init(string message, TypeNotify type)
    {
        txtNotify.text = message;
        txtNotify.color = Common.ParseColor(type == TypeNotify.Error ? Common.HEX_RED : Common.HEX_WHITE);
        // Shown again from inactive so AutoHide starts its time anew.
        txtNotify.gameObject.SetActive(false);
        txtNotify.gameObject.SetActive(true);
    }
}
