// Stand-in for the phone's Java side of the Unity player (com.unity3d.player.UnityPlayer): the
// current activity that the game's AndroidJavaClass calls reach, and UnitySendMessage, which hands a
// Java callback to a GameObject by name on a later frame, as the player does on the main thread.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayer currentActivity = new UnityPlayer();

        private static readonly Queue<string[]> pending = new Queue<string[]>();

        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            lock (pending)
            {
                pending.Enqueue(new[] { gameObject, methodName, message });
            }
            if (MessagePump.instance == null)
            {
                GameObject pump = new GameObject("UnitySendMessage");
                Object.DontDestroyOnLoad(pump);
                MessagePump.instance = pump.AddComponent<MessagePump>();
            }
        }

        // The activity's own login and purchase entries: the platform's accounts and shop are not
        // here, so the activity answers nothing (the game defines no receiver for them either).
        public void OnAutoLogin() { Debug.Log("UnityPlayer: OnAutoLogin (no platform login here)"); }
        public void OnLoginQQ() { Debug.Log("UnityPlayer: OnLoginQQ (no platform login here)"); }
        public void OnLoginWeiXin() { Debug.Log("UnityPlayer: OnLoginWeiXin (no platform login here)"); }
        public void OnBuyGameCoinWithCount(int count) { Debug.Log("UnityPlayer: OnBuyGameCoinWithCount " + count + " (no platform shop here)"); }
        public void GetSelfInformation() { Debug.Log("UnityPlayer: GetSelfInformation (no platform account here)"); }

        internal class MessagePump : MonoBehaviour
        {
            internal static MessagePump instance;

            void Update()
            {
                while (true)
                {
                    string[] m;
                    lock (pending)
                    {
                        if (pending.Count == 0) return;
                        m = pending.Dequeue();
                    }
                    GameObject target = GameObject.Find(m[0]);
                    if (target != null)
                        target.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
                    else
                        Debug.LogWarning("UnitySendMessage: no GameObject named " + m[0]);
                }
            }
        }
    }
}
