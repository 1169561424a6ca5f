/*
 * Declares read-write strings that hold a missing type name and a recovery state.
 */
namespace ParadoxNotion.Serialization
{

	public interface IMissingRecoverable
	{
		string missingType { get; set; }
		string recoveryState { get; set; }
	}
}
