using UnityEngine;

/// <summary>
/// Component for any entity in the game
/// </summary>
public class EntityComponent : EntityComponentBase
{
    #region Member Variables



	#endregion

	#region Main Methods

	public EntityComponent()
    {
    }
    
	/// <summary>
	/// Holds the entity's data object.
	/// </summary>
	public EntityVO VO { get; set; }
	#endregion
}
