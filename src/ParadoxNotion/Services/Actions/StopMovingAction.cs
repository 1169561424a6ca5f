/*
 * Stops the blackboard entity's movement through EntityUtils and reports success in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class StopMovingAction : ActionTask {
		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			EntityUtils.StopMoving (entity);
			EndAction (true);
		}
	}
}
