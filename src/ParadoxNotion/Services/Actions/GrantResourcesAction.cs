/*
 * Rewards the player's resource manager with a configured amount and always ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace ParadoxNotion.Services.Actions
{
	[ Category("Custom/Actions") ]
	public class GrantResourcesAction : ActionTask
	{
		public BBParameter<int> amount;

		protected override void OnExecute()
		{
			if (amount.value > 0)
			{
				PlayerContext playerContext = blackboard.GetVariable<PlayerContext>(Constants.VAR_PLAYER_CONTEXT).value;

				ResourceManager resourceManager = playerContext.ResourceManager;
				int amt = amount.value;
				// The one amount fills all three numeric arguments, so 50 becomes (50, 50, 50,
				// null). Amounts of 0 or less grant nothing.
				resourceManager.RewardResources(amt, amt, amt, null);
			}

			EndAction(true);
		}
	}
}
