using UnityEngine;

/// <summary>
/// Handles user input while the camera follows the selected unit (first/third-person view). A
/// press on the left half of the screen is the movement thumbstick, a drag on the right half turns
/// and tilts the view, and a short press is a tap. On desktop the W, A, S and D keys also move, and
/// Left Ctrl, Left Alt and Backspace are the Fire1, Fire2 and Cancel buttons.
/// </summary>
public class FirstPersonViewInputComponent : InputComponentBase
{
    // time difference between press and release
    private const float TAP_THRESHOLD_TIME = 0.25f;
    // distance difference between press and release
    private const float TAP_THRESHOLD_DIST_RATIO = 0.1f;
    // A thumbstick drag of a tenth of the screen height is full speed.
    private const float MOVE_SENSITIVITY = 10.0f;

    private ThumbstickInputController moveThumbstick;
    private ThumbstickInputController aimThumbstick;

    private Vector3 tapPressedPos;
    private float tapTimer;
    private bool isTouchingScreen;
    private bool isPressOnMoveSide;

    public FirstPersonViewInputComponent()
    {
        moveThumbstick = new ThumbstickInputController();
        moveThumbstick.IsMoveInput = true;
        moveThumbstick.Sensitivity = MOVE_SENSITIVITY;

        // The look stick turns by what the pointer moved since the last frame.
        aimThumbstick = new ThumbstickInputController();
        aimThumbstick.ResetPosEveryFrame = true;
    }

    public override void DoUpdate(float dt)
    {
        if (!CanUpdate())
        {
            return;
        }

        bool isMouse = Utils.IsEditorOrNonMobilePlatform();
        Vector3 moveDirection = Vector3.zero;
        Vector3 aimDirection = Vector3.zero;

        if ((isMouse && Input.GetMouseButtonDown(0)) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // A press that starts over a UI button is left to the button.
            if (!Utils.IsMouseOverButton())
            {
                HandlePress(dt);
            }
        }
        else if (isTouchingScreen)
        {
            tapTimer += dt;

            if ((isMouse && Input.GetMouseButtonUp(0)) ||
                (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)))
            {
                HandleRelease(dt);
            }
            else
            {
                Vector3 drag = GetThumbstick().HandleInput(InputState.Dragged, Input.mousePosition, dt);
                if (isPressOnMoveSide)
                {
                    moveDirection = new Vector3(drag.x, 0.0f, drag.y);
                }
                else
                {
                    aimDirection = drag;
                }
            }
        }

        if (isMouse)
        {
            moveDirection += GetKeyboardMoveDirection();
        }

        if (moveDirection.sqrMagnitude > 1.0f)
        {
            moveDirection = moveDirection.normalized;
        }

        // Move runs every frame, so a released stick reports zero and the unit stops walking.
        PlayerManager playerManager = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager;
        playerManager.Move(moveDirection, dt);
        if (aimDirection != Vector3.zero)
        {
            playerManager.Aim(aimDirection, dt);
        }

        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            Context.Me.EventManager.SendEvent(EventId.ButtonUnityInputFire1Pressed);
        }
        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            Context.Me.EventManager.SendEvent(EventId.ButtonUnityInputFire2Pressed);
        }
        // Escape stays with InputManager (pause); Cancel leaves the close-up view.
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Context.Me.EventManager.SendEvent(EventId.ButtonUnityInputCancelPressed);
        }
    }

    private ThumbstickInputController GetThumbstick()
    {
        return isPressOnMoveSide ? moveThumbstick : aimThumbstick;
    }

    private void HandlePress(float dt)
    {
        // Input.mousePosition is used even for touch, since Unity maps the first touch onto it.
        tapPressedPos = Input.mousePosition;
        tapTimer = 0.0f;
        isTouchingScreen = true;
        isPressOnMoveSide = tapPressedPos.x < Screen.width * 0.5f;

        GetThumbstick().HandleInput(InputState.Pressed, tapPressedPos, dt);
    }

    private void HandleRelease(float dt)
    {
        Vector3 tapReleasedPos = Input.mousePosition;
        GetThumbstick().HandleInput(InputState.Released, tapReleasedPos, dt);

        // A short press that barely moved is a tap, as in the top-down view.
        float releasedRatio = (tapPressedPos - tapReleasedPos).magnitude / Screen.height;
        if (tapTimer < TAP_THRESHOLD_TIME && releasedRatio < TAP_THRESHOLD_DIST_RATIO)
        {
            TapHandler();
        }

        tapTimer = 0.0f;
        isTouchingScreen = false;
    }

    private Vector3 GetKeyboardMoveDirection()
    {
        Vector3 direction = Vector3.zero;
        if (Input.GetKey(KeyCode.W))
        {
            direction.z += 1.0f;
        }
        if (Input.GetKey(KeyCode.S))
        {
            direction.z -= 1.0f;
        }
        if (Input.GetKey(KeyCode.D))
        {
            direction.x += 1.0f;
        }
        if (Input.GetKey(KeyCode.A))
        {
            direction.x -= 1.0f;
        }
        return direction;
    }

    public override bool IsMoreThanOneTouchPresent()
    {
        return Input.touchCount > 1;
    }
}
