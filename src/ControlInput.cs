/*
 * Base component with the swipe and hold fields shared by the input classes deriving from it.
 */
using UnityEngine;

public abstract class ControlInput: MonoBehaviour
{
    protected bool swiping;
    protected bool eventSent;
    protected Vector2 lastPosition;
    public float HoldTime;
    protected float HoldCounter;
    protected bool Holding;
}
