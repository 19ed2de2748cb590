// Stand-in for UnityEngine.UI.Button: the host calls the click listeners itself.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
