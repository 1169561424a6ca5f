/*
 * Sets the entity's destination to finalPos, which defaults to the origin, and succeeds at once
 * without waiting for arrival.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class StartMovingToVector3Action : ActionTask {
		public BBParameter<Vector3> finalPos = Vector3.zero;

		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			EntityUtils.SetDestination(entity, finalPos.value);
			EndAction (true);
		}
	}
}
