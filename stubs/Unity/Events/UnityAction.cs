// Stand-in for UnityEngine.Events: the files name the namespace; the host calls the listeners itself.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
