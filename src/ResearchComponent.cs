/*
 * Holds one research item on an entity: its data loaded from a ResearchVO, its progress timer and
 * its level. StartResearch pays the cost through the owning team's resource manager and starts the
 * timer, and DoUpdate advances it. On reaching 100%, the level goes up and ResearchCompleted is
 * sent, which comes back to this component to switch the statue VFX on. Set restores a saved state
 * in one call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchComponent : EntityComponentBase
{

	public List<ResearchObject> Researches;
	public string ResearchId { get; set; }
	
	public bool HasResearchIdSet
	{
		get
		{
			return !string.IsNullOrEmpty (ResearchId);
		}
	}
	
	public ResearchType ResearchType { get; set; }
	public float ResearchTime { get; set; }
	public string ResearchCostId { get; set; }
	public string Title { get; set; }
	public string Description { get; set; }
	public float BuffValue { get; set; }
	public int ResearchLevel { get; set; }
	
	public float TotalBuffValue
	{
		get
		{
			// Level 0 counts as 1, so a positive BuffValue never yields zero; BuffValue 0.5 at
			// level 3 gives 1.5.
			return BuffValue * Mathf.Max(1, this.ResearchLevel);
		}
	}
	
	public bool HasResearchStarted { get; private set; }
	
	public bool IsResearchInProgress
	{
		get
		{
			return PercentComplete < 1f && HasResearchStarted;
		}
	}

	public bool HasResearched
	{
		get
		{
			return ResearchLevel > 0;
		}
	}

	public bool IsResearchComplete
	{
		get
		{
			return PercentComplete >= 1f;
		}
	}

	public float PercentComplete
	{
		get
		{
			// A zero time is replaced by 0.01 and a negative time uses its size, so the division
			// never hits zero; 5 seconds into a 20-second research gives 0.25.
			float researchTime = ResearchTime != 0f ? ResearchTime : 0.01f;
			researchTime = Mathf.Abs(researchTime);
			return ResearchTimer / researchTime;
		}
	}
	
	public float ResearchTimer { get; private set; }
	
	public ResearchComponent()
	{
		Researches = new List<ResearchObject>();
	}
	
	public override void Initialize()
	{
		Researches.Clear();
		ResearchId = null;
		this.ResearchType = global::ResearchType.Nothing;
		ResearchTimer = 0f;
		Description = "Not Set";
		HasResearchStarted = false;
		ResearchCostId = string.Empty;
		ResearchLevel = 0;
	}

	public override void RegisterEvents ()
	{
		ObserveEvent(EventId.ResearchCompleted);
	}

	public override void OnEvent (EventId eventId, GameEvent args)
	{
		switch(eventId)
		{
			case EventId.ResearchCompleted:
				if (args.Entity != null && args.Entity == this.Entity)
				{
					ActivateVFXIfResearchComplete();
				}
				break;
		}
	}

	private void ActivateVFXIfResearchComplete()
	{
		if (this.Entity != null)
		{
			GameObject vfx = Utils.FindGameObject(this.Entity.GO, "Vfx_ActiveStatue");
			if (vfx != null)
			{
				vfx.SetActive(IsResearchComplete);
			}
		}
	}

	public bool HasReachedMaxLevel()
	{
		// The level cap comes from the DebugEngine researchMaxLevel setting.
		return ResearchLevel >= DebugEngine.Instance.researchMaxLevel;
	}
	
	public void SetResearchId(string researchId)
	{
		ResearchId = researchId;
		ResearchVO vo = BaseVO.GetVO<ResearchVO>(researchId);
		if (vo != null)
		{
			// Enum.Parse throws if the VO's type string matches no ResearchType name.
			ResearchType type = (ResearchType)System.Enum.Parse(typeof(ResearchType), vo.ResearchType);
			this.ResearchType = type;
			ResearchTime = vo.Duration;
			Title = vo.Title;
			Description = vo.Description;
			ResearchCostId = vo.CostId;
			BuffValue = vo.Value;
			// StatueResearchIdSet is sent only when the VO was found; otherwise only ResearchId
			// changes.
			Context.Me.EventManager.SendEvent(EventId.StatueResearchIdSet, ResearchId);
		}
	}
	
	public void StartResearch()
	{
		// Needs a cost id and a level below the cap, and the cost must be consumed before the
		// timer restarts; nothing starts if it cannot be paid.
		if (string.IsNullOrEmpty(ResearchCostId) || HasReachedMaxLevel()) return;
		
		bool hasResource = Context.Me.PlayerContextManager.GetPlayer(this.Entity.TeamId).ResourceManager.TryConsumingCost(ResearchCostId);
		if (hasResource)
		{
			HasResearchStarted = true;
			// Resetting the timer ends IsResearchComplete from the previous level.
			ResearchTimer = 0f;
		}
	}
	
	public override void DoUpdate (float dt)
	{
		base.DoUpdate(dt);
		if (HasResearchStarted && PercentComplete < 1f)
		{
			ResearchTimer += dt;
			if (PercentComplete >= 1f)
			{
				// The timer is clamped so PercentComplete is exactly 1 when research finishes; a zero
				// or negative time keeps the timer that reached it.
				if (ResearchTime > 0f) ResearchTimer = ResearchTime;
				CheckIfResearchCompleted();
			}
		}
	}

	private void CheckIfResearchCompleted()
	{
		if (PercentComplete >= 1f)
		{
			// research is complete if processing reached 100% or greater
			ResearchLevel += 1;
			// The timer is left at the full time, so IsResearchComplete stays true until the next
			// StartResearch.
			HasResearchStarted = false;
			Context.Me.EventManager.SendEvent(EventId.ResearchCompleted, this.Entity);
		}
	}

	public void Set(string researchId, bool hasStarted, float researchTimer, int researchLevel)
	{
		SetResearchId(researchId);
		HasResearchStarted = hasStarted;
		ResearchTimer = researchTimer;
		ResearchLevel = researchLevel;
		// Refreshes the VFX for the restored progress, since restoring state sends no
		// ResearchCompleted event.
		ActivateVFXIfResearchComplete();
	}
}
