// Stand-in for UnityEngine.UI.Image: the sprite shown.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
