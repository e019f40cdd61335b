// Stand-in for the engine's Android activity class, as the native side sees it: not the engine.
// UnitySendMessage delivers the call on the engine's thread in the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target != null) target.SendMessage(methodName, message);
            });
        }
    }
}
