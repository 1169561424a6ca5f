/*
 * Links a pet to its owner entity: when the owner dies the pet dies too, and when the pet itself
 * dies the link is cleared.
 */
using UnityEngine;
public class PetFollowerComponent : EntityComponentBase
{
	public Entity PetOwnerEntity
	{
		get;
		private set;
	}

	public override void Initialize()
	{
		SetOwner(null);
	}

	public override void RegisterEvents()
	{
		this.ObserveEvent (EventId.EntityDied);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch(eventId)
		{
			case EventId.EntityDied:
				if (args.Entity != null && args.Entity == PetOwnerEntity)
				{
					SetOwner (null);
					// The link is cleared before Die so the pet's own EntityDied event finds no
					// owner left to match.
					Entity.Get<HealthComponent> ().Die ();// When owner dies, pet dies too
				}
				else if (args.Entity != null && args.Entity == Entity)
				{
					SetOwner (null); 
				}
				
				break;
		}
	}

	public void SetOwner(Entity owner)
	{
		PetOwnerEntity = owner;
	}
}
