/*
 * Declares six status outcomes, from Failure at 0 through Optional at 5.
 */
namespace NodeCanvas {

	public enum Status {
		Failure,
		Success,
		Running,
		Resting,
		Error,
		Optional
	}
}
