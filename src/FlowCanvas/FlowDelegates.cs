/*
 * Declares a delegate that takes a Flow, and a generic parameterless delegate that returns a
 * value.
 */
using UnityEngine;

namespace FlowCanvas
{
	public delegate void FlowHandler(Flow f);

	[ParadoxNotion.Design.SpoofAOT]
	public delegate T ValueHandler<T>();
}
