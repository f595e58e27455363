/*
 * Turns mouse drags and touches into spin for the current SpinObject, and sends presses on game
 * objects elsewhere. Each frame UpdateSpin does nothing unless active is set. When active, it
 * first spins once for each touch that ended this frame, then handles the mouse. A press over UI
 * is ignored, a press on a 2D collider goes to ProcessGameObjectTouch, and any other press starts
 * a drag. While dragging, each frame's movement gives a speed and a side, and the start values are
 * then reset so the next frame measures only its own movement. SetSpinObject must be called before
 * input arrives, since mSpinObject is used without a check.
 */
using UnityEngine;

public class Controller : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared by any OnDestroy, so it refers to the last Controller that woke.
	/// </summary>
	public static Controller ins { get; private set; }

	/// <summary>
	/// Gate for UpdateSpin; while false, neither touches nor drags spin anything.
	/// </summary>
	[HideInInspector]
	public bool active;

	void Awake(){
		ins = this;
	}
	void OnDestroy(){
		ins = null;
	}

    private SpinObject mSpinObject;

	// Update is called once per frame
	void Update () {
		UpdateSpin();
	}

	public void SetSpinObject(SpinObject spinObject) {
		mSpinObject = spinObject;
	}


	/// <summary>
	/// During a drag, mStartTime, mStartPos and mStartMousePosition hold the previous frame's
	/// values, not the press, because every drag frame overwrites them.
	/// </summary>
	bool mStartedDrag;
	float mStartTime;
	float mTouchStartTime;
	Vector3 mStartPos;
    Vector3 mStartMousePosition;
	Vector3 powerDir;
	/// <summary>
	/// True when a touch ended this frame; it skips the drag spin for that frame.
	/// </summary>
	bool mHasTouchAction;

    public float maxPower = 6f;

	void UpdateSpin(){
		if( !active ) return;

		ProcessTouchToSpin();

        if (!mStartedDrag && Input.GetMouseButtonDown(0))
        {
            // A press over UI neither starts a drag nor reaches game objects.
            if( PUiCam.ins.IsUiTouch2D(Input.mousePosition) ) return;

            var col = PGameCam.ins.Touch2D(Input.mousePosition);
            // A press on a collider is handled as an object touch and never starts a drag.
            if ( col != null ) {
                //게임오브젝트가있음.
                ProcessGameObjectTouch(col);
                return;
            }

            //drag start
            mStartedDrag = true;
            mStartTime = Time.time;
            mTouchStartTime = Time.time;
            // The start point is kept as a screen fraction for speed and as a world point for the
            // spin side.
            mStartPos = ToRate(Input.mousePosition);
            mStartMousePosition = PGameCam.ins.cam.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (mStartedDrag && Input.GetMouseButtonUp(0))
        {
            //drag finish
            mStartedDrag = false;
        }
        else if (mStartedDrag)
        {
            if (!mHasTouchAction)
            {

                var cur = ToRate(Input.mousePosition);
                var curMousePos = PGameCam.ins.cam.ScreenToWorldPoint(Input.mousePosition);
                var curTime = Time.time;

                // Speed is screen-fraction distance per second, capped at maxPower: 0.05 of the
                // screen in 0.01 s gives 5, and 0.1 in 0.01 s gives 10, which is cut to 6.
                powerDir = cur - mStartPos;
                float spd = Mathf.Min(powerDir.magnitude / (curTime - mStartTime), maxPower);
                // A drag at speed 3 or more hides the hand guide.
                if (activeHandGuide && spd >= 3f)
                {
                    StopHandGuide();
                }


                // The sign of the spin comes from this frame's world-space movement relative to
                // the spin object.
                if (isSpinRight(mStartMousePosition, curMousePos, mSpinObject.position)) {
                    mSpinObject.Spin(spd);
                }
                else {
                    mSpinObject.Spin(-spd);
                }
            }

            // These are reset every frame, even when a touch skipped the spin, so the next speed
            // covers one frame only.
            mStartTime = Time.time;
            mStartPos = ToRate(Input.mousePosition);
            mStartMousePosition = PGameCam.ins.cam.ScreenToWorldPoint(Input.mousePosition);
		}
	}


    /// <summary>
    /// Returns true when the main direction is up with the end right of the ship, down with it
    /// left, left with it below, or right with it above. The main axis is the larger absolute
    /// delta, and ties count as vertical. Example: start (0,0), end (0.2,1), ship (-1,0): y wins,
    /// the move is Up, 0.2 is right of -1, so the result is true.
    /// </summary>
    private bool isSpinRight(Vector3 start, Vector3 end, Vector3 ship) {
        Dir firstDir = Dir.Down;
        Dir VerticalArea = Dir.Down;
        Dir HorizontalArea = Dir.Down;

        float x = Mathf.Abs(start.x - end.x);
        float y = Mathf.Abs(start.y - end.y);

        if (x > y) {       //x축방향 가속도가 생김
            if (start.x < end.x) {
                firstDir = Dir.Right;
            }
            else {
                firstDir = Dir.Left;
            }
        }
        else {      //y축방향 가속도가 생김
            if (start.y < end.y)
                firstDir = Dir.Up;
            else
                firstDir = Dir.Down;
        }
        // An end point exactly level with the ship counts as Right, and likewise as Up below.
        if (end.x < ship.x)
            HorizontalArea = Dir.Left;
        else
            HorizontalArea = Dir.Right;

        if (end.y < ship.y)
            VerticalArea = Dir.Down;
        else
            VerticalArea = Dir.Up;

        if (firstDir == Dir.Up) {
            if (HorizontalArea == Dir.Right)
                return true;
            return false;
        }
        else if (firstDir == Dir.Down) {
            if (HorizontalArea == Dir.Right)
                return false;
            return true;
        }
        else if (firstDir == Dir.Left) {
            if (VerticalArea == Dir.Down)
                return true;
            return false;
        }
        else if (firstDir == Dir.Right) {
            if (VerticalArea == Dir.Down)
                return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Converts pixels to screen fractions so speed does not depend on resolution: x 540 on a
    /// 1080-wide screen gives 0.5.
    /// </summary>
    Vector3 ToRate(Vector3 input){
		return new Vector3{
			x = input.x / Screen.width,
			y = input.y / Screen.height,
			z = 0
		};
	}

	/// <summary>
	/// Calls SpinByTouch once for each touch in the Ended phase, so two fingers lifting in one
	/// frame give two calls.
	/// </summary>
	void ProcessTouchToSpin(){
		mHasTouchAction = false;
		if (Input.touchCount > 0){
			for (int i = 0; i < Input.touchCount; i++){
				if( Input.touches[i].phase == TouchPhase.Ended ){
					mSpinObject.SpinByTouch();
					mHasTouchAction = true;
				}
			}
		}
	}

    /// <summary>
    /// Only colliders tagged Const.TAG_BIGSTAR act; other tags do nothing, but the press still does
    /// not start a drag.
    /// </summary>
    public void ProcessGameObjectTouch(Collider2D col) {
        switch (col.tag) {
            case Const.TAG_BIGSTAR:
                GameManager.ins.TouchMeteor();
                break;
        }
    }


    #region 펀칭가이드
    public bool activeHandGuide;

    /// <summary>
    /// Shows the object registered as handGuide until StopHandGuide runs; a fast drag also calls
    /// StopHandGuide.
    /// </summary>
    public void StartHandGuide() {
        activeHandGuide = true;
        //펀칭가이드 on
        PObjectHolder.Get("handGuide").SetActive(true);
    }
    public void StopHandGuide() {
        activeHandGuide = false;
        //펀칭가이드 off
        PObjectHolder.Get("handGuide").SetActive(false);
    }
    #endregion
}
