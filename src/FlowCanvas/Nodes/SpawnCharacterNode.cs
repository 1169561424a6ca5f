/*
 * Spawns a character on the graph entity's team at a given position and rotation, exposes it on a
 * value output, then continues the flow. Optionally the new character receives the spawner's
 * manual target.
 */
using FlowCanvas;
using ParadoxNotion.Design;
using UnityEngine;

namespace FlowCanvas.Nodes
{
	[ Name("Spawn Character Own Team") ]
	[ Category("Custom/Actions") ]
	public class SpawnCharacterNode : FlowControlNode
	{
		private FlowOutput fOut;

		private ValueInput<string> characterId;
		private ValueInput<bool> cloneSetTarget;
		private ValueInput<Vector3> spawnPos;
		private ValueInput<Quaternion> spawnRot;

		/// <summary>
		/// Holds the last spawned character for the Entity output. It is reset to null at the start
		/// of each run, so an empty id leaves the output null.
		/// </summary>
		private Entity entity;

		protected override void RegisterPorts()
		{
			AddFlowInput("In", Process);

			characterId = AddValueInput<string>("Character Id");
			spawnPos = AddValueInput<Vector3>("Spawn Position");
			spawnRot = AddValueInput<Quaternion>("Spawn Rotation");
			cloneSetTarget = AddValueInput<bool>("Clone Own Target");

			AddValueOutput<Entity>("Entity", GetEntity);
			fOut = AddFlowOutput("Out");
		}

		private Entity GetEntity()
		{
			return entity;
		}

		private void Process(Flow f)
		{
			entity = null;
			if (false == string.IsNullOrEmpty(characterId.value)) {

				Entity thisEntity = graphBlackboard.GetEntity();

				entity = Context.Me.SpawnManager.SpawnCharacter(characterId.value, spawnPos.value, thisEntity.TeamId);
				entity.transform.rotation = spawnRot.value;
				if (cloneSetTarget.value)
				{
					// Passes the spawner's manual target to EntityUtils.TrySetManualTargetIfValid
					// for the new character.
					EntityUtils.TrySetManualTargetIfValid(entity, thisEntity.Get<TargetComponent>().ManualTarget);
				}
			}

			fOut.Call(f);
		}
	}
}
