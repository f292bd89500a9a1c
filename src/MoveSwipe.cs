/*
 * Moves a 2D rigidbody by swipes. Each swipe direction adds an impulse of five times the vector,
 * with gravity on. A tap, or a touch held still while the body moves, stops it and turns gravity
 * off. With no touch on screen, gravity is restored every frame.
 */
using UnityEngine;

public class MoveSwipe : MonoBehaviour
{
    Rigidbody2D mRig;
    
    void Start ()
    {
        mRig = GetComponent<Rigidbody2D>();

        EventControl.SwipeDir += EventControl_SwipeDir;
        EventControl.Swipe += EventControl_Swipe;
        
    }

    void OnDestroy()
    {
        EventControl.SwipeDir -= EventControl_SwipeDir;
        EventControl.Swipe -= EventControl_Swipe;
    }

    void EventControl_SwipeDir(Vector2 value)
    {
        mRig.gravityScale = 1;
        mRig.AddForce(value * 5.0f, ForceMode2D.Impulse);
    }

    void EventControl_Swipe(EventControl.SwipeDirection value)
    {
        switch (value)
        {
            case EventControl.SwipeDirection.touch:
                mRig.velocity = Vector2.zero;
                mRig.gravityScale = 0;
                break;
            default:
                break;
        }
    }

    void Update ()
    {
        if (Input.touchCount > 0)
        {
            if (mRig.velocity.magnitude > 0 && Input.touches[0].phase == TouchPhase.Stationary )
            {
                mRig.velocity = Vector2.zero; 
                mRig.gravityScale = 0; 
            }

        }
        else
        {
            mRig.gravityScale = 1;    
        }       
    }
}
