/*
 * Exposes the gameplay manager's saved-game flag as a bool output; it depends on the global
 * context, not on the graph's entity.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Is Saved Game") ]
	[ Category("Custom/Queries") ]
	public class IsSavedGameNode : FlowControlNode
	{
		protected override void RegisterPorts()
		{
			AddValueOutput<bool>("Is Saved Game", GetValue);
		}

		private bool GetValue()
		{
			return Context.Me.GameplayManager.IsSavedGame;
		}
	}
}
