/*
 * Holds the NodeCanvas BehaviourTreeOwner for an entity; its initialize and destroy steps do
 * nothing.
 */
using NodeCanvas.BehaviourTrees;

public class BehaviourTreeComponent : EntityComponentBase
{
	#region Member Variables

	public BehaviourTreeOwner BehaviourTreeOwner { get; set; }

	#endregion

	#region Init & Destroy

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	#endregion
}
