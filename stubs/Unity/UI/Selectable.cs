// Stand-in for UnityEngine.UI.Selectable: the state and tints of a control.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public ColorBlock colors = ColorBlock.defaultColorBlock;

        public Graphic targetGraphic;

        protected virtual void Awake()
        {
        }
    }
}
