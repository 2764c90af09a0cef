/*
 * Dispatcher for the whole process, created on first access, that passes each message to every
 * registered handler through one multicast delegate.
 */
namespace SelriRex
{
    public class MessageDispatcher
    {
        private static MessageDispatcher mInstance = null;

        private MessageHandler mHandler = null;

        public MessageDispatcher()
        {
        }

        public static MessageDispatcher Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MessageDispatcher();
                }
                return mInstance;
            }
        }

        public void RegisterHandler(MessageHandler handler)
        {
            // Registering the same handler twice makes it run twice per dispatch; each unregister
            // removes one registration.
            if (mHandler == null)
            {
                mHandler = handler;
            }
            else
            {
                mHandler += handler;
            }
        }

        public void UnregisterHandler(MessageHandler handler)
        {
            if (mHandler != null)
            {
                mHandler -= handler;
            }
        }

        public void Dispatch(Message msg)
        {
            // When no handlers are left the delegate is null, so messages are dropped.
            if (mHandler != null)
            {
                mHandler(msg);
            }
        }
    }
}
