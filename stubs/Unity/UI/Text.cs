// Stand-in for UnityEngine.UI.Text: the text shown, rich-text tags included.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
