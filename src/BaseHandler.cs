/*
 * Defines the shared lifecycle for scene handlers: a handler type tag, a load-complete flag that
 * subclasses set from their load callback, and virtual enter, exit, load and release hooks. The
 * base enter and exit hooks log the handler type; Load and IsLoadComplete return true, and the
 * other hooks do nothing.
 */
using UnityEngine;

public class BaseHandler : MonoBehaviour
{
    public enum HandlerType
    {
        Invalid = -1,
        LoginHandler = 0,
        CreateRoleHandler,
        MainMenuHandler,
        IngameHandler
    }

    public HandlerType HandType
    {
        get { return mHanderType; }
        set { mHanderType = value; }
    }
    public bool Loadcomplete
    {
        get { return mIsLoadComplete; }
        set { mIsLoadComplete = value; }
    }

    protected bool mIsLoadComplete = false;
    protected HandlerType mHanderType = HandlerType.Invalid;

    public virtual void OnEnter() { Log.Info(mHanderType.ToString() + " Enter"); }
    public virtual void OnExist() { Log.Info(mHanderType.ToString() + " Exist"); }
    public virtual void Initialize() { }
    public virtual bool Load() { return true; }

    public virtual void Release() { }

    public virtual bool IsLoadComplete() { return true; }

    public virtual void OnLoadComplete() { }


}
