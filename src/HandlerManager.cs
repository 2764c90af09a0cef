/*
 * Switches the game between handler states. Awake stores the shared instance and adds the login,
 * main-menu and in-game handler components to the same object, so their own Awake calls fill their
 * static Instance fields; Start then activates the login handler. SetHandlerActive calls OnExist
 * on the current handler, records it as the previous type, then calls OnEnter on the requested
 * one. Both are looked up through GetHandler, which maps each type to the matching static instance
 * and returns null for Invalid.
 */
using UnityEngine;

class HandlerManager : MonoBehaviour
{
    public static HandlerManager Instance = null;
    private BaseHandler.HandlerType preHandlerType = BaseHandler.HandlerType.Invalid;
    private BaseHandler.HandlerType currentHandlerType = BaseHandler.HandlerType.Invalid;

    public BaseHandler.HandlerType PreHandlerType
    {
        get { return preHandlerType; }
        set { preHandlerType = value; }
    }

    public BaseHandler.HandlerType CurrentHandlerType
    {
        get { return currentHandlerType; }
        set { currentHandlerType = value; }
    }

    private void Awake()
    {
        Instance = this;
        this.gameObject.AddComponent<LoginHandler>();
        this.gameObject.AddComponent<MainMenuHandler>();
        this.gameObject.AddComponent<IngameHandler>();
    }

    private void Start()
    {
        SetHandlerActive(BaseHandler.HandlerType.LoginHandler);
    }

    public void SetHandlerActive(BaseHandler.HandlerType handType)
    {
        // Passing Invalid does nothing, and the current handler stays active.
        if (handType != BaseHandler.HandlerType.Invalid)
        {
            if (currentHandlerType != BaseHandler.HandlerType.Invalid)
            {
                BaseHandler handler = GetHandler(currentHandlerType);
                if (handler != null)
                {
                    preHandlerType = currentHandlerType;
                    handler.OnExist();
                }
            }
            BaseHandler newhandler = GetHandler(handType);
            // If the requested instance is null, currentHandlerType is not changed. It can then
            // still name a handler that has just been exited.
            if (newhandler != null)
            {
                currentHandlerType = handType;
                newhandler.OnEnter();
            }
        }
    }

    public BaseHandler GetHandler(BaseHandler.HandlerType handlerType)
    {
        BaseHandler ret = null;
        switch (handlerType)
        {
            case BaseHandler.HandlerType.LoginHandler:
                ret = LoginHandler.Instance;
                break;
            case BaseHandler.HandlerType.CreateRoleHandler:
                ret = CreateRoleHandler.Instance;
                break;
            case BaseHandler.HandlerType.MainMenuHandler:
                ret = MainMenuHandler.Instance;
                break;
            case BaseHandler.HandlerType.IngameHandler:
                ret = IngameHandler.Instance;
                break;
            default:
                break;
        }
        return ret;
    }
}
