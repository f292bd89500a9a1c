using UnityEngine;

public class ControlInputJoy : ControlInput
{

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
        // Fires every frame while the stick is off centre, so holding it sends the same swipe
        // repeatedly.
        if (dir.sqrMagnitude != 0)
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
