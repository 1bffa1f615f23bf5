/*
 * Turns mouse or touch input into horizontal drag steps for a shop row. Each frame Update records
 * the latest input phase and position, then sends per-frame deltas to ShopWin.UpdateScroll and
 * calls ShopWin.DropScroll on release. ShopWin enables only one of its two ShopScroll components
 * at a time, so only that one reads input. (200,200,200) means no position yet; input converts
 * from Vector2 with z 0, so only a reset produces it.
 */
using UnityEngine;

public class ShopScroll : MonoBehaviour
{
    private enum UserAction : int
    {
        UA_INACTIVE = 0,
        UA_TOUCHED = 1,
        UA_DRAGGED = 2,
        UA_DROPED = 3
    }
    public Vector3 TouchBeganPos = Vector3.one * 200f,
        TouchDragPos = Vector3.one * 200f,
        deltaPos = Vector3.one * 200f;
    
    private Vector2 InputPosition;
    private UserAction UserBehavior;
    private Ray rayTraced;
    private RaycastHit2D hit2d;

    //POSITION LIMIT
    public Vector3 MinimumCharPosition, MaximumCharPostion;
    

   
    public ShopWin myWind;
    public SELECTOR_TYPE myType;
    public TweenPosition mC_Tween;
    // Update is called once per frame
    void Update()
    {

        #region USER INPUT
        // The editors and the Windows player read the mouse; any other platform reads touches,
        // where the last touch in the list decides the state. With no new event, UserBehavior
        // keeps its value from the previous frame.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                InputPosition = Input.mousePosition;

                UserBehavior = UserAction.UA_TOUCHED;

            }
            else if (Input.GetMouseButton(0))
            {
                InputPosition = Input.mousePosition;

                UserBehavior = UserAction.UA_DRAGGED;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                UserBehavior = UserAction.UA_DROPED;
            }
        }
        else
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    InputPosition = touch.position;

                    UserBehavior = UserAction.UA_TOUCHED;
                }
                else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    InputPosition = touch.position;

                    UserBehavior = UserAction.UA_DRAGGED;
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    UserBehavior = UserAction.UA_DROPED;
                }
            }
        }
        #endregion

        #region MOVE RACKET 

        switch (UserBehavior)
        {
            case UserAction.UA_TOUCHED:

                TouchBeganPos = InputPosition;

                break;

            case UserAction.UA_DRAGGED:

                // Shifting the previous drag point into TouchBeganPos makes deltaPos a per-frame
                // step: previous x 120 and current x 110 give deltaPos.x 10. On the first drag
                // frame TouchDragPos still holds the sentinel, so nothing is sent.
                TouchBeganPos = TouchDragPos;

                TouchDragPos = InputPosition;

                #region POSITION CALCULATE
                if (TouchBeganPos != (Vector3.one * 200f))
                {



                    deltaPos = TouchBeganPos - TouchDragPos;

                    //passes the value to window  
                    myWind.UpdateScroll(deltaPos);



                }



                #endregion

                


                break;

            case UserAction.UA_DROPED:
                // The sentinels let the next drag start without a jump. INACTIVE stops DropScroll
                // from running again on later frames.
                TouchBeganPos = Vector3.one * 200f;
                TouchDragPos = Vector3.one * 200f;
                deltaPos = Vector3.one * 200f;

                myWind.DropScroll();

                UserBehavior = UserAction.UA_INACTIVE;
                break;
            default:

                break;
        }

        #endregion
    }
}
