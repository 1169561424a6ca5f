/*
 * Tracks one team's hero entity and routes thumbstick input to the selected unit. Setup supplies
 * the team. On GameStarted without saved data the hero is spawned near the team's village;
 * whenever the hero is missing, DoUpdate counts up to the debug respawn time and spawns it again.
 * Selection and view changes switch a character between a CharacterController for third-person
 * control and a NavMeshAgent otherwise. Only the hero's type id is saved.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerManager : ManagerBase, ISaveable
{
	public TeamID TeamId { get; private set; }
	public PlayerContext PlayerContext { get; private set; }
	public Entity Player { get; private set; }
	public string PlayerId { get; private set; }
	private const string CAM_POS_GO = "CamPos";
	public GameObject CamPosGO { get; private set; }
	private CharacterController characterController;

	private float respawnTimer = 0f;
	/// <summary>
	/// This is the share of the respawn wait that has passed: a timer of 2.5 with a respawn time of
	/// 10 gives 0.25. A respawn time of zero or less reports 1.
	/// </summary>
	public float RespawnPercentage
	{
		get
		{
			if (DebugEngine.Instance.heroRespawnTime > 0f)
				return respawnTimer / DebugEngine.Instance.heroRespawnTime;
			return 1f;
		}
	}

	public void Setup(TeamID teamId, PlayerContext playerContext)
	{
		TeamId = teamId;
		PlayerContext = playerContext;
	}

	public override void Initialize()
	{
		SetPlayer(null);
		SetPlayerId(null);
		base.Initialize();
	}

	public override void RegisterEvents()
	{
		Context.Me.EventManager.RegisterObserver(EventId.GameStarted, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.GameViewToggled, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntitySelected, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
		Context.Me.EventManager.RegisterObserver(EventId.EntityAboutToBeDeselected, OnEvent);
	}

	public override void OnEvent(EventId eventId, GameEvent args)
	{
		base.OnEvent(eventId, args);

		switch (eventId)
		{
			case EventId.GameStarted:
				bool hasGameSavedData = args.BoolValue;
				// With saved data no hero is spawned here; unless something else sets Player,
				// DoUpdate spawns one after the respawn time.
				if (!hasGameSavedData)
				{
					CreatePlayer();
				}
				break;
			case EventId.GameViewToggled:
				TogglePlayerControlMode(args.GameViewType);
				break;
			case EventId.EntityAboutToBeDeselected:
				if (EntityUtils.IsValid(args.Entity))
				{
					ConfigureCharacterControllers(args.Entity, false);
				}
				break;
			case EventId.EntitySelected:
				if (EntityUtils.IsValid(args.Entity))
				{
					ConfigureCharacterControllers(args.Entity, true);
				}
				break;
			case EventId.EntityDied:
				// Clearing Player and zeroing the timer starts the respawn countdown in DoUpdate.
				if (args.Entity != null && args.Entity == Player)
				{
					SetPlayer(null);
					respawnTimer = 0f;
				}
				break;
		}
	}

	public void SetPlayerId(string playerId)
	{
		PlayerId = playerId;
	}

	public void SetPlayer(Entity playerEntity)
	{
		Player = playerEntity;
		Context.Me.EventManager.SendEvent(EventId.PlayerEntitySet, Player);
	}

	private void CreatePlayer()
	{
		// With no PlayerId the hero stays null, so DoUpdate retries once every respawn period.
		if (!string.IsNullOrEmpty(PlayerId))
		{
			Vector3 villagePos = Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamId);
			villagePos = Utils.RandomizePosition(villagePos, 3f);
			Entity newPlayerEntity = Context.Me.SpawnManager.SpawnCharacter(PlayerId, villagePos, TeamId);
			SetPlayer(newPlayerEntity);
		}
		else
			SetPlayer(null);
	}

	public override void DoUpdate(float dt)
	{
		base.DoUpdate(dt);

		// For example, with a respawn time of 5 and frames of 0.5, the hero is spawned on the
		// tenth frame without a valid Player.
		if (!EntityUtils.IsValid(Player))
		{
			respawnTimer += dt;
			if (respawnTimer >= DebugEngine.Instance.heroRespawnTime)
			{
				CreatePlayer();
				respawnTimer = 0f;
			}
		}
	}

	private void TogglePlayerControlMode(GameViewType gameViewType)
	{
		Entity unit = null;
		GameObject camPosGO = null;
		GetSelectedUnit(out unit, out camPosGO);
		ConfigureCharacterControllers(unit, true);
	}

	/// <summary>
	/// The CharacterController is enabled only for a selected character in third-person view. The
	/// NavMeshAgent is enabled exactly when the view is not third person, whatever the selection,
	/// and it is written only when its state differs. Null and non-character entities are ignored.
	/// </summary>
	private void ConfigureCharacterControllers(Entity entity, bool isSelected)
	{
		if (entity != null && EntityUtils.IsCharacter(entity))
		{
			bool isThirdPerson = Context.Me.GameplayManager.IsThirdPersonView();
			CharacterController characterController = entity.GO.GetComponent<CharacterController>();
			characterController.enabled = isThirdPerson && isSelected;
			bool shouldNavMeshAgentBeEnabled = !isThirdPerson;
			NavMeshAgent navMeshAgent = entity.GO.GetComponent<NavMeshAgent>();
			if (shouldNavMeshAgentBeEnabled != navMeshAgent.enabled)
			{
				navMeshAgent.enabled = shouldNavMeshAgentBeEnabled;
			}
		}
	}

	/// <summary>
	/// Acts only in third-person view. A nonzero local direction is turned into world space and
	/// scaled by the unit's speed and dt: forward (0, 0, 1) with speed 4 and dt 0.5 moves 2 units
	/// along the unit's forward.
	/// </summary>
	public void Move(Vector3 moveDirection, float dt)
	{
		bool isThirdPerson = Context.Me.GameplayManager.IsThirdPersonView();
		if (!isThirdPerson)
			return;

		Entity unit = null;
		GameObject camPosGO = null;
		GetSelectedUnit(out unit, out camPosGO);

		if (unit != null && unit.GO != null)
		{
			if (moveDirection != Vector3.zero)
			{
				characterController = unit.GO.GetComponent<CharacterController>();

				if (!characterController.enabled)
				{
					ConfigureCharacterControllers(unit, true);
				}

				moveDirection = unit.GO.transform.TransformDirection(moveDirection);
				float speed = unit.Get<CharacterComponent>().CharacterRow.Speed;
				moveDirection *= speed;
				characterController.Move(moveDirection * dt);
			}
		}

		// Sent in every third-person call, even with a null unit or a zero direction.
		Context.Me.EventManager.SendEvent(EventId.EntityThumbstickMoved, unit, moveDirection);
	}

	/// <summary>
	/// Both outputs stay null unless the selected entity is valid and alive.
	/// </summary>
	private void GetSelectedUnit(out Entity selectedUnit, out GameObject selectedCamPosGO)
	{
		selectedUnit = null;
		selectedCamPosGO = null;
		if (EntityUtils.IsValidAndAlive(Context.Me.SelectionManager.SelectedEntity))
		{
			selectedUnit = Context.Me.SelectionManager.SelectedEntity;
			selectedCamPosGO = Context.Me.SelectionManager.SelectedEntityCamPosGO;
		}
	}

	public void Aim(Vector3 aimDirection, float dt)
	{
		Entity unit = null;
		GameObject camPosGO = null;
		GetSelectedUnit(out unit, out camPosGO);

		if (unit != null && unit.GO != null)
		{
			if (aimDirection != Vector3.zero)
			{
				if (camPosGO != null)
				{
					// Horizontal input turns the whole unit around y; vertical input, inverted,
					// pitches only the camera position object.
					Vector3 unitEulerAngles = unit.GO.transform.eulerAngles;
					unitEulerAngles.y += aimDirection.x;
					unit.GO.transform.rotation = Quaternion.Euler(unitEulerAngles);
					Vector3 eulerAngles = camPosGO.transform.eulerAngles;
					float pitch = -aimDirection.y;
					eulerAngles.x += pitch;

					// Unity reports eulerAngles.x between 0 and 360, so these two ranges cap pitch
					// at 45 degrees either way. For example, 40 plus 10 becomes 45, and 350 minus
					// 50 (that is, 300) becomes 315.
					if (eulerAngles.x > 45f && eulerAngles.x < 90f)
					{
						eulerAngles.x = 45f;
					}
					else if (eulerAngles.x < 315f && eulerAngles.x > 270f)
					{
						eulerAngles.x = 315f;
					}
					camPosGO.transform.rotation = Quaternion.Euler(eulerAngles);
				}
			}
		}
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// Reads the layout that Save writes: a bool flag, then the id only when the flag is true.
	/// </summary>
	public void Load(ES2Reader reader)
	{
		bool isPlayerIdValid = reader.Read<bool>();
		if (isPlayerIdValid)
		{
			string playerId = reader.Read<string>();
			SetPlayerId(playerId);
		}
	}

	public void Save(ES2Writer writer)
	{
		bool isPlayerIdValid = !string.IsNullOrEmpty(PlayerId);
		writer.Write<bool>(isPlayerIdValid);

		if (isPlayerIdValid)
		{
			writer.Write<string>(PlayerId);
		}
	}
}
