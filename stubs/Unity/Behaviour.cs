// Stand-in for UnityEngine.Behaviour: the base of the scripts.
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
