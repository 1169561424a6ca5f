/*
 * Base for components owned by an entity. It stores the owning Entity, binds to the parent
 * GameObject when added to a container, and offers IsSameEntity to test whether an event concerns
 * that entity.
 */
using UnityEngine;


public abstract class EntityComponentBase : GameComponentBase
{
	#region MemberVariables

	public Entity Entity { get; private set; }

	#endregion

	#region Main Methods

	public override void OnAddedToContainer (GameObject parentGO)
	{
		base.OnAddedToContainer (parentGO);
		SetGO (parentGO);
	}

	public void SetEntity (Entity entity)
	{
		Entity = entity;
	}

	protected bool IsSameEntity(GameEvent args)
	{
		// Null args, or args with no entity, never match.
		if (args == null)
			return false;
		
		Entity entity = args.Entity;
		return entity != null && entity == Entity;
	}

	#endregion

}
