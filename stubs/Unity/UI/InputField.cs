// Stand-in for UnityEngine.UI.InputField: the typed text; the host calls the value and end-edit listeners itself.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text = "";

        public int caretPosition;

        public void MoveTextEnd(bool shift)
        {
            caretPosition = text.Length;
        }
    }
}
