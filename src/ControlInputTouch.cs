using UnityEngine;

public class ControlInputTouch : ControlInput
{
    private Vector3 fp;   //First Touch position
    private Vector3 lp;   //Last Touch position
    private float dragDistanceX;  //minimum distance for a swipe to be registered
    private float dragDistanceY;

    private void Start()
    {
        // The threshold is 0.1% of the screen size, e.g. 1.92 px on a 1920 px height.
        dragDistanceY = Screen.height * 0.1f / 100f;
        dragDistanceX = Screen.width * 0.1f / 100f;
    }

    void Update()
    {
        // Only the first touch is tracked; further fingers are ignored.
        if (Input.touches.Length == 0)
            return;
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            fp = touch.position;
            lp = touch.position;
        }
        if (touch.phase == TouchPhase.Ended)
        {
            lp = touch.position;  //last touch position
            // A movement beyond the drag distance on either axis is a swipe; a shorter one is a tap.
            if (Mathf.Abs(lp.x - fp.x) > dragDistanceX ||
                Mathf.Abs(lp.y - fp.y) > dragDistanceY)
            {
                EventControl.CallSwipeDir(new Vector2(lp.x - fp.x, lp.y - fp.y).normalized);
                // Equal horizontal and vertical movement falls to the vertical branch.
                if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                {
                    if (lp.x > fp.x)
                    {
                        Debug.Log("==>");
                        EventControl.CallSwipe(EventControl.SwipeDirection.Right);
                    }
                    else
                    {
                        Debug.Log("<==");
                        EventControl.CallSwipe(EventControl.SwipeDirection.Left);
                    }
                }
                else
                {
                    if (lp.y > fp.y)
                    {
                        Debug.Log("^^^");
                        EventControl.CallSwipe(EventControl.SwipeDirection.Up);
                    }
                    else
                    {
                        Debug.Log("vvv");
                        EventControl.CallSwipe(EventControl.SwipeDirection.Down);
                    }
                }
            }
            else
            {
                Debug.Log("Tap");
                EventControl.CallSwipe(EventControl.SwipeDirection.touch);
            }
        }
    }
}
