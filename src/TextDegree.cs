/*
 * Writes a signed amount or given text into a UI Text, optionally colors it, and activates the
 * object to show it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDegree : MonoBehaviour
{
    public Text txtDegree;

    public void Init(double coin)
    {
        // Only positive amounts get an added plus sign; zero and negatives get no prefix here.
        txtDegree.text = (coin > 0 ? "+" : "") + Common.ConvertStringMoney(coin);
        // Zero counts as a gain and shows green; only negatives show red.
        txtDegree.color = coin >= 0 ? Common.ParseColor(Common.HEX_GREEN_LIGHT) : Common.ParseColor(Common.HEX_RED);
        gameObject.SetActive(true);
    }

    public void InitNoColor(double coin)
    {
        txtDegree.text = (coin > 0 ? "+" : "") + Common.ConvertStringMoney(coin);
        gameObject.SetActive(true);
    }

    public void Init(string str, string hex)
    {
        txtDegree.text = str;
        txtDegree.color = Common.ParseColor(hex);
        gameObject.SetActive(true);
    }

    public void OnActionHide()
    {
        gameObject.SetActive(false);
    }

    #region TEST

    public double numTest;

    /// <summary>
    /// Lets the inspector context menu preview Init with numTest.
    /// </summary>
    [ContextMenu("TEST")]
    public void TEST()
    {
        Init(numTest);
    }

    #endregion
}
