using UnityEngine;

public class ControlInputJoy : ControlInput
{
    // The stick sends a swipe when pushed past this length, and must come back inside it before
    // it sends another.
    const float PushLength = 0.5f;
    bool pushed;

    private void Start()
    {
        string[] controls = Input.GetJoystickNames();

        foreach (string element in controls)
        {
            print(element);
        }
    }

    void Update()
    {
        print(Input.GetAxis("Horizontal"));
        Vector2 dir = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        // One swipe a push: a held stick, or one resting slightly off centre, sends no more.
        bool wasPushed = pushed;
        pushed = dir.sqrMagnitude > PushLength * PushLength;
        if (pushed && !wasPushed)
        {
            // The larger axis wins; on an exact diagonal tie the vertical branch is taken.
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
    }
}
