public enum GameState
{
	MainMenu,
	GameStarted,
	GameEnded
}

public enum GameDifficulty
{
	Easy,
	Normal,
	Hard
}

/// <summary>
/// Values are numbered by position like EventId, so add new modes after Adventure to keep stored
/// numbers meaning the same mode.
/// </summary>
public enum GameMode
{
	FixedDays, // this mode is the same game every time
	Infinite, // this mode is random every time
	Zen, // no wave tracking
    BuildShip, // no waves, build final ship to win
    BattleFormation, // no waves..player needs to defend base against out of wave spawns, by building walls and setting hero stance
    QuickSurvival, // waves last about 2 minutes
    NoResource, // no resource harvesting, player needs to attack for resources
    VillageVsVillageAI,
	SameDevice1v1,
	Campaign,
	HeroTrial,
	TowerRush,
	Adventure
}

public enum StanceType
{
    DefaultWander,
    StandGround,
    FollowTeamLeader
}

public enum GameViewType
{
    TopDownView,
    FirstPersonView
}
public enum InputState
{
	None,
	Pressed,
	Dragged,
	Released
}
public enum EntityType
{
	Building,
	Character,
	Projectile,
	VFX
}
/// <summary>
/// Outside namespace MalbersAnimations, this global WeaponType takes precedence over an imported
/// MalbersAnimations.WeaponType. Inside that namespace, the unqualified name means the other one.
/// </summary>
public enum WeaponType
{
	None,
	Melee, 
	Projectile
}
public enum CharacterType
{
	Nothing,
	Player,
	Villager,
	Warrior,
	Creep,
	Critter,
	Pet,
	Minion,
    BountyHunter,
	Monster,
	Mob
}

/// <summary>
/// Everything is a value of its own, not a combination of the others. The enum has no Flags, so
/// bitwise tests on these values mean nothing.
/// </summary>
public enum ResourceType
{
	Nothing,
	Everything,
	Food,
	Stone,
	Wood
}


public enum TeamID
{
	Neutral,
	Hostile,
	Hostile2,
	Friendly,
	FriendlyNeutral,
    HostileNatural,
    Enemy, // Same as hostile, but don't collide with it, collide with Friendly and Player
    Enemy2 // Same as hostile 2, but don't collide with it, collide with Friendly and Player
}

public enum BuildingType
{
	Nothing,
	EmptySite,
	BaseTurret,
	TownCenter,
	Barracks,
	House,
	SpawnPoint,
	Farm,
	Tree,
	Mill,
	Lumberyard,
	GoldMine,
	GoldMiningCamp,
    Statue,
    Monastery,
    MageHouse,
    SiegeShop

}

public enum ProfessionType
{
    Nothing,
    Farmer,
    Lumberjack,
    Miner
}

public enum ResearchType
{
    Nothing,
    IncreaseUnitAttack,
    IncreaseBuildingHitPoints,
    IncreaseUnitSpeed,
    IncreaseUnitHealth,
    IncreaseMaxResourceCap,
}


public enum ProjectileMovementType
{
    Linear,
    Arc
}
