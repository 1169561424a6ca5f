/*
 * Keeps a per-team square grid of building cells keyed by (row, col), spawns buildings into the
 * cells, and maintains placeholder "building site" entities next to existing buildings. Setup must
 * set the team before Initialize fills the grid, and the GameModeSet event supplies the base
 * position used to rank sites by distance. Building creation passes RefreshSites as a callback,
 * which recomputes which cells are available, spawns or removes site entities to match, and
 * highlights the site nearest the base. Save writes each live building's cell, type, health,
 * worker and statue research data in a fixed order, and Load reads it back in that order,
 * recreating buildings through the same creation path.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game.Scripts.Helpers;

public class BuildingManager : ManagerBase, ISaveable
{
	/// <summary>
	/// Rows and columns both run from -GRID_SIZE to GRID_SIZE inclusive, so 3 gives 7 per axis and
	/// 49 cells; the loops index grid directly and rely on every such key existing.
	/// </summary>
	private const int GRID_SIZE = 3;

	/// <summary>
	/// World-space spacing per cell: GetPosition multiplies the row by this for x and the column by
	/// OFFSET_COL for z.
	/// </summary>
	private const float OFFSET_ROW = 5f;
	private const float OFFSET_COL = 5f;
	/// <summary>
	/// Extra gap added away from the centre axis for any nonzero row or column, e.g. row 2 gives
	/// 2*5 + 1 = 11 and row -1 gives -5 - 1 = -6.
	/// </summary>
	private const float OFFSET_ROW_GLOBAL = 1f;
	private const float OFFSET_COL_GLOBAL = 1f;

	private const int EXCLUDE_ROW = 1;
	private const int EXCLUDE_COL = 1;

	/// <summary>
	/// Filled once in Initialize with one BuildingInfo per cell; any method that indexes it must
	/// run after Initialize.
	/// </summary>
	private Dictionary<Pair<int, int>, BuildingInfo> grid;

	private bool[,] visibleSites;

	/// <summary>
	/// Paired neighbour offsets, with dx applied to the row and dy to the column: (-1,0), (0,1),
	/// (1,0), (0,-1), the four orthogonal neighbours.
	/// </summary>
	private int[] dx = { -1, 0, 1, 0 };
	private int[] dy = { 0, 1, 0, -1 };


	/// <summary>
	/// Read by BuildingInfo.EnsureSiteIsValid through the team's player; while false, each refresh
	/// deactivates every site entity.
	/// </summary>
	public bool ShowBuildingSites
	{
		get;
		set;
	}

	public TeamID TeamId
	{
		get;
		private set;
	}

	/// <summary>
	/// Set only on GameModeSet; until then it is Vector3.zero, and GetClosestSite measures
	/// distances from it.
	/// </summary>
	public Vector3 BasePos
	{
		get;
		private set;
	}

	public float VillageGlobalOffsetX
	{
		get;
		private set;
	}

	public float VillageGlobalOffsetZ
	{
		get;
		private set;
	}

	/// <summary>
	/// Must run before Initialize, because Initialize copies TeamId into each cell.
	/// </summary>
	public void Setup(TeamID teamId)
	{
		this.TeamId = teamId;
	}

	/// <summary>
	/// Every cell starts with no building, no site entity and no availability, so no site appears
	/// until a building is created and triggers RefreshSites.
	/// </summary>
	public override void Initialize()
	{
		this.ShowBuildingSites = true;

		this.grid = new Dictionary<Pair<int, int>, BuildingInfo>();

		for (int row = -GRID_SIZE; row <= GRID_SIZE; row++)
		{
			for (int col = -GRID_SIZE; col <= GRID_SIZE; col++)
			{
				var bi = new BuildingInfo();
				bi.TeamId = this.TeamId;
				bi.Row = row;
				bi.Col = col;
				bi.Entity = null;
				bi.SiteEntity = null;
				bi.MakeSiteAvailable(false);

				this.grid.Add(new Pair<int, int>(row, col), bi);
			}
		}
	}

	/// <summary>
	/// Turns sites back on, rebuilds them, and announces the nearest site entity with
	/// BuildingEntitySelected; no event is sent when there is no visible empty site.
	/// </summary>
	public void SelectClosestVisibleEmptySite()
	{
		ShowBuildingSites = true;

		RefreshSites();

		Entity entity = null;
		if (this.TryGetClosestEmptySiteEntity(out entity))
		{
			Context.Me.EventManager.SendEvent(EventId.BuildingEntitySelected, entity);
		}
	}

	/// <summary>
	/// Turns off the "VFX" child of every visible empty site, then turns on the one belonging to
	/// the site closest to the base, so at most one highlight stays active.
	/// </summary>
	public void ShowBuildingSiteVFX()
	{
		// Hide all building site VFX first
		for (int row = -GRID_SIZE; row <= GRID_SIZE; row++)
		{
			for (int col = -GRID_SIZE; col <= GRID_SIZE; col++)
			{
				var key = new Pair<int, int>(row, col);
				BuildingInfo bi = this.grid[key];

				// Hide visible VFX
				if (bi.IsEmptySiteAndVisible())
				{
					var vfxGO = Utils.FindGameObject(bi.SiteEntity.GO, "VFX");
					if (vfxGO != null)
					{
						vfxGO.SetActive(false);
					}
				}
			}
		}

		Entity entity = null;
		if (this.TryGetClosestEmptySiteEntity(out entity))
		{
			if (entity != null)
			{
				// Show VFX for selected
				var vfxGO = Utils.FindGameObject(entity.GO, "VFX");
				if (vfxGO != null)
				{
					vfxGO.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Scans row by row, then column by column, and replaces the best only on a strictly smaller
	/// squared distance, so ties go to the lower row, then the lower column; returns null when no
	/// cell is empty and visible.
	/// </summary>
	private BuildingInfo GetClosestSite()
	{
		BuildingInfo closestSite = null;
		float minDistance = float.MaxValue;

		for (int row = -GRID_SIZE; row <= GRID_SIZE; row++)
		{
			for (int col = -GRID_SIZE; col <= GRID_SIZE; col++)
			{
				var key = new Pair<int, int>(row, col);
				BuildingInfo bi = this.grid[key];

				if (bi.IsEmptySiteAndVisible())
				{
					float sqrDist = (bi.GetPosition() - BasePos).sqrMagnitude;
					if (sqrDist < minDistance)
					{
						minDistance = sqrDist;
						closestSite = bi;
					}
				}
			}
		}

		return closestSite;
	}

	/// <summary>
	/// The out values are 0,0 when nothing is found, and (0,0) is also a real cell, so callers must
	/// check the return value.
	/// </summary>
	public bool TryGetClosestEmptySiteRowCol(out int row, out int col)
	{
		bool foundSite = false;
		row = 0;
		col = 0;

		BuildingInfo site = GetClosestSite();
		if (site != null)
		{
			row = site.Row;
			col = site.Col;
			foundSite = true;
		}

		return foundSite;
	}

	public bool TryGetClosestEmptySiteEntity(out Entity entity)
	{
		bool foundSite = false;
		entity = null;

		BuildingInfo site = GetClosestSite();
		if (site != null)
		{
			entity = site.SiteEntity;
			foundSite = true;
		}

		return foundSite;
	}

	public override void RegisterEvents()
	{
		base.RegisterEvents();

		Context.Me.EventManager.RegisterObserver(EventId.GameStarted,
			new EventObserver(this.OnEvent));

		Context.Me.EventManager.RegisterObserver(EventId.UIBuildingCreateButtonClicked,
			new EventObserver(this.OnEvent));

		Context.Me.EventManager.RegisterObserver(EventId.EntityDied,
			new EventObserver(this.OnEvent));

		Context.Me.EventManager.RegisterObserver(EventId.GroundTapped,
			new EventObserver(this.OnEvent));

		ObserveEvent(EventId.GameModeSet);
	}

	/// <summary>
	/// The GameModeSet case is reached through ObserveEvent, and the other cases through the
	/// observers registered in RegisterEvents.
	/// </summary>
	public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch (eventId)
		{
			case EventId.GameModeSet:
				OnGameModeSet();
				break;
			case EventId.GameStarted:
				this.OnGameStarted(args.BoolValue);
				break;
			case EventId.UIBuildingCreateButtonClicked:
				// Placing buildings should only get executed in the friendly BuildingManager
				if (this.TeamId == TeamID.Friendly)
				{
					this.OnBuildingCreateButtonClicked(args);
				}
				break;
			case EventId.EntityDied:
				this.OnBuildingDestroyed(args);
				break;
			case EventId.GroundTapped:
				break;
		}
	}

	private void OnGameModeSet()
	{
		BasePos = Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamId);
	}

	private void HideBuildingSites()
	{
	}

	/// <summary>
	/// args.Entity is the clicked site whose BuildingComponent row and column were stamped when it
	/// was spawned, and args.StringValue is the building uid; the cost is checked first and
	/// consumed only after a building was created.
	/// </summary>
	private void OnBuildingCreateButtonClicked(GameEvent args)
	{
		Entity entity = args.Entity;
		if (entity == null)
		{
			return;
		}

		HideBuildingSites();

		EntityVO buildingData = BaseVO.GetVO<EntityVO>(args.StringValue);

		if (Context.Me.PlayerContextManager.GetPlayer(TeamId).ResourceManager.IsCostAffordable(buildingData.CostId))
		{
			var bc = entity.Get<BuildingComponent>();

			Entity createdBuilding;
			if (this.TryCreateBuildingHelper(args.StringValue, bc.Row, bc.Col, out createdBuilding))
			{
				if (createdBuilding != null)
				{
					Context.Me.PlayerContextManager.GetPlayer(TeamId).ResourceManager.TryConsumingCost(buildingData.CostId, createdBuilding);
				}
			}
		}
	}

	/// <summary>
	/// Returns false and logs only when the key is outside the grid; it does not look at whether
	/// the cell already holds a building, and CreateBuilding replaces the cell's Entity reference.
	/// </summary>
	private bool TryCreateBuildingHelper(string buildingType, int row, int col, out Entity buildingEntity)
	{
		bool created = false;
		buildingEntity = null;

		var key = new Pair<int, int>(row, col);
		if (this.grid.ContainsKey(key))
		{
			var bi = grid[key];
			buildingEntity = bi.CreateBuilding(buildingType, this.RefreshSites);

			created = true;
		}
		else
		{
			Debug.LogErrorFormat("Building site not found at {0}:{1}", row, col);
		}

		return created;
	}

	/// <summary>
	/// Every manager receives EntityDied, so non-buildings, placeholder sites and other teams'
	/// entities are ignored; the cell loses its reference before the refresh so its neighbours are
	/// recomputed without it.
	/// </summary>
	private void OnBuildingDestroyed(GameEvent args)
	{
		Entity entity = args.Entity;
		var bc = entity.Get<BuildingComponent>();
		if (bc == null || bc.BuildingType == BuildingType.EmptySite || entity.TeamId != TeamId)
		{
			return;
		}

		var key = new Pair<int, int>(bc.Row, bc.Col);
		if (grid.ContainsKey(key))
		{
			var bi = grid[key];

			// Remove reference to building
			bi.Entity = null;
		}
		else
		{
			Debug.LogErrorFormat("Building site not found at {0}:{1}", bc.Row, bc.Col);
		}

		// Runs even when the key was not found.
		RefreshSites();
	}

	private void OnGameStarted(bool isSavedGame)
	{
		if (!isSavedGame)
		{
		}
	}

	/// <summary>
	/// Places the town center in the centre cell (0,0) and returns it.
	/// </summary>
	public Entity CreateVillageFire()
	{
		var key = new Pair<int, int>(0, 0);
		BuildingInfo town = this.grid[key];
		return town.CreateBuilding("bldTownCenter", this.RefreshSites);
	}

	/// <summary>
	/// Starting layout: town center at (0,0), tree at (0,-1), farm at (0,1); each creation triggers
	/// a full refresh.
	/// </summary>
	public void CreateGameStartBuildings()
	{
		CreateVillageFire();

		var key = new Pair<int, int>(0, -1);
		BuildingInfo tree = this.grid[key];
		tree.CreateBuilding("bldTree", this.RefreshSites);

		key = new Pair<int, int>(0, 1);
		BuildingInfo farm = this.grid[key];
		farm.CreateBuilding("bldFarm", this.RefreshSites);
	}

	private void CreateStatue(int row, int col, string uid)
	{
		var key = new Pair<int, int>(row, col);
		BuildingInfo statue = this.grid[key];
		statue.CreateBuilding(uid, this.RefreshSites);
	}

	/// <summary>
	/// Uses the visible empty site nearest the base; returns null when there is none.
	/// </summary>
	public Entity CreateBuildingAtAvailableSite(string uid)
	{
		Entity buildingEntity = null;

		int row = 0;
		int col = 0;

		if (this.TryGetClosestEmptySiteRowCol(out row, out col))
		{
			var key = new Pair<int, int>(row, col);
			BuildingInfo bi = this.grid[key];
			buildingEntity = bi.CreateBuilding(uid, this.RefreshSites);
		}

		return buildingEntity;
	}

	/// <summary>
	/// The order matters: availability is computed first, site entities are spawned or removed from
	/// it, and the highlight step then needs the SiteEntity references made in the second step.
	/// </summary>
	private void RefreshSites()
	{
		MakeAdjacentSitesVisible();
		CreateSitesAndEnsureValid();
		ShowBuildingSiteVFX();
	}

	/// <summary>
	/// First pass clears availability on empty cells. Second pass lets each live non-statue
	/// building open its empty orthogonal neighbours; with only a town center at (0,0), cells
	/// (-1,0), (0,1), (1,0) and (0,-1) become available. MakeSiteAvailable(true) still yields false
	/// when the game mode hides sites.
	/// </summary>
	private void MakeAdjacentSitesVisible()
	{
		// Set all site as unavailable
		foreach (var kvp in this.grid)
		{
			BuildingInfo bi = kvp.Value;
				
			// if the building or site isn't valid
			if (!EntityUtils.IsValidAndAlive(bi.Entity))
			{
				bi.MakeSiteAvailable(false);
			}
		}

		// Find the location of any valid entities
		// And make the adjacent sites available
		for (int row = -GRID_SIZE; row <= GRID_SIZE; row++)
		{
			for (int col = -GRID_SIZE; col <= GRID_SIZE; col++)
			{
				var currentKey = new Pair<int, int>(row, col);
				BuildingInfo bi = this.grid[currentKey];
				if (EntityUtils.IsValidAndAlive(bi.Entity) &&
					!EntityUtils.IsBuildingType(bi.Entity, BuildingType.Statue, TeamId))
				{
					for (int i = 0; i < dx.Length; i++)
					{
						// At the edge, e.g. row 3, the neighbour row 4 has no key and is skipped.
						var key = new Pair<int, int>(row+dx[i], col+dy[i]);
						if (this.grid.ContainsKey(key))
						{
							bi = this.grid[key];
							if (!EntityUtils.IsValidAndAlive(bi.Entity))
							{
								bi.MakeSiteAvailable(true);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns a "bldBuildingSite" for each available cell without a live site entity and stamps its
	/// row and column so a click maps back to the cell; EnsureSiteIsValid then removes site
	/// entities that should not be shown.
	/// </summary>
	private void CreateSitesAndEnsureValid()
	{
		// SETUP BUILDING SITES
		foreach (var kvp in this.grid)
		{
			BuildingInfo bi = kvp.Value;

			if (bi.IsSiteAvailable && !EntityUtils.IsValidAndAlive(bi.SiteEntity) &&
				Context.Me.GameplayManager.GameModeObject.ShouldShowBuildingSites())
			{
				Entity buildingSite = Context.Me.SpawnManager.SpawnBuilding(
					"bldBuildingSite",
					bi.GetPosition(), 0f, true, TeamId);

				BuildingComponent bc = buildingSite.Get<BuildingComponent>();
				bc.SetGridPosition(bi.Row, bi.Col);

				bi.SiteEntity = buildingSite;
			}

			// Ensure that sites are removed if they shouldn't be visible
			bi.EnsureSiteIsValid();
		}
	}

	/// <summary>
	/// Only the dictionary is cleared; spawned building and site entities are not deactivated here.
	/// </summary>
	public override void Destroy()
	{
		this.grid.Clear();
	}

	/// <summary>
	/// Each record is row, col, uid, health, a worker flag with optional position and uid, then a
	/// research flag with optional fields, matching Save. Each building goes through
	/// TryCreateBuildingHelper, so every loaded building triggers a full refresh; health is applied
	/// after spawning.
	/// </summary>
	public void Load(ES2Reader reader)
	{
		// read count of buildings loaded
		// for each building
		// read row, col, buildingType loaded
		// create the building at the location (and set row,col) with the correct uid

		int count = reader.Read<int>();
		Debug.LogFormat("Read building count: {0}", count);
		for (int i = 0; i < count; ++i)
		{
			int row = reader.Read<int>();
			int col = reader.Read<int>();
			string uid = reader.Read<string>();
			float curHealth = reader.Read<float>();

			Entity building;
			if (this.TryCreateBuildingHelper(uid, row, col, out building))
			{
				// Set cur health
				if (building != null)
				{
					var hc = building.Get<HealthComponent>();
					hc.SetCurHealth(curHealth);
				}

				// Read worker data of resource buildings
				bool hasBRC = reader.Read<bool>();
				if (hasBRC)
				{
					bool hasWorker = reader.Read<bool>();
					if (hasWorker)
					{
						Vector3 pos = reader.Read<Vector3>();
						string workerUid = reader.Read<string>();

						// The worker is requested through an event; its position is applied only
						// if the building has a worker once SendEvent returns, otherwise an error
						// is logged.
						Context.Me.EventManager.SendEvent(EventId.SaveGameLoadWorkerNeeded, building, workerUid);

						BuildingResourceComponent brc = building.Get<BuildingResourceComponent>();

						if (brc.HasWorker())
						{
							brc.Worker.GO.transform.position = pos;
						}
						else
						{
							Debug.LogErrorFormat("BuildingManager->Load: Failed to load worker.");
						}
					}
				}

				// Read research holder data to set/recreate reaseach
				bool hasResearch = reader.Read<bool>();
				if (hasResearch)
				{
					// This flag is the one Save writes as isStatue.
					var researchComponent = building.Get<ResearchComponent>();
					bool hasResearchId = reader.Read<bool>();
					if (hasResearchId)
					{
						string researchId = reader.Read<string>();
						bool hasStarted = reader.Read<bool>();
						float researchTimer = reader.Read<float>();
						int researchLevel = reader.Read<int>();

						// sets the values and creates research entity
						researchComponent.Set(researchId, hasStarted, researchTimer, researchLevel);
					}
				}

			}
			else
			{
				Debug.LogErrorFormat("BuildingManager->Load: Couldn't load building ({0}) at row: {1}, col: {2}", uid, row, col);
			}
		}
	}

	/// <summary>
	/// The count is written first because Load reads it before the records; both loops use the same
	/// IsValidAndAlive filter, so the count matches the number of records.
	/// </summary>
	public void Save(ES2Writer writer)
	{
		// determine count of valid buildings
		// write count of buildings
		// for each building
		// save row, col, buildingType

		// Count valid buildings
		int count = 0;
		foreach (var kvp in this.grid)
		{
			BuildingInfo bi = kvp.Value;

			if (EntityUtils.IsValidAndAlive(bi.Entity))
			{
				count += 1;
			}
		}

		writer.Write(count);
		Debug.LogFormat("Write building count: {0}", count);

		// Save valid buildings
		foreach (var kvp in this.grid)
		{
			BuildingInfo bi = kvp.Value;

			if (EntityUtils.IsValidAndAlive(bi.Entity))
			{
				Entity bldEntity = bi.Entity;

				writer.Write(bi.Row);
				writer.Write(bi.Col);
				writer.Write(bldEntity.TypeId);
				writer.Write(bldEntity.Get<HealthComponent>().CurHealth);

				// Write worker data of resource buildings
				bool hasBRC = bldEntity.Has<BuildingResourceComponent>();
				writer.Write(hasBRC);
				if (hasBRC)
				{
					BuildingResourceComponent brc = bldEntity.Get<BuildingResourceComponent>();
					bool hasWorker = brc.HasWorker();
					writer.Write(hasWorker);
					if (hasWorker)
					{
						writer.Write(brc.Worker.Position);
						writer.Write(brc.Worker.TypeId);
					}
				}

                // Essentially only if statue
				bool isStatue = EntityUtils.IsBuildingType(bldEntity, BuildingType.Statue, TeamId);
				writer.Write(isStatue);
				if (isStatue)
				{
					// Write research holder data to recreate research on load
					ResearchComponent rc = bldEntity.Get<ResearchComponent>();

					writer.Write(rc.HasResearchIdSet);
					if (rc.HasResearchIdSet)
					{
						writer.Write(rc.ResearchId);
						writer.Write(rc.HasResearchStarted);
						writer.Write(rc.ResearchTimer);
						writer.Write(rc.ResearchLevel);
					}
				}
			}
		}
	}

	/// <summary>
	/// State of one cell: Entity is the placed building, SiteEntity is its placeholder, and
	/// IsSiteAvailable says whether a placeholder belongs there.
	/// </summary>
	private class BuildingInfo
	{
		public Entity Entity
		{
			get;
			set;
		}

		public Entity SiteEntity
		{
			get;
			set;
		}

		public bool IsSiteAvailable
		{
			get;
			private set;
		}

		public int Row
		{
			get;
			set;
		}

		public int Col
		{
			get;
			set;
		}

		public TeamID TeamId
		{
			get;
			set;
		}

		/// <summary>
		/// Worked example with a single village: row 2, col -1 gives x = 10 + 1 = 11 and z = -5 - 1
		/// = -6; with multiple villages the base x and z are added. The base position comes from
		/// the game mode, not from BasePos.
		/// </summary>
		public Vector3 GetPosition()
		{
			var basePos = Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamId);

			float baseRow = Row * OFFSET_ROW;
			float baseCol = Col * OFFSET_COL;
			float offsetRow = (Row == 0 ? 0f : OFFSET_ROW_GLOBAL * Mathf.Sign(Row)) + (Context.Me.GameplayManager.GameModeObject.HasMultipleVillages() ? basePos.x : 0f);
			float offsetCol = (Col == 0 ? 0f : OFFSET_COL_GLOBAL * Mathf.Sign(Col)) + (Context.Me.GameplayManager.GameModeObject.HasMultipleVillages() ? basePos.z : 0f);
			float posRow = baseRow + offsetRow;
			float posCol = baseCol + offsetCol;

			return new Vector3(posRow, 0f, posCol);
		}

		/// <summary>
		/// Spawns the building, stamps its grid position, marks the cell unavailable, drops this
		/// cell's site entity, refreshes the whole grid through the callback, and only then sends
		/// BuildingCreated, so listeners run after the refresh.
		/// </summary>
		public Entity CreateBuilding(string uid, System.Action refreshSites)
		{
			Entity entity = Context.Me.SpawnManager.SpawnBuilding(uid, GetPosition(), 0f, false, TeamId);

			var buildingComponent = entity.Get<BuildingComponent>();
			buildingComponent.SetGridPosition(Row, Col);

			this.Entity = entity;

			this.IsSiteAvailable = false;

			// If unavailable then remove visual effects of building site
			EnsureSiteIsValid();

			refreshSites();

			Context.Me.EventManager.SendEvent(EventId.BuildingCreated, entity);

			return entity;
		}

		/// <summary>
		/// True only with no live building, a site entity reference, and availability set.
		/// </summary>
		public bool IsEmptySiteAndVisible()
		{
			return !EntityUtils.IsValidAndAlive(this.Entity) &&
				this.SiteEntity != null &&
				this.IsSiteAvailable;
		}

		/// <summary>
		/// Sets availability true only when asked, the cell has no live building, and the game mode
		/// shows sites; any other case sets it false.
		/// </summary>
		public void MakeSiteAvailable(bool visible)
		{
			if (visible &&
				!EntityUtils.IsValidAndAlive(this.Entity) &&
				Context.Me.GameplayManager.GameModeObject.ShouldShowBuildingSites())
			{
				this.IsSiteAvailable = visible;
			}
			else
			{
				this.IsSiteAvailable = false;
			}
		}

		/// <summary>
		/// Deactivates and forgets the site entity when the cell is unavailable, the team's manager
		/// has ShowBuildingSites off, or the game mode hides sites; the manager is looked up by
		/// team through PlayerContextManager.
		/// </summary>
		public void EnsureSiteIsValid()
		{
			if (!this.IsSiteAvailable ||
				Context.Me.PlayerContextManager.GetPlayer(TeamId).BuildingManager.ShowBuildingSites == false ||
				!Context.Me.GameplayManager.GameModeObject.ShouldShowBuildingSites())
			{
				if (this.SiteEntity != null)
				{
					this.SiteEntity.Deactivate(false);
					this.SiteEntity = null;
				}
			}
		}
	}
}
