/*
 * Declares three member serialization modes: opt-in, opt-out and default.
 */
namespace ParadoxNotion.Serialization.FullSerializer
{

	public enum fsMemberSerialization
	{
		OptIn,
		OptOut,
		Default
	}
}
