// Stand-in for NGUI's UIButtonColor (the NGUI plug-in is not available here): the button state and
// the object (tweenTarget) whose look follows it.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Pressed, Disabled }

    /// <summary>The object whose widget shows the button's state (the button itself by default).</summary>
    public GameObject tweenTarget;

    protected State mState = State.Normal;

    protected virtual void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!enabled || mState == State.Disabled) return;
        SetState(isPressed ? State.Pressed : State.Normal);
    }

    protected virtual void SetState(State state)
    {
        mState = state;
    }
}
