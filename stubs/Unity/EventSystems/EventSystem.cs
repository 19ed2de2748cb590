// Stand-in for UnityEngine.EventSystems: the files name the namespace; the host delivers the clicks itself.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
