/*
 * Moves a vertical container with mouse or touch drags and snaps it on release. Update reads the
 * input phase, applies vertical drag steps to UpwardTransform once the drag is far enough, and on
 * release tweens UpwardTween to the value from ShopWin's active vertical helper. It reads the same
 * input as ShopScroll but keeps its own state. (200,200,200) means no position.
 */
using UnityEngine;

public class UpwardScroll : MonoBehaviour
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
        TouchDeltaDrag = Vector3.one * 200f,
        deltaPos = Vector3.one * 200f;

    private Vector2 InputPosition;
    private UserAction UserBehavior;
    private Ray rayTraced;
    private RaycastHit2D hit2d;

    //POSITION LIMIT
    public Vector3 MinimumCharPosition, MaximumCharPostion;
    public Transform UpwardTransform;
    public TweenPosition UpwardTween;
    public ShopWin myWin;

    // Update is called once per frame
    void Update()
    {

        #region USER INPUT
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

        #region MOVE SCROLL 

        switch (UserBehavior)
        {
            case UserAction.UA_TOUCHED:

                TouchBeganPos = InputPosition;
                // Unlike ShopScroll, the drag point is seeded here too, so the first drag frame
                // already has a real previous position.
                TouchDragPos = InputPosition;

                break;

            case UserAction.UA_DRAGGED:

                // TouchDeltaDrag holds the previous frame's point while TouchBeganPos stays at the
                // touch start. The threshold therefore uses the total drag, and the movement uses
                // the per-frame step.
                TouchDeltaDrag = TouchDragPos;

                TouchDragPos = InputPosition;

                #region POSITION CALCULATE
                if (TouchBeganPos != (Vector3.one * 200f))
                {



                    deltaPos = TouchBeganPos - TouchDragPos;

                    // A drag under 25 units vertically from the start moves nothing: from y 100 to
                    // y 120 gives 20, so the return ends Update for this frame. At y 130 after
                    // 120, the step 120 - 130 = -10 is negated and adds 10 to y.
                    if (deltaPos == (Vector3.one * 200) || Mathf.Abs(deltaPos.y) < 25f)
                    {
                        return;
                    }


                    //passes the value to transform  
                    deltaPos = TouchDeltaDrag - TouchDragPos;
                    deltaPos = -deltaPos;

                    Vector3 Position = UpwardTransform.transform.localPosition;
                    Position.y += deltaPos.y;

                    UpwardTransform.localPosition = Position;



                }



                #endregion




                break;

            case UserAction.UA_DROPED:
                // The sentinels make the next touch start fresh. INACTIVE keeps the snap tween
                // from restarting every frame.
                TouchBeganPos = Vector3.one * 200f;
                TouchDragPos = Vector3.one * 200f;
                deltaPos = Vector3.one * 200f;

                // The helper's centered value is the y target, and x is forced to 0.
                float target_y = myWin.mC_ActiveHelperScroll.CenteredPosition;
                Vector3 target = new Vector3(0f, target_y, 0f);

                //SET THE TWEEN , ROUND MOVEMENT
                UpwardTween.from = UpwardTween.transform.localPosition;
                UpwardTween.to = target;

                // Restarting from the current position makes the snap begin where the drag
                // stopped, even if an earlier tween was still running.
                UpwardTween.ResetToBeginning();
                UpwardTween.PlayForward();

                UserBehavior = UserAction.UA_INACTIVE;
                break;
            default:

                break;
        }

        #endregion
    }
}
