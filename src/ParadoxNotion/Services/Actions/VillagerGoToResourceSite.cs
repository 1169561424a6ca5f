/*
 * Starts the villager toward its resource site and succeeds without waiting for arrival. A missing
 * or dead site also counts as success, so only an invalid villager fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerGoToResourceSite : ActionTask {
		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
				return;
			}

			// Get is called without a Has check, so the villager is expected to carry a
			// CharacterResourceComponent.
			var resourceSiteEntity = entity.Get<CharacterResourceComponent> ().ResourceSiteEntity;

			if (resourceSiteEntity == null || !EntityUtils.IsValidAndAlive (resourceSiteEntity)) {
				EndAction (true);
				return;
			}

			EntityUtils.MoveTowardsEntity(entity, resourceSiteEntity);

			EndAction (true);
		}
	}
}
