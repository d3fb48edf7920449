/*
 * Reads a mouse press and release as one gesture and exposes it as a SwipeDirection flag, reached
 * through a static instance that is set in Start.
 */
using UnityEngine;
using System;

public class SwipeManager : MonoBehaviour
{
    static SwipeManager instance;

    Vector3 _TouchPosition;

    float _SwipeResistanceX = 100F;
    float _SwipeResistanceY = 100F;
    

    public static SwipeManager Instance
    {
        get
        {
            return instance;
        }
    }

    public SwipeDirection Direction
    {
        get;
        set;
    }

    // Use this for initialization
    void Start ()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update ()
    {
        // Cleared every frame, so a gesture can be read only during the frame in which the button
        // is released.
        Direction = SwipeDirection.None;

        if (Input.GetMouseButtonDown(0))
        {
            _TouchPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Start minus end, so dragging right from x=100 to x=300 gives -200, which reads as
            // Right.
            Vector2 deltaSwipe = _TouchPosition - Input.mousePosition;

            // A release at the exact press point is a tap (Center), and horizontal movement past
            // 100 pixels takes precedence over vertical.
            if(Mathf.Abs(deltaSwipe.x) == 0 && Mathf.Abs(deltaSwipe.y) == 0){
                Direction |= SwipeDirection.Center;
            }else if (Mathf.Abs(deltaSwipe.x) > _SwipeResistanceX)
            {
                Direction |= (deltaSwipe.x < 0) ? SwipeDirection.Right : SwipeDirection.Left;
            }else if (Math.Abs (deltaSwipe.y) > _SwipeResistanceY) {
                Direction |= (deltaSwipe.y < 0) ? SwipeDirection.Up : SwipeDirection.Down;
            }
        }
    }

    public bool IsSwiping(SwipeDirection dir){
        // True only when every flag in dir is set.
        return (Direction & dir) == dir;
    }
}
