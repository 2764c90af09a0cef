// Stand-in for NGUI's UIInput (the NGUI plug-in is not available here): a text field whose value is
// shown by its label (the default text while it is empty). The start program types into it by
// setting value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>The label that shows the text.</summary>
    public UILabel label;

    [SerializeField] protected string mValue;
    protected string mDefaultText;
    bool mDoInit = true;

    /// <summary>Shown by the label while the value is empty (the label's own text at first).</summary>
    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set
        {
            Init();
            mDefaultText = value;
            UpdateLabel();
        }
    }

    /// <summary>The typed text.</summary>
    public string value
    {
        get { Init(); return mValue ?? ""; }
        set
        {
            Init();
            if (value == null) value = "";
            if (mValue != value)
            {
                mValue = value;
                UpdateLabel();
            }
        }
    }

    void Init()
    {
        if (!mDoInit) return;
        mDoInit = false;
        if (label == null) label = GetComponentInChildren<UILabel>();
        mDefaultText = label != null ? label.text : "";
        if (mValue == null) mValue = "";
    }

    void Start() { Init(); }

    void UpdateLabel()
    {
        if (label == null) return;
        label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
