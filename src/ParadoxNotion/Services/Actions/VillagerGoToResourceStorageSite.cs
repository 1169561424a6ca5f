/*
 * Starts the villager toward the storage site that VillagerFindResourceStorageSite records.
 * Success is reported at once, and also when no live storage site is set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerGoToResourceStorageSite : ActionTask {
		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
				return;
			}

			// As in the resource-site move, the component is read without checking that the
			// villager has one.
			var finalStorageSiteEntity = entity.Get<CharacterResourceComponent> ().ResourceStorageSiteEntity;

			if (finalStorageSiteEntity == null || !EntityUtils.IsValidAndAlive(finalStorageSiteEntity)) {
				EndAction (true);
				return;
			}

			EntityUtils.MoveTowardsEntity(entity, finalStorageSiteEntity);

			EndAction (true);
		}
	}
}
