using UnityEngine;

public class EventControl : MonoBehaviour
{
    public delegate void ControlEvent(SwipeDirection value);
    public static event ControlEvent Swipe;
    /// <summary>
    /// Only Up, Down, Left, Right and touch are raised by the input classes here.
    /// </summary>
    public enum SwipeDirection { Up, UpRight, UpLeft, Down, Right, Left, touch , Hold, HoldTouchRelease }

    public delegate void ControlDirEvent(Vector2 value);
    public static event ControlDirEvent SwipeDir;

    public static void CallSwipe(SwipeDirection value)
    {
        // With no subscribers the call does nothing.
        if (Swipe != null)
            Swipe(value);        
    }

    public static void CallSwipeDir(Vector2 value)
    {
        if (SwipeDir != null)
            SwipeDir(value);
    }
}
