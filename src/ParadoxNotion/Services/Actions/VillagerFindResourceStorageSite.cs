/*
 * Finds the team storage site that can hold the villager's carried resource type and lies closest
 * to the resource site, not to the villager. It stores that site on the villager's
 * CharacterResourceComponent. It succeeds even when nothing is found or the resource site is gone,
 * leaving any earlier storage site in place; only an invalid villager fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace ParadoxNotion.Services.Actions {
	[Category("Custom/Actions")]
	public class VillagerFindResourceStorageSite : ActionTask {
		protected override void OnExecute() {
			var entity = blackboard.GetEntity ();
			if (!EntityUtils.IsValid(entity)) {
				EndAction (false);
				return;
			}

			Entity finalStorageSiteEntity = null;
			var distance = float.PositiveInfinity;
			// Without a CharacterResourceComponent the type stays Nothing and the site stays null
			// before the check below.
			ResourceType resourceType = ResourceType.Nothing;

			Entity resourceSiteEntity = null;

			if (entity.Has<CharacterResourceComponent> ()) {
				resourceType = entity.Get<CharacterResourceComponent> ().ResourceType;
				resourceSiteEntity = entity.Get<CharacterResourceComponent> ().ResourceSiteEntity;
			}

			if (!EntityUtils.IsValidAndAlive (resourceSiteEntity)) {
				EndAction (true);
				return;
			}

			var team = Context.Me.TeamManager.GetTeam (entity.TeamId);
			if (team.EntityList != null) {
				for (int i = 0; i < team.EntityList.Count; ++i) {
					Entity storageSiteEntity = team.EntityList [i];

					if (!EntityUtils.CanStoreResourceOfType (storageSiteEntity, resourceType)) {
						continue;
					}

					// Squared distances order the same as real ones and skip the square root; on
					// ties the earlier list entry wins because of the strict less-than.
					var dist = (storageSiteEntity.Position - resourceSiteEntity.Position).sqrMagnitude;
					if (dist < distance) {
						distance = dist;
						finalStorageSiteEntity = storageSiteEntity;
					}
				}

				// Still null when no team entity can store this type, so the old assignment is
				// kept.
				if (finalStorageSiteEntity != null) {
					entity.Get<CharacterResourceComponent> ().SetResourceStorageSiteEntity (finalStorageSiteEntity);
				}
			}
			EndAction (true);
		}
	}
}
