/*
 * Turns mouse or touch input into movement calls on the Ball in mC_Player. Update first folds the
 * frame's input into a single UserBehavior state and a position. It then passes either the
 * per-frame drag delta (UseDrag) or a fixed push of ±TouchForce, chosen by which half of the
 * screen is pressed.
 */
using UnityEngine;

public class WobbleInput : MonoBehaviour {

	private enum UserAction {
		UA_INACTIVE = 0,
		UA_TOUCHED,
		UA_DRAGGED,
		UA_DROPED
	};

	private Vector2 InputPosition;
	private Vector2 FirstPressPos;
	
	private UserAction UserBehavior;
	public Ball mC_Player;
	
	public Vector2 InputBeginTouch;
	public Vector2 InputDrag;
	public Vector2 InputPrevDrag;
	public Vector2 DeltaDrag;
	public Vector2 InputEndTouch;

	public bool UseDrag;
	public float TouchForce = 3f;

	public Vector2 TouchAgentsOffsets;
	public Vector2 TouchAgentZones = Vector2.one;
	private float HalfScreen;

	// Use this for initialization
	void Awake () {
		//calculas
		Vector2 VP = Camera.main.ViewportToScreenPoint( new Vector3( TouchAgentsOffsets.x, 0 ) );
		TouchAgentZones.x = VP.x;
		
		VP = Camera.main.ViewportToScreenPoint( new Vector3( TouchAgentsOffsets.y, 0 ) );
		TouchAgentZones.y = VP.x;

		// The object deactivates itself here, so Update runs only once it is activated again.
		gameObject.SetActive( false );
		HalfScreen = Screen.width / 2f;
		print (HalfScreen);
	}

	// Update is called once per frame
	void Update () {

		//Input flow
		if( Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer )
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
			InputPosition = Input.mousePosition;
			UserBehavior = UserAction.UA_TOUCHED;
			}
			else if( Input.GetMouseButton( 0 ) )
			{
			InputPosition = Input.mousePosition;
			UserBehavior = UserAction.UA_DRAGGED;
			}
			else if( Input.GetMouseButtonUp( 0 ) )
			{
			UserBehavior = UserAction.UA_DROPED;
			}
		}
		else
		{
		// With several touches, the last one in the array sets the state.
		foreach (Touch touch in Input.touches){            	
			if (touch.phase == TouchPhase.Began){
			    InputPosition = touch.position;
				UserBehavior = UserAction.UA_TOUCHED;
			}else{
				if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
				InputPosition = touch.position;
					UserBehavior = UserAction.UA_DRAGGED;
				}else{
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					UserBehavior = UserAction.UA_DROPED;
					}}
		}
		}
		}

		//Use drag or whole screen
		if( UseDrag )
		{
			switch( UserBehavior )
			{
				case UserAction.UA_TOUCHED:
					InputBeginTouch = InputPosition;
					// Setting the previous point to the touch point makes the first drag delta
					// start where the finger went down.
					InputPrevDrag = InputPosition;
					InputDrag = InputPosition;
				break;
				
				case UserAction.UA_DRAGGED:
					InputDrag = InputPosition;
					DeltaDrag = InputDrag - InputPrevDrag;
					InputPrevDrag = InputDrag;
				break;
				
				case UserAction.UA_DROPED:
					// Drag mode returns to inactive after a release. Whole-screen mode keeps the
					// dropped state until the next touch, which still stops movement because only
					// the dragged state moves the ball.
					UserBehavior = UserAction.UA_INACTIVE;
				break;
			}

			if( UserBehavior == UserAction.UA_DRAGGED )
				mC_Player.InputMovement( DeltaDrag );
		}
		else
		{
				if( UserBehavior == UserAction.UA_DRAGGED ){
					print (InputPosition.x);
					// Example: a width of 1080 gives HalfScreen 540; x 300 pushes by −TouchForce,
					// x 800 by +TouchForce, and exactly 540 does nothing.
					if(InputPosition.x < HalfScreen){
						mC_Player.InputMovement( -TouchForce );
					}
					else if(InputPosition.x > HalfScreen){
						mC_Player.InputMovement( TouchForce );
					}
				}
		}
	
	}
}
