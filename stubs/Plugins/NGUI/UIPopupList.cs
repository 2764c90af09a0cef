// Stand-in for NGUI's UIPopupList (the NGUI plug-in is not available here): a choice among items;
// setting value to an item runs onChange. No list is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (mSelectedItem != null && current == null)
            {
                current = this;
                try { EventDelegate.Execute(onChange, this); }
                finally { current = null; }
            }
        }
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
    }
}
