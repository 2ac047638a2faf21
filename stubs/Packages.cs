// Plain stand-ins for the bought and third-party packages the scripts use: the on-screen joystick,
// the behaviour tree and the analytics service, with only their called members.
using UnityEngine;

// The on-screen joystick; the example sets its position from the user's input.
public class Joystick : MonoBehaviour
{
    public Vector2 position;
}

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : Behaviour { }
}

namespace GameAnalyticsSDK
{
    // The analytics service: an event is logged, not sent.
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("Analytics " + eventName);
    }
}
