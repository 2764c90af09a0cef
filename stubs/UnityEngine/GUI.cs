// Stand-in for Unity's UnityEngine.GUI (engine not available here): immediate-mode debug buttons drawn in
// OnGUI. Nothing is drawn and nothing can press them, so a button reports no click.
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
}
