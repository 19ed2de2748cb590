using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers: app version, rich-text colours and sizes, money text, dates, JSON wrapping and
/// the server's image data.
/// </summary>
public static class Common
{
    public static string versionAndroid = "2.0.0";
    public static string versionIOS = "2.0.0";

    public const string HEX_YELLOW = "FFD800";
    public const string HEX_WHITE = "FFFFFF";
    public const string HEX_GREEN = "00C853";
    public const string HEX_GREEN_LIGHT = "99FF33";
    public const string HEX_RED = "FF0000";
    public const string HEX_BLUE = "00B0FF";
    public const string HEX_BLACK = "000000";

    public static string GetVersion()
    {
#if UNITY_IOS
        return versionIOS;
#else
        return versionAndroid;
#endif
    }

    public static string FillColorString(string s, string hex)
    {
        return "<color=#" + hex + ">" + s + "</color>";
    }

    public static string SetSizeString(string s, int size)
    {
        return "<size=" + size + ">" + s + "</size>";
    }

    public static Color ParseColor(string hex)
    {
        Color color;
        ColorUtility.TryParseHtmlString("#" + hex, out color);
        return color;
    }

    /// <summary>
    /// Whole number with ',' between groups of three: 10000 gives "10,000".
    /// </summary>
    public static string ConvertStringMoney(double money)
    {
        return money.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Divides by the largest of K, M, B and T that the value reaches and keeps up to decimals
    /// decimals: 1500000 gives "1.5M".
    /// </summary>
    public static string ConvertSubMoneyString(double money, int decimals, bool isSpace)
    {
        string[] units = { "", "K", "M", "B", "T" };
        int unit = 0;
        while (unit < units.Length - 1 && Math.Abs(money) >= Math.Pow(1000, unit + 1))
        {
            unit++;
        }
        string number = (money / Math.Pow(1000, unit)).ToString("0." + new string('#', decimals), CultureInfo.InvariantCulture);
        return unit == 0 ? number : number + (isSpace ? " " : "") + units[unit];
    }

    /// <summary>
    /// Reads the digits alone: "10,000" gives 10000 and "2.0.1" gives 201; no digits give 0.
    /// </summary>
    public static double ConvertStringMoneyToNumber(string s)
    {
        string digits = new string((s ?? "").Where(c => c >= '0' && c <= '9').ToArray());
        return digits.Length == 0 ? 0 : double.Parse(digits, CultureInfo.InvariantCulture);
    }

    public static double GetInputFieldNumber(string s)
    {
        return ConvertStringMoneyToNumber(s);
    }

    /// <summary>
    /// Unix milliseconds to local time.
    /// </summary>
    public static DateTime ConvertLongToDateTime(long ms)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
    }

    public static string ConvertJsonDatas(string json)
    {
        return "{\"datas\":" + json + "}";
    }

    /// <summary>
    /// TripleDES in ECB mode with PKCS7 padding; the key is the MD5 of the key text, its first 8
    /// bytes repeated at the end as the 24-byte form of the same two-part key.
    /// </summary>
    public static string Decrypt(string cipherBase64, string key)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(key));
        using (TripleDES des = TripleDES.Create())
        {
            des.Key = hash.Concat(hash.Take(8)).ToArray();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            byte[] cipher = Convert.FromBase64String(cipherBase64);
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }

    /// <summary>
    /// Waits delay seconds, then shows the PNG as the image's sprite.
    /// </summary>
    public static IEnumerator LoadImageFromBase64(Image img, string base64, float delay)
    {
        yield return new WaitForSeconds(delay);
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(Convert.FromBase64String(base64));
        img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
