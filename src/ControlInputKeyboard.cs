/*
 * Turns arrow key presses into swipe events. On any frame where an arrow key goes down, it builds
 * a direction from the keys pressed that frame and raises one swipe for the dominant axis through
 * EventControl.
 */
using UnityEngine;

public class ControlInputKeyboard : ControlInput
{
    private void Update()
    {
        // GetKey is true on every frame the key is held, so this prints repeatedly.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            print("You Press anykey");
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow)
            || Input.GetKeyDown(KeyCode.RightArrow)
            || Input.GetKeyDown(KeyCode.UpArrow)
            || Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Left beats Right and Down beats Up within an axis. Pressing Left and Up on the same
            // frame gives (-1, 1).
            Vector2 dir = new Vector2(Input.GetKeyDown(KeyCode.LeftArrow) ? -1 : Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0,
                                      Input.GetKeyDown(KeyCode.DownArrow) ? -1 : Input.GetKeyDown(KeyCode.UpArrow) ? 1 : 0);
            if (dir.sqrMagnitude != 0)
            {
                // Only a strictly larger x picks Left or Right. So (-1, 1) goes to the vertical
                // branch and raises Up.
                if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                {
                    if (dir.x > 0)
                    {
                        
                        EventControl.CallSwipe(EventControl.SwipeDirection.Right);
                    }
                    else
                    {
                        EventControl.CallSwipe(EventControl.SwipeDirection.Left);
                    }
                }
                else if (dir.y > 0)
                {
                    EventControl.CallSwipe(EventControl.SwipeDirection.Up);
                }
                else
                {
                    EventControl.CallSwipe(EventControl.SwipeDirection.Down);
                }
            }
            else
            {
                // Not reached with arrow keys, as Left beats Right and Down beats Up; a zero vector
                // would count as Right, and clear the hold state when a hold time is set.
                if (!Holding)
                    EventControl.CallSwipe(EventControl.SwipeDirection.Right);                    
                else if (HoldTime > 0)
                {
                    EventControl.CallSwipe(EventControl.SwipeDirection.Right);
                    Holding = false;
                    HoldCounter = 0;
                }
            }
        }
    }

}
