/*
 * Each frame, touch and mouse input is turned into began, moved and ended events on
 * PlayScene.instance, with each contact tagged by a slot index and the position where it began.
 * Touches use slots 0 to maxFingers-1 and the mouse uses slot maxFingers. A timer refreshes the
 * stored previous positions every 0.2 seconds. Update also tilts Physics.gravity from the
 * accelerometer, and the static setters turn touch handling and tilt gravity on or off.
 */
using UnityEngine;

public class PlaySceneController : MonoBehaviour {
	public bool ENABLE_MOUSE;

	protected Vector3[] touchBeganPositions;
	protected Vector3[] previousTouchPositions;
	private float prevPositionTimer;
	private float PREVIOUS_POSITION_DELTA = 0.2f;//generates previous touch positions every 200ms

	public static int maxFingers = 6;
	private static bool touchEnabled = true;
	private static bool useGravity = true;
	private static float GRAVITY_FORCE = 9.8f;
	
	void Start () {
		// The one extra slot at index maxFingers holds the mouse, so fingers and mouse never share
		// a slot.
		touchBeganPositions = new Vector3[maxFingers + 1];
		previousTouchPositions = new Vector3[maxFingers + 1];
		
		if (Application.isEditor)
		{
			ENABLE_MOUSE = true;
		}
	}

	void Update () {
		TouchesUpdate ();
		
		// TouchesUpdate has already read the timer this frame, so a refresh happens on the first
		// frame at or below zero.
		if (prevPositionTimer >= 0) {
			prevPositionTimer -= Time.deltaTime;
		}

		if (useGravity) {
			float pitch = -1 * Input.acceleration.x;
			float roll = Input.acceleration.y;

			// Example: an acceleration of (-0.5, 0.3) gives pitch 0.5, so roll flips to -0.3 and
			// the sideways gravity is 0.3 × 9.8 / 8 ≈ 0.37.
			if (pitch > 0) {
				roll *= -1;
			}
			
			
			Physics.gravity = new Vector3 (-roll * GRAVITY_FORCE / 8
			                               , -GRAVITY_FORCE
			                               ,  0);
		}
	}
	
	protected void TouchesUpdate () {
		bool genPreviousPositions = false;
		if (prevPositionTimer <= 0) {
			genPreviousPositions = true;
			prevPositionTimer = PREVIOUS_POSITION_DELTA;
		}
		
		int touchCount = Input.touchCount;
		// Touches past the sixth are ignored for this frame.
		if (touchCount > maxFingers) touchCount = maxFingers;
		
		if (!touchEnabled)
			touchCount = 0;
		
		for (int i = 0; i < touchCount; ++i)//touches
		{
			// After any touch is seen, mouse input stays off for the rest of the run.
			ENABLE_MOUSE = false;
			
			Touch touch = Input.GetTouch(i);
			int iTouchIndex = touch.fingerId;
			// fingerIds that differ by maxFingers, such as 0 and 6, share a slot.
			iTouchIndex %= maxFingers;
			
			Vector3 touchPos = touch.position;
			
			if (touch.phase == TouchPhase.Began) {
				touchBeganPositions[iTouchIndex] = touchPos;
				TouchBegan(iTouchIndex, touchPos);
				
				previousTouchPositions[iTouchIndex] = touchPos;
			} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				if (genPreviousPositions && iTouchIndex < previousTouchPositions.Length) {
					previousTouchPositions[iTouchIndex] = touchPos;
				}
				
				TouchMoved (iTouchIndex, touchPos);
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				TouchEnded (iTouchIndex, touchPos);
			}
		}
		
		//mouse
		if (ENABLE_MOUSE && touchEnabled)
		{
			int iTouchIndex = maxFingers;
			Vector3 touchPos = Input.mousePosition;
			if( Input.GetMouseButtonDown( 0 ) )	// just pressed
			{
				touchBeganPositions[iTouchIndex] = touchPos;
				TouchBegan(iTouchIndex, touchPos);
				
				previousTouchPositions[iTouchIndex] = touchPos;
			}
			else if( Input.GetMouseButton( 0 ) )	// held
			{
				if (genPreviousPositions)
				{
					previousTouchPositions[iTouchIndex] = touchPos;
				}
				
				TouchMoved(iTouchIndex, touchPos);
			}
			else if( Input.GetMouseButtonUp( 0 ) )	// just released
			{
				TouchEnded(iTouchIndex, touchPos);
			}
		}
	}

	protected void TouchBegan (int iTouchIndex, Vector3 iTouchPosition) {
		PlayScene.instance.TouchBegan (iTouchIndex, iTouchPosition);
	}
	
	protected void TouchMoved (int iTouchIndex, Vector3 iTouchPosition) {
		if (iTouchIndex < touchBeganPositions.Length)
			PlayScene.instance.TouchMoved (iTouchIndex, touchBeganPositions[iTouchIndex], iTouchPosition);		
	}
	
	protected void TouchEnded (int iTouchIndex, Vector3 iTouchPosition) {
		if (iTouchIndex < touchBeganPositions.Length)
			PlayScene.instance.TouchEnded (iTouchIndex, touchBeganPositions[iTouchIndex], iTouchPosition);			
	}

	public static void SetTouchEnabled (bool iEnable) {
		touchEnabled = iEnable;
		
		MonoBehaviour.print("GH: Set touch enabled:" + iEnable);
	}
	
	public static void SetGravity (float gravity)
	{
		// Zero turns tilt off and clears gravity. Any other value sets the magnitude that Update
		// uses every frame.
		if (gravity == 0)
		{
			//disable gravity
			useGravity = false;
			GRAVITY_FORCE = gravity;
			Physics.gravity = Vector3.zero;
		}
		else
		{
			useGravity = true;
			GRAVITY_FORCE = gravity;
			
		}
	}
}
