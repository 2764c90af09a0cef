// Stand-in for NGUI's UIEventTrigger (the NGUI plug-in is not available here): lists of delegates
// run when UICamera presses, releases or clicks the object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(pressed ? onPress : onRelease, this); }
        finally { current = null; }
    }

    void OnClick()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onClick, this); }
        finally { current = null; }
    }
}
