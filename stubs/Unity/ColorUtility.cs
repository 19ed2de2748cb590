// Stand-in for UnityEngine.ColorUtility: reads "#RRGGBB" or "#RRGGBBAA".
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            string hex = htmlString == null ? "" : htmlString.TrimStart('#');
            // Unlike Unity, this stub reads no #RGB, #RGBA or color names, and the '#' is
            // optional.
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex.Length == 6 ? hex + "FF" : hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                return false;
            }
            color = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }
}
