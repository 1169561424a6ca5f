/*
 * Turns mouse and touch input into taps and camera moves for the top-down view. Each DoUpdate
 * tracks a press until its release, and a release that is short in both time and distance calls
 * the tap handler. It then counts the touches: one touch pans from last frame's position, two
 * touches pan and zoom together, and none clears the stored positions. In the editor or on
 * desktop, the left mouse button acts as the first touch, holding LeftAlt adds a simulated second
 * touch, and the mouse wheel zooms.
 */
using UnityEngine;

/// <summary>
/// Handles user input while the camera is in top-down view (top-down game play)
/// </summary>
public class TopDownViewInputComponent : InputComponentBase {
    /// <summary>
    /// While LeftAlt is held, this fixed point at the screen origin stands in for the second
    /// finger, so moving the mouse changes the two-touch distance the way a pinch would.
    /// </summary>
    private Vector2 simulatedSecondTouch;
    private bool isSimulatedSecondTouchPresent;

    private const float TAP_DRAG_SENSITIVITY    = 0.008f;

    // time difference between press and release
    private const float TAP_THRESHOLD_TIME      = 0.25f;
    // distance difference between press and release
    private const float TAP_THRESHOLD_DIST_RATIO= 0.1f;

    // where screen was tapped
    private Vector3 tapPressedPos;
    private Vector3 tapDragStartedPos;
    private Vector3 tapReleasedPos;
    private float tapTimer;

    // touch variables
    private bool isTouchingScreen;
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    /// <summary>
    /// Stores last frame's positions. Both are null when nothing is tracked, only the first is set
    /// during a one-touch pan, and both are set during a two-touch gesture.
    /// </summary>
    private Vector2?[] oldTouchPositions = new Vector2?[2];

    public TopDownViewInputComponent () {

    }

    public override void Initialize () {

    }

    private bool IsEditorOrNonMobilePlatform () {
        return Utils.IsEditorOrNonMobilePlatform ();
    }

    public override void DoUpdate (float dt) {
        if(!CanUpdate ()) {
            return;
        }

        if(IsEditorOrNonMobilePlatform ()) {
            if(Input.GetKeyDown(KeyCode.LeftAlt)) {
                simulatedSecondTouch = Vector2.zero;
                isSimulatedSecondTouchPresent = true;
            }
            else {
                isSimulatedSecondTouchPresent = Input.GetKey(KeyCode.LeftAlt);
            }

            // The mouse wheel zooms: turning it forward makes the view smaller, that is zooms in.
            if(Input.mouseScrollDelta.y != 0.0f) {
                Context.Me.CameraManager.Zoom(-Input.mouseScrollDelta.y * DebugEngine.Instance.standaloneZoomAmountMouseWheel);
            }
        }

        bool toUnregister = false;

        // handle first touch
        if((IsEditorOrNonMobilePlatform() && Input.GetMouseButtonDown(0)) ||
            Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
            // A press that starts over a UI button never reaches HandlePress, so isTouchingScreen
            // is not set, and the drag neither pans nor can become a tap.
            if(!Utils.IsMouseOverButton()) {
                HandlePress();
            }
        }
        else {
            if(isTouchingScreen) {
                tapTimer += dt;

                if((IsEditorOrNonMobilePlatform() && Input.GetMouseButtonUp(0)) ||
                    Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) {
                    toUnregister = HandleRelease();
                }
            }
        }

        // handle touch cancel
        if(Input.touchCount > 0) {
            if(Input.GetTouch(0).phase == TouchPhase.Canceled)
                HandleTouchCancel();
        }

        // On the release frame of a tap, a touch can still be counted, so toUnregister forces the
        // reset anyway.
        if(IsNoTouchPresent() || toUnregister) {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        } else if(IsOnlyOneTouchPresent()) {
            // Reseed and skip panning when nothing is stored or when the previous frame had two
            // touches; otherwise the first pan would jump from a stale or unrelated position.
            if(!oldTouchPositions[0].HasValue || oldTouchPositions[1].HasValue) {
                oldTouchPositions[0] = GetFirstTouchPosition();
                oldTouchPositions[1] = null;

                return;
            }

            Vector2 firstTouchPosition = GetFirstTouchPosition();
            if(isTouchingScreen) {
                Context.Me.CameraManager.Pan(oldTouchPositions[0].Value, firstTouchPosition);
            }

            oldTouchPositions[0] = firstTouchPosition;
        } else {
            // The first frame with two touches only records positions, vector and distance.
            // PanAndZoom starts on the next frame, once there is a previous state to compare
            // against.
            if(!oldTouchPositions[1].HasValue) {
                oldTouchPositions[0] = GetFirstTouchPosition();
                oldTouchPositions[1] = GetSecondTouchPosition();
                oldTouchVector = oldTouchPositions[0].Value - oldTouchPositions[1].Value;
                oldTouchDistance = oldTouchVector.magnitude;

                return;
            }

            Vector2[] newTouchPositions = new Vector2[] { GetFirstTouchPosition(), GetSecondTouchPosition() };
            Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
            float newTouchDistance = newTouchVector.magnitude;

            // The camera gets both the old and the new positions, distances and vectors and works
            // out the pan and zoom from how they changed. The new values then replace the stored
            // ones.
            Context.Me.CameraManager.PanAndZoom(oldTouchPositions[0].Value, oldTouchPositions[1].Value, newTouchPositions[0], newTouchPositions[1], oldTouchDistance, newTouchDistance, oldTouchVector, newTouchVector);

            oldTouchPositions[0] = newTouchPositions[0];
            oldTouchPositions[1] = newTouchPositions[1];
            oldTouchVector = newTouchVector;
            oldTouchDistance = newTouchDistance;
        }
    }

    /// <summary>
    /// Handler for touch down
    /// </summary>
    private void HandlePress () {
        tapPressedPos = Input.mousePosition;
        tapDragStartedPos = tapPressedPos;
        tapReleasedPos = tapPressedPos;
        tapTimer = 0.0f;

        isTouchingScreen = true;
    }

    /// <summary>
    /// Handler for drag
    /// </summary>
    private void HandleDrag () {
        Vector3 currentPos = Input.mousePosition;

        // register as a drag only if the timer is beyond threshold time
        if(tapTimer >= TAP_THRESHOLD_TIME) {
            Vector3 delta = tapDragStartedPos - currentPos;
            delta = delta.normalized * Screen.dpi * TAP_DRAG_SENSITIVITY;
        }

        tapDragStartedPos = currentPos;
    }

    /// <summary>
    /// Handler for release
    /// </summary>
    private bool HandleRelease () {
        bool toUnregister = false;
        tapReleasedPos = Input.mousePosition;
        // Dividing by the screen height makes the test independent of resolution. On a
        // 1080-pixel-tall screen, a 50-pixel move gives about 0.046, which is under 0.1, so it is
        // a tap if released within 0.25 seconds. A 120-pixel move gives about 0.11 and is not a
        // tap.
        float releasedRatio  = (tapPressedPos - tapReleasedPos).magnitude / Screen.height;

        // register as a release only if:
        // - within threshold time
        // - threshold distance
        if(tapTimer < TAP_THRESHOLD_TIME && releasedRatio < TAP_THRESHOLD_DIST_RATIO) {
            // tap
            toUnregister = true;
            TapHandler();
        }

        tapTimer = 0.0f;
        isTouchingScreen = false;

        return toUnregister;
    }

    /// <summary>
    /// Handler for touch cancel
    /// </summary>
    private void HandleTouchCancel () {
        // A cancelled touch ends the press without a tap, and clearing isTouchingScreen stops
        // later frames from timing or panning it.
        tapPressedPos = Vector2.zero;
        tapDragStartedPos = tapPressedPos;
        tapReleasedPos = tapPressedPos;
        tapTimer = 0.0f;

        isTouchingScreen = false;
    }

    public override bool IsNoTouchPresent () {
        return Input.touchCount == 0 && !IsMouseClickPresent();
    }

    public override bool IsOnlyOneTouchPresent () {
        // The mouse counts as one touch only while LeftAlt is not held. While it is held,
        // IsMoreThanOneTouchPresent reports the mouse plus the simulated point instead.
        return Input.touchCount == 1 || (IsMouseClickPresent() && !isSimulatedSecondTouchPresent);
    }

    public override bool IsMoreThanOneTouchPresent () {
        return Input.touchCount > 1 || (IsMouseClickPresent() && isSimulatedSecondTouchPresent);
    }

    private bool IsMouseClickPresent () {
        return IsEditorOrNonMobilePlatform() && Input.GetMouseButton(0);
    }

    private Vector2 GetFirstTouchPosition () {
        if(Input.touchCount > 0) {
            return Input.GetTouch(0).position;
        }

        if(IsEditorOrNonMobilePlatform()) {
            return Input.mousePosition;
        }

        Debug.LogError("Cannot find first touch!");
        return Vector2.zero;
    }

    private Vector2 GetSecondTouchPosition () {
        if(Input.touchCount > 1) {
            return Input.GetTouch(1).position;
        }

        if(IsEditorOrNonMobilePlatform()) {
            return simulatedSecondTouch;
        }

        Debug.LogError("Cannot find second touch!");
        return Vector2.zero;
    }
}
