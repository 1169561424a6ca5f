/*
 * Implementers expose a port count that can be read and written.
 */
using UnityEngine;

namespace FlowCanvas
{
	public interface IMultiPortNode
	{
		int portCount { get; set; }
	}
}
