/*
 * Declares small option enums: mouse buttons, collision and trigger phases, comparisons,
 * arithmetic operations, play directions and press types.
 */
namespace ParadoxNotion
{
	public enum ButtonKeys
	{
		Left,
		Right,
		Middle
	}

	public enum CollisionTypes
	{
		CollisionEnter,
		CollisionExit,
		CollisionStay
	}

	/// <summary>
	/// This is a two-value form that puts Failure and Success at 0 and 1, the same values they have
	/// in NodeCanvas.Status.
	/// </summary>
	public enum CompactStatus
	{
		Failure,
		Success
	}

	public enum CompareMethod
	{
		EqualTo,
		GreaterThan,
		LessThan,
		GreaterOrEqualTo,
		LessOrEqualTo
	}

	public enum MouseClickEvent
	{
		MouseDown,
		MouseUp
	}

	public enum MouseInteractionTypes
	{
		MouseEnter,
		MouseExit,
		MouseOver
	}

	public enum OperationMethod
	{
		Set,
		Add,
		Subtract,
		Multiply,
		Divide
	}

	public enum PlayDirections
	{
		Forward,
		Backward,
		Toggle
	}

	public enum PressTypes
	{
		Down,
		Up,
		Pressed
	}

	public enum TriggerTypes
	{
		TriggerEnter,
		TriggerExit,
		TriggerStay
	}
}
