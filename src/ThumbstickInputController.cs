using UnityEngine;

public class ThumbstickInputController {
    /// <summary>
    /// Each time we drag the pointer, how far it has moved relative to the first point of the press
    /// will be divided by the height of the screen, and then multiplied with this value
    /// </summary>
    public float Sensitivity {
        get { return sensitivity; }
        set { sensitivity = value; }
    }

    /// <summary>
    /// If true, first point of press will always be where the pointer currently is
    /// </summary>
    public bool ResetPosEveryFrame { get; set; }

    /// <summary>
    /// If true, movement thumbstick events will be sent out
    /// </summary>
    public bool IsMoveInput { get; set; }

    private Vector3 firstPressPos;
    private Vector3 currentPressPos;
    private float sensitivity = 200.0f;

    /// <summary>
    /// Handles user input
    /// </summary>
    /// <param name="inputState">State of the screen press (started, dragged or released)</param>
    /// <param name="screenPosition">Current position of the pointer</param>
    /// <param name="dt">Delta time</param>
    public Vector3 HandleInput (InputState inputState, Vector2 screenPosition, float dt) {
        Vector3 dragCoordinates = Vector3.zero;
        switch(inputState) {
            case InputState.Pressed:
                // The press origin is kept here, so later drags measure against it until release
                // or a per-frame reset.
                firstPressPos = screenPosition;

                if(IsMoveInput) {
                    Context.Me.EventManager.SendEvent(EventId.MovementThumbstickPressed, (Vector3)screenPosition);
                }
                break;

            case InputState.Dragged:
                currentPressPos = screenPosition;
                dragCoordinates = currentPressPos - firstPressPos;
                // Dividing by screen height keeps the output the same for the same fraction of the
                // screen across resolutions.
                dragCoordinates *= Sensitivity / Screen.height;

                // With this on, each drag returns only the movement since the last frame rather
                // than the offset from the press.
                if(ResetPosEveryFrame)
                    firstPressPos = currentPressPos;

                if(IsMoveInput) {
                    Context.Me.EventManager.SendEvent(EventId.MovementThumbstickDragged, (Vector3)screenPosition);
                }

                break;

            case InputState.Released:
                // Pressed and Released frames always return zero, because only Dragged sets a
                // value.
                firstPressPos = Vector3.zero;

                if(IsMoveInput) {
                    Context.Me.EventManager.SendEvent(EventId.MovementThumbstickReleased, (Vector3)screenPosition);
                }
                break;
        }

        return dragCoordinates;
    }
}
