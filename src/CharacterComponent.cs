/*
 * Stores a character's uid, data row, spawn point, character type and profession type;
 * ProfessionType starts as Nothing. Its EntityInitialized and EntityDied handlers only check
 * whether the event names this entity.
 */
using UnityEngine;

/// <summary>
/// Component for entities representing characters in game
/// </summary>
public class CharacterComponent : EntityComponentBase
{
	#region Member Variables

	public string CharacterUid { get; set; }
	/// <summary>
	/// Other components read this row for the hire cost, the hireable and capturable flags, and the
	/// base vision range.
	/// </summary>
	public EntityVO CharacterRow { get; set; }
	public Vector3 SpawnPoint { get; set; }
	public CharacterType CharacterType { get; private set; }
	public ProfessionType ProfessionType { get; private set; }

	#endregion

	#region Main Methods

	public CharacterComponent()
	{
		ProfessionType = ProfessionType.Nothing;
	}

	public void SetCharacterType(CharacterType type)
	{
		CharacterType = type;
	}

	public void SetProfessionType(ProfessionType type)
	{
		ProfessionType = type;
	}

	public override void RegisterEvents()
	{
		Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
	}

	public override void OnEvent (EventId eventid, GameEvent args)
	{
		switch (eventid)
		{
			case EventId.EntityInitialized:
				if (args.Entity != null && args.Entity == Entity)
				{
				}
				break;
			case EventId.EntityDied:
				if (args.Entity != null && args.Entity == Entity)
				{
				}
				break;
		}
	}

	#endregion
}
