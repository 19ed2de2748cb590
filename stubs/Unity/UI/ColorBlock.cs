// Stand-in for UnityEngine.UI.ColorBlock: a control's tints.
namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's block also holds pressed and highlighted tints.
    /// </summary>
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }
}
