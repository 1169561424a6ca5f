using UnityEngine;
using System.Collections.Generic;
using System;

public class ResearchManager : ManagerBase, ISaveable
{
	private Dictionary<int, float> globalResearchDict; // key: ResearchType
	private List<int> researchList;
	private Dictionary<string, TagResearchObject> tagResearchDict;// this data is for units that use different units, ex siege shop that uses the catapult unit
	private List<string> tagsList;

	public readonly string[] RESEARCH_LIST = new string[] {
		"res_attackPower",
		"res_buildingHP",
		"res_unitSpeed",
		"res_maxResourceCap"
	};

	private HashSet<string> researchIdStatueSet;

	private class TagResearchObject
	{
		public Dictionary<int, float> ResearchDict;
		public List<int> ResearchList;

		public TagResearchObject()
		{
			ResearchDict = new Dictionary<int, float>();
			ResearchList = new List<int>();
		}
	}

	public ResearchManager()
	{
		globalResearchDict = new Dictionary<int, float>();
		researchList = new List<int>();

		foreach (var research in Enum.GetValues(typeof(ResearchType)))
		{
			int researchInt = (int)research;
			globalResearchDict.Add(researchInt, 0f);
			researchList.Add(researchInt);
		}
	}

	public override void Initialize()
	{
		for (int i = 0; i < researchList.Count; i++)
		{
			int researchInt = researchList[i];
			globalResearchDict[researchInt] = 0f;
		}

		researchIdStatueSet = new HashSet<string>();

		tagResearchDict = new Dictionary<string, TagResearchObject>();
		tagsList = new List<string>();
	}

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.ResearchCompleted);
		ObserveEvent(EventId.StatueResearchIdSet);
		ObserveEvent(EventId.EntityInitialized);
		ObserveEvent(EventId.EntityDied);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.ResearchCompleted:
				if (EntityUtils.IsValid(args.Entity) && args.Entity.Has<ResearchComponent>())
				{
					// Handle global research
					HandleResearchCompleted(args.Entity);
				}
				break;
			case EventId.StatueResearchIdSet:
				string researchId = args.StringValue;
				if (!researchIdStatueSet.Contains(researchId))
				{
					researchIdStatueSet.Add(researchId);
				}
				else
				{
#if !DEBUGZ
					Debug.LogErrorFormat("Multiple research structures built for research Id: {0}", researchId);
#endif
				}
				break;
			case EventId.EntityInitialized:
				if (args.Entity != null && Context.Me.GameplayManager.HasGameStarted())
				{
					HandleBuildingsCreatedDestroyed(args.Entity, true);
				}
				break;
			case EventId.EntityDied:
				if (args.Entity != null)
				{
					HandleBuildingsCreatedDestroyed(args.Entity, false);
				}
				break;
		}
	}

	private void HandleBuildingsCreatedDestroyed(Entity entity, bool isInitialized)
	{
		if (EntityUtils.IsBuilding(entity) && entity.TeamId == TeamID.Friendly)
		{
			BuildingComponent buildingComponent = entity.Get<BuildingComponent>();
			if (buildingComponent.BuildingType == BuildingType.Barracks)
			{
				float buffValue = isInitialized ? 0.1f : -0.1f;
				HandleResearchCompleted(ResearchType.IncreaseUnitAttack, buffValue);
				Context.Me.EventManager.SendEvent(EventId.BuildingBuffGranted, string.Format("barracks {0}: {2}{1} unit attack", !isInitialized ? "destroyed" : "created", Mathf.Abs(buffValue), buffValue > 0f ? "+" : "-"));
			}
			else if (buildingComponent.BuildingType == BuildingType.SiegeShop)
			{
				float buffValue = isInitialized ? 2f : -2f;
				HandleResearchCompleted(ResearchType.IncreaseUnitHealth, buffValue, Constants.ENTITY_TAG_SIEGE);
				Context.Me.EventManager.SendEvent(EventId.BuildingBuffGranted, string.Format("siege shop {0}: {2}{1} catapult health", !isInitialized ? "destroyed" : "created", Mathf.Abs(buffValue), buffValue > 0f ? "+" : "-"));
			}
			else if (buildingComponent.BuildingType == BuildingType.MageHouse)
			{
				float buffValue = isInitialized ? 2f : -2f;
				HandleResearchCompleted(ResearchType.IncreaseUnitHealth, buffValue, Constants.ENTITY_TAG_MAGE);
				Context.Me.EventManager.SendEvent(EventId.BuildingBuffGranted, string.Format("mage house {0}: {2}{1} mage health. {3}", !isInitialized ? "destroyed" : "created", Mathf.Abs(buffValue), buffValue > 0f ? "+" : "-", !isInitialized ? string.Empty : "kills enemies near village fire."));
			}
		}
	}

	public bool HasResearchAlreadyClaimedByAStatue(string researchId)
	{
		return researchIdStatueSet.Contains(researchId);
	}

	private void HandleResearchCompleted(Entity entity)
	{
		ResearchComponent researchComponent = entity.Get<ResearchComponent>();
		HandleResearchCompleted(researchComponent.ResearchType, researchComponent.BuffValue);
	}

	private void HandleResearchCompleted(ResearchType researchType, float buffValue, string tag = null)
	{
		bool hasFailed = false;
		EventId eventId = EventId.Nothing;

		switch (researchType)
		{
			case ResearchType.IncreaseUnitAttack:
				break;
			case ResearchType.IncreaseBuildingHitPoints:
				eventId = EventId.ResearchBuildingHitPointsCompleted;
				break;
			case ResearchType.IncreaseUnitSpeed:
				eventId = EventId.ResearchMovementSpeedCompleted;
				break;
			case ResearchType.IncreaseUnitHealth:
				eventId = EventId.ResearchIncreaseHealthCompleted;
				break;
			case ResearchType.IncreaseMaxResourceCap:
				eventId = EventId.ResearchMaxResourceCapCompleted;
				break;
			default:
				hasFailed = true;
#if !DEBUGZ
				Debug.LogErrorFormat("Research not found: {0}", researchType);
#endif
				break;
		}

		if (!hasFailed)
		{
			if (string.IsNullOrEmpty(tag))
			{
				globalResearchDict[(int)researchType] += buffValue;
			}
			else
			{
				AddTagSpecificResearch(researchType, buffValue, tag);
			}

			if (eventId != EventId.Nothing)
			{
				Context.Me.EventManager.SendEventString(eventId, tag);
			}
		}
	}

	private void AddTagSpecificResearch(ResearchType researchType, float buffValue, string tag)
	{
		if (string.IsNullOrEmpty(tag))
		{
#if !DEBUGZ
			Debug.LogErrorFormat("Tag is invalid for research type: {0}", new object[] { researchType });
#endif
			return;
		}

		TagResearchObject tagResearchObject = null;

		if (!tagResearchDict.ContainsKey(tag))
		{
			tagResearchObject = new TagResearchObject();
			tagResearchDict.Add(tag, tagResearchObject);
			tagsList.Add(tag);
		}

		tagResearchObject = tagResearchDict[tag];
		if (!tagResearchObject.ResearchDict.ContainsKey((int)researchType))
		{
			tagResearchObject.ResearchDict.Add((int)researchType, 0f);
			tagResearchObject.ResearchList.Add((int)researchType);
		}
		tagResearchObject.ResearchDict[(int)researchType] += buffValue;
	}

	public float GetGlobalResearchValue(ResearchType researchType, Entity entity)
	{
		float researchValue = 0f;

		if (entity != null && entity.TeamId == TeamID.Friendly)
		{
			bool entityHasTag = false;
			if (entity.Has<EntityComponent>())
			{
				EntityVO vo = entity.Get<EntityComponent>().VO;
				if (vo.Tags != null)
				{
					for (int i = 0; i < vo.Tags.Count; i++)
					{
						string tag = vo.Tags[i];
						if (tagResearchDict.ContainsKey(tag))
						{
							TagResearchObject tagResearchObject = tagResearchDict[tag];
							if (tagResearchObject.ResearchDict.ContainsKey((int)researchType))
							{
								researchValue += tagResearchObject.ResearchDict[(int)researchType];
							}
						}
					}
				}
			}

			researchValue += GetGlobalResearchValue(researchType);
		}

		return researchValue;
	}

	public float GetGlobalResearchValue(ResearchType researchType)
	{
		return globalResearchDict[(int)researchType];
	}

	public void Load(ES2Reader reader)
	{
		int researchCount = reader.Read<int>();
		for (int i = 0; i < researchCount; i++)
		{
			int researchType = reader.Read<int>();
			float buffValue = reader.Read<float>();
			globalResearchDict[researchType] = buffValue;
		}

		tagsList = new List<string>();
		tagResearchDict = new Dictionary<string, TagResearchObject>();
		int tagsCount = reader.Read<int>();
		for (int i = 0; i < tagsCount; i++)
		{
			string tag = reader.Read<string>();

			researchCount = reader.Read<int>();
			for (int j = 0; j < researchCount; j++)
			{
				int researchType = reader.Read<int>();
				float buffValue = reader.Read<float>();

				AddTagSpecificResearch((ResearchType)researchType, buffValue, tag);
			}
		}
	}

	public void Save(ES2Writer writer)
	{
		writer.Write<int>(researchList.Count);
		for (int i = 0; i < researchList.Count; i++)
		{
			int researchType = researchList[i];
			writer.Write<int>(researchType);
			writer.Write<float>(globalResearchDict[researchType]);
		}

		writer.Write<int>(tagsList.Count);
		for (int i = 0; i < tagsList.Count; i++)
		{
			string tag = tagsList[i];
			TagResearchObject tagResearchObject = tagResearchDict[tag];
			writer.Write<string>(tag);
			writer.Write<int>(tagResearchObject.ResearchList.Count);
			for (int j = 0; j < tagResearchObject.ResearchList.Count; j++)
			{
				int researchType = tagResearchObject.ResearchList[j];
				writer.Write<int>(researchType);
				writer.Write<float>(tagResearchObject.ResearchDict[researchType]);
			}
		}
	}
}
