// Stand-in for NGUI's UILocalize (the NGUI plug-in is not available here), with the project's
// RefreshLocalUI: shows Localization.Get(key) on the label (text) or sprite (sprite name) of its
// object when it starts, when it is enabled again and when the language changes.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    /// <summary>The Localization key (a label's own text when left empty).</summary>
    public string key;

    bool mStarted = false;

    /// <summary>Shows a localized text on the label, or a sprite name on the sprite.</summary>
    public string value
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            UIWidget w = GetComponent<UIWidget>();
            UILabel lbl = w as UILabel;
            UISprite sp = w as UISprite;
            if (lbl != null)
            {
                UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                if (input != null && input.label == lbl) input.defaultText = value;
                else lbl.text = value;
            }
            else if (sp != null)
            {
                sp.spriteName = value;
                sp.MakePixelPerfect();
            }
        }
    }

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }

    /// <summary>Shows the text of the current key again (after the key was changed).</summary>
    public void RefreshLocalUI()
    {
        OnLocalize();
    }
}
