/*
 * Runs the quick survival game mode from QuickSurvivalDoUpdate events that carry the frame time.
 * Each tick throttles score updates, pays out accumulated resources and advances the nested Wave
 * state machine. The wave counts down, then sends QuickSurvivalSpawnEnemyRequested events, which
 * this manager answers with SpawnEnemy. Once a wave has requested all its enemies, the next,
 * larger wave is queued at once. Enemy deaths grant resources and score, and game over stores a
 * new high score.
 */
using System;
using UnityEngine;

public class GameModeQuickSurvivalManager : ManagerBase, ISaveable 
{
	/// <summary>
	/// Overwritten in Initialize from DebugEngine.
	/// </summary>
	private float NUM_ENEMIES_INCREASE_EVERY_WAVE = 1.0f;
    private float SECONDS_TO_DECREASE_EVERY_WAVE;

	private float timeBeforeStart;
	private int waveNumber;
	private float minTimeBetweenSpawns;
	private float maxTimeBetweenSpawns;
	private int numEnemies;
	/// <summary>
	/// Fractional enemy count, so per-wave increases below 1 still add up. With 0.4 per wave it
	/// goes 1.4, 1.8, 2.2, which rounds to 1, 2 and 2 enemies.
	/// </summary>
	private float numEnemiesFloat;
	private bool hasStarted;

	private float numResourceIncreasePerSec;
	private float resourceAccumulator;
	private float resourceSendTimer;

    private int score;
    private int lastScoreSent;
    private float scoreSendTimer;

    private Wave currentWave;

    public GameModeQuickSurvivalManager()
	{
	}
	
	public override void Initialize()
	{
		currentWave = new Wave();
        scoreSendTimer = 0;
        // -1 differs from any score, so the SendScore call at the end of Initialize sends the
        // starting 0.
        lastScoreSent = -1;

		timeBeforeStart = 6.0f;
		waveNumber = 0;
		minTimeBetweenSpawns = 0.1f;
		maxTimeBetweenSpawns = 0.5f;
		numEnemies = 1;
		numEnemiesFloat = numEnemies;
		hasStarted = false;
        score = 0;	

		NUM_ENEMIES_INCREASE_EVERY_WAVE = DebugEngine.Instance.quickSurvivalNumEnemiesIncreasePerWave;
		numResourceIncreasePerSec = DebugEngine.Instance.quickSurvivalNumResourcesPerSec;

		resourceAccumulator = 0;
		resourceSendTimer = 0;
        SendScore();
    }

    private void SendScore()
    {
        if (score != lastScoreSent)
        {
            Context.Me.EventManager.SendEvent(EventId.QuickSurvivalScoreUpdated, score);
            lastScoreSent = score;
        }
    }

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.QuickSurvivalDoUpdate);
		ObserveEvent(EventId.QuickSurvivalSpawnEnemyRequested);
		ObserveEvent(EventId.EntityDied);
        ObserveEvent(EventId.QuickSurvivalGameOver);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
	{
		switch(eventId) 
		{
		case EventId.QuickSurvivalDoUpdate:
			RunQuickSurvialModeLogic(args.FloatValue);
			break;
		case EventId.QuickSurvivalSpawnEnemyRequested:
			SpawnEnemy();
			break;
		case EventId.EntityDied:
			if(args.Entity != null && args.Entity.TeamId == TeamID.Enemy) 
			{
                // Only enemies pay out. Resources come from the costRewardQuickSurvivalBasic
                // entry, and score rises by the entity's rounded max health.
                Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.RewardResources("costRewardQuickSurvivalBasic", args.Entity);
                IncreaseScore(args.Entity);
			}
			break;
        case EventId.QuickSurvivalGameOver:
            // Sends any score change the half-second timer has not sent yet, before the high score
            // is compared.
            SendScore();

            if (score > DebugEngine.Instance.QuickSurvivalHighScore)
            {
                DebugEngine.Instance.QuickSurvivalHighScore = score;
                ES2.Save(score, Utils.GetPrefTag("pref_high_score_quick_survival"));
            }
            break;
		}
	}

	private void IncreaseResource(ResourceType resourceType, int resourceAmount)
	{
		ResourceEvent resourceEvent = Context.Me.CookieManager.ResourceEvent;
		// The shared ResourceEvent from CookieManager is filled with no entity and sent through
		// the GameEvent overload, so EventManager does not reset or pool it.
		resourceEvent.SetParams(null, resourceType, resourceAmount, TeamID.Friendly);
		Context.Me.EventManager.SendEvent(EventId.ResourceReceivedFromEntity, resourceEvent);
	}

    private void IncreaseScore(Entity deadEnemy)
    {
        if (deadEnemy != null)
        {
            HealthComponent healthComponent = deadEnemy.Get<HealthComponent>();
            if (healthComponent != null)
            {
                score += Mathf.RoundToInt(healthComponent.MaxHealth);
            }
        }
    }

    private void RunQuickSurvialModeLogic(float dt) 
	{
		if(currentWave == null) 
		{
			Debug.LogErrorFormat("Current wave is null!");
			return;
		}

        // The timer starts at 0, so it fires on the first tick and then every 0.5 s. SendScore
        // sends only when the score has changed.
        if (scoreSendTimer >= 0)
        {
            scoreSendTimer -= dt;
            if (scoreSendTimer < 0)
            {
                scoreSendTimer = 0.5f;
                SendScore();
            }
        }

		if(resourceSendTimer >= 0) 
		{
			resourceSendTimer -= dt;
			// Every 2 s the rounded accumulator is paid as the same amount of each of the three
			// resources. It is cleared only when something was paid, so slow rates carry over: at
			// 0.2 per second, 0.4 at 2 s rounds to 0 and is kept, and 0.8 at 4 s rounds to 1 and
			// is paid.
			if(resourceSendTimer <= 0) 
			{
				resourceSendTimer = 2.0f;
				
				int resourceReward = Mathf.RoundToInt(resourceAccumulator);
				if(resourceReward > 0) 
				{
					IncreaseResource(ResourceType.Food, resourceReward);
					IncreaseResource(ResourceType.Wood, resourceReward);
					IncreaseResource(ResourceType.Stone, resourceReward);
					resourceAccumulator = 0;
				}
			}
		}
		// Accumulation comes after the payout check, so the payout on the first tick finds
		// nothing.
		resourceAccumulator += numResourceIncreasePerSec * dt;

		// A new Wave stays in state None until Initialize, and DoUpdate rejects that state, so the
		// first wave is queued before the first wave update.
		if(!hasStarted) 
		{
			QueueNextWave();
			hasStarted = true;
		}

		currentWave.DoUpdate(dt);
		// The wave ends once its last spawn has been requested, not when its enemies are dead, and
		// the next wave is queued in that same tick.
		if(currentWave.HasEnded) 
		{
			QueueNextWave();
		}
	}

	private void QueueNextWave()
	{
		waveNumber++;

		numEnemiesFloat += NUM_ENEMIES_INCREASE_EVERY_WAVE;
		numEnemiesFloat = Mathf.Min(numEnemiesFloat, DebugEngine.Instance.quickSurvivalMaxEnemiesPerWave);
		numEnemies = Mathf.RoundToInt(numEnemiesFloat);

        Context.Me.EnemyWaveManager.IncreaseEnemyHealthAndAttack();

        currentWave.Initialize(timeBeforeStart, waveNumber, minTimeBetweenSpawns, maxTimeBetweenSpawns, numEnemies);
		// Only the first wave uses the 6 s lead-in from Initialize. Each later wave waits a random
		// 15 to 24 s.
		timeBeforeStart = UnityEngine.Random.Range(15.0f, 24.0f);
	}

	private void SpawnEnemy()
	{
		// difficulty grows by 1/30 per wave (0.2 at wave 5) and is also the chance of a strong
		// enemy. Strong enemies are allowed only from wave 4, and from wave 29 difficulty is at
		// least 1.
		float difficulty = (1 + waveNumber) / 30.0f;
		bool spawnStrongEnemy = UnityEngine.Random.value < difficulty && waveNumber > 3;
		string enemyId = Context.Me.GameplayManager.GameModeObject.GetNextEnemyId(difficulty, spawnStrongEnemy);
		Vector3 spawnPoint = Context.Me.EnemyWaveManager.GetSpawnPoint();
		Context.Me.SpawnManager.SpawnCharacter(enemyId, Utils.RandomizePosition(spawnPoint, 1.0f), TeamID.Enemy);
	}

	/// <summary>
	/// One wave's state machine: None until Initialize, Initialized while the lead-in counts down,
	/// Started while spawns are requested one random gap apart, and Ended once NumEnemies spawns
	/// have been requested.
	/// </summary>
	private class Wave : ISaveable 
	{
		private float timeBetweenUnitSpawns;
		private float minTimeBetweenUnitSpawns;
		private float maxTimeBetweenUnitSpawns;
		private int numEnemiesSpawned;

		public Wave() 
		{
		}

		public float TimeBeforeStart { get; private set; }
		public WaveState State { get; private set; }
		public int WaveNumber { get; private set; }
		public bool HasEnded { get { return State == WaveState.Ended; } }
		public int NumEnemies { get; private set; }

		public void Initialize(float timeBeforeStart, int waveNumber, float minTimeBetweenSpawns, float maxTimeBetweenSpawns, int numEnemies) 
		{
			TimeBeforeStart = timeBeforeStart;
			State = WaveState.Initialized;
			WaveNumber = waveNumber;
			minTimeBetweenUnitSpawns = minTimeBetweenSpawns;
			maxTimeBetweenUnitSpawns = maxTimeBetweenSpawns;
			RandomizeTimeBetweenUnitSpawns();
			NumEnemies = numEnemies;
			numEnemiesSpawned = 0;
        }

		public void DoUpdate(float dt) 
		{
			if(HasEnded || State == WaveState.None) 
			{
				Debug.LogErrorFormat("Quick Survival Mode wave not expected to be in state: {0}!", State);
                return;
			}

			if(State == WaveState.Initialized) 
			{
				TimeBeforeStart -= dt;
				if(TimeBeforeStart <= 0) 
				{
					// The checks below are separate ifs, so a wave that starts this tick can also
					// request its first spawn in the same tick.
					State = WaveState.Started;
					Context.Me.EventManager.SendEventIntFloat(EventId.QuickSurvivalWaveStarted, WaveNumber, NumEnemies);
				}
			}

			if(State == WaveState.Started) 
			{
				timeBetweenUnitSpawns -= dt;
				// At most one spawn is requested per tick, however large dt is, because the gap is
				// rolled again rather than carried over.
				if(timeBetweenUnitSpawns <= 0) 
				{
					RandomizeTimeBetweenUnitSpawns();
					Context.Me.EventManager.SendEvent(EventId.QuickSurvivalSpawnEnemyRequested);
					numEnemiesSpawned++;
				}
			}

			// Checked in every state, so a wave with NumEnemies of 0 or less ends on its first
			// update, even before its lead-in finishes.
			if(numEnemiesSpawned >= NumEnemies) 
			{
				State = WaveState.Ended;
			}
		}

		private void RandomizeTimeBetweenUnitSpawns() 
		{
			timeBetweenUnitSpawns = UnityEngine.Random.Range(minTimeBetweenUnitSpawns, maxTimeBetweenUnitSpawns);
		}

		/// <summary>
		/// The min and max spawn gaps are saved with the wave, so a wave loaded mid-spawn keeps its
		/// gaps.
		/// </summary>
		public void Load (ES2Reader reader) 
		{
			TimeBeforeStart = reader.Read<float>();
			State = (WaveState)reader.Read<int>();
			WaveNumber = reader.Read<int>();
			timeBetweenUnitSpawns = reader.Read<float>();
			NumEnemies = reader.Read<int>();
			numEnemiesSpawned = reader.Read<int>();
			minTimeBetweenUnitSpawns = reader.Read<float>();
			maxTimeBetweenUnitSpawns = reader.Read<float>();
        }

		public void Save (ES2Writer writer) 
		{
			writer.Write(TimeBeforeStart);
			writer.Write((int)State);
			writer.Write(WaveNumber);
			writer.Write(timeBetweenUnitSpawns);
			writer.Write(NumEnemies);
			writer.Write(numEnemiesSpawned);
			writer.Write(minTimeBetweenUnitSpawns);
			writer.Write(maxTimeBetweenUnitSpawns);
		}
	}

	private enum WaveState 
	{
		None,
		Initialized,
		Started,
		Ended
	}

	/// <summary>
	/// Restores fields in the order Save writes them, then the wave. The two timers and
	/// lastScoreSent are not saved and keep their current values, and SendScore sends the loaded
	/// score if it differs.
	/// </summary>
	public void Load (ES2Reader reader) 
	{
		timeBeforeStart = reader.Read<float>();
		waveNumber = reader.Read<int>();
		minTimeBetweenSpawns = reader.Read<float>();
		maxTimeBetweenSpawns = reader.Read<float>();
		numEnemies = reader.Read<int>();
		numEnemiesFloat = reader.Read<float>();
		hasStarted = reader.Read<bool>();
        score = reader.Read<int>();
        numResourceIncreasePerSec = reader.Read<float>();
		resourceAccumulator = reader.Read<float>();
		currentWave.Load(reader);
        SendScore();
	}

	public void Save (ES2Writer writer) 
	{
		writer.Write(timeBeforeStart);
		writer.Write(waveNumber);
		writer.Write(minTimeBetweenSpawns);
		writer.Write(maxTimeBetweenSpawns);
		writer.Write(numEnemies);
		writer.Write(numEnemiesFloat);
		writer.Write(hasStarted);
        writer.Write(score);
        writer.Write(numResourceIncreasePerSec);
		writer.Write(resourceAccumulator);
		currentWave.Save(writer);
	}
}
