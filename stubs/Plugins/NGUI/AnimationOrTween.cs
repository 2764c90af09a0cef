// Stand-in for NGUI's AnimationOrTween enums (the NGUI plug-in is not available here): when a
// UIPlayTween plays, in which direction, and what it does with disabled or finished targets.
namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnPress, OnPressTrue, OnPressFalse }

    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

    public enum EnableCondition { DoNothing = 0, EnableThenPlay }

    public enum DisableCondition { DoNotDisable = 0, DisableAfterForward = 1 }
}
