/*
 * Implements the runner's action states. Context holds the current state object, the RoleAI it
 * drives and the last requested StateType. Each StateBase handler only records the type;
 * subclasses override just the transitions they allow, calling the role's setter and then swapping
 * in a fresh state instance. A request a state does not override still updates Type but changes
 * nothing else, so Type reflects the last request rather than the actual state.
 */
using UnityEngine;

/// <summary>
/// Type starts as Run, the enum's first member, until a handler sets it.
/// </summary>
class Context
{
    public enum StateType
    {
		Run,
		FirstJump,
		Roll,
        SecondJump,
        Fly,
    }

    private StateType type;
    private StateBase state;
    private RoleAI role;

    public Context(StateBase state, RoleAI role)
    {
        this.state = state;
        this.role = role;
    }

    public StateType Type
    {
        set
        {
            type = value;
        }

        get
        {
            return this.type;
        }
    }

    public StateBase State
    {
        set
        {
            state = value;
        }

        get
        {
            return this.state;
        }
    }

    public RoleAI Role
    {
        set
        {
            role = value;
        }
        get
        {
            return this.role;
        }
    }
}

/// <summary>
/// Fallback for refused transitions: records the requested type only.
/// </summary>
class StateBase
{
	public virtual void RunHandle(Context context)
	{
        context.Type = Context.StateType.Run;
	}

    public virtual void FirstJumpHandle(Context context)
    {
        context.Type = Context.StateType.FirstJump;
    }

    public virtual void SecondJumpHandle(Context context)
    {
        context.Type = Context.StateType.SecondJump;
    }

    public virtual void SlideHandle(Context context)
    {
        context.Type = Context.StateType.Roll;
    }

    public virtual void FlyHandle(Context context)
    {
        context.Type = Context.StateType.Fly;
    }
}

// 跑的状态
class StateRun : StateBase
{
    /// <summary>
    /// Transitions from run: first jump, slide or fly. There is no RunHandle override, so landing
    /// from a spring jump, which never leaves this state, only records Run.
    /// </summary>
    public override void FirstJumpHandle(Context context)
    {
        base.FirstJumpHandle(context);
        context.Role.setFirstJump();
        context.State = new StateFirstJump();
    }

    public override void SlideHandle(Context context)
    {
        base.SlideHandle(context);
        context.Role.SetSlide();
        context.State = new StateSlide();
    }

    public override void FlyHandle(Context context)
    {
        base.FlyHandle(context);
        context.Role.SetFly();
        context.State = new StateFly();
    }
}

class StateSlide : StateBase
{
    public override void RunHandle(Context context)
    {
        base.RunHandle(context);
        context.Role.SetRun();
        context.State = new StateRun();
    }

    public override void FlyHandle(Context context)
    {
        base.FlyHandle(context);
        context.Role.SetFly();
        context.State = new StateFly();
    }
}

/// <summary>
/// Besides returning to run, a first jump may move on to a second jump, a slide or flight.
/// </summary>
class StateFirstJump : StateBase
{
    public override void RunHandle(Context context)
    {
        base.RunHandle(context);
        context.Role.SetRun();   
        context.State = new StateRun();
    }

    public override void SecondJumpHandle(Context context)
    {
        base.SecondJumpHandle(context);
        context.Role.SetSecondJump();
        context.State = new StateSecondJump();
    }

    public override void SlideHandle(Context context)
    {
        base.SlideHandle(context);
        context.Role.SetSlide();
        context.State = new StateSlide();
    }

    public override void FlyHandle(Context context)
    {
        base.FlyHandle(context);
        context.Role.SetFly();
        context.State = new StateFly();
    }
}

/// <summary>
/// A second jump can only end in run or fly; jump or slide requests here are only recorded.
/// </summary>
class StateSecondJump : StateBase
{
    public override void RunHandle(Context context)
    {
        base.RunHandle(context);
        context.Role.SetRun();
        context.State = new StateRun();
    }

    public override void FlyHandle(Context context)
    {
        base.FlyHandle(context);
        context.Role.SetFly();
        context.State = new StateFly();
    }
}

class StateFly : StateBase
{
    public override void RunHandle(Context context)
    {
        base.RunHandle(context);
        context.Role.SetRun();
        context.State = new StateRun();
    }
}

/// <summary>
/// Initial state; RoleAI.Start leaves it through RunHandle.
/// </summary>
class StateIdle : StateBase
{
    public override void RunHandle(Context context)
    {
        base.RunHandle(context);
        context.Role.SetRun();
        context.State = new StateRun();
    }

    public override void SlideHandle(Context context)
    {
        base.SlideHandle(context);
        context.Role.SetSlide();
        context.State = new StateSlide();
    }
}
