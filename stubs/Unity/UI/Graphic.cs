// Stand-in for UnityEngine.UI.Graphic: a UI element's colour.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
