/*
 * Writes and reads a single save file that holds the state of many game managers, one after
 * another in a fixed order. A version string and a UTC tick count lead the file. Load refuses a
 * file with a different version, then passes the same reader to each manager, which reads its own
 * fields in sequence. Save and Load both catch exceptions and report them as analytics events, and
 * the file is deleted when the game ends.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.IO;

public class SaveGameManager : ManagerBase {

	const string fileName = "vikingvillage.sav";
	/// <summary>
	/// A saved file whose stored string differs from this is refused, so changing it makes every
	/// existing save unloadable.
	/// </summary>
	const string version = "prod4.9"; 

	/// <summary>
	/// Unscaled time of the last completed save; SaveInternal uses it to skip repeats.
	/// </summary>
	[SerializeField]
	private float lastGameSaveTime = 0;

	public override void Initialize() {
		lastGameSaveTime = 0;
	}

	public override void RegisterEvents() {
		ObserveEvent(EventId.GameOver);
	}

	public override void OnEvent(EventId eventId, GameEvent args) {
		switch(eventId) {
			// A finished game leaves no file to resume.
			case EventId.GameOver:
				DeleteSaveFile();
				break;
		}
	}

	string GetFileNameWithFullPath() {
		return Application.persistentDataPath + Path.DirectorySeparatorChar + fileName;
	}

	public bool DoesSaveFileExist() {
		string fileNameWithFullPath = GetFileNameWithFullPath();
		return File.Exists(fileNameWithFullPath);
	}

	public void DeleteSaveFile() {
		string fileNameWithFullPath = GetFileNameWithFullPath();
		if (!string.IsNullOrEmpty(fileNameWithFullPath)) { 
			if (DoesSaveFileExist()) {
				File.Delete(fileNameWithFullPath);
			}
		}
	}

	/// <summary>
	/// Any exception during loading, including one part-way through the managers, is sent as an
	/// analytics event with the message in its name, and the method returns false.
	/// </summary>
	public bool Load() {
		try {
			return LoadInternal();
		}
		catch(Exception ex) {
			Analytics.CustomEvent(string.Format("savedGameLoadError-{0}", ex.Message));
		}
		return false;
	}

	bool LoadInternal() {
		if (!DoesSaveFileExist()) {
			Debug.LogFormat("SaveGameManager->Load: Save file doesn't exist.");
			return false;
		}

		ISaveable player1Research = Context.Me.ResearchManager;
		ISaveable gameplayManager = Context.Me.GameplayManager;
		ISaveable player1BuildingManager = Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager;
		ISaveable player2BuildingManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).BuildingManager;
		ISaveable player1PlayerManager = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager;
		ISaveable player2PlayerManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).PlayerManager;
		ISaveable dayNightManager = Context.Me.DayNightManager;
		ISaveable shipManager = Context.Me.FinalShipManager;
		ISaveable player1ResourceManager = Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager;
		ISaveable player2ResourceManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).ResourceManager;
		ISaveable player2WaveManager = Context.Me.EnemyWaveManager;
		ISaveable creepManager = Context.Me.CreepManager;
		ISaveable statsManager = Context.Me.StatsManager;
		ISaveable tutorialManager = Context.Me.TutorialManager;
		ISaveable quickSurvivalManager = Context.Me.GameModeQuickSurvivalManager;

		using (ES2Reader reader = ES2Reader.Create(fileName)) {

			//version check
			string savedVersion = reader.Read<string>();
			// Returns before any manager has read anything, so their state stays as it was.
			if (savedVersion != SaveGameManager.version) {
				Debug.LogErrorFormat("Save game version mismatch - saved version: {0}, actual version: {1}", savedVersion, SaveGameManager.version);
				return false;
			}
		
			//time
			var savedTimeString = reader.Read<string>();
			long resultTime;
			// The tick value is only logged; a bad value does not stop the load.
			if (Int64.TryParse(savedTimeString, out resultTime)) {
				var dateTime = new DateTime(resultTime);
				Debug.LogFormat("SaveGameManager->Load: Loaded save game time: {0}", dateTime.ToLongTimeString());
			} else {
				Debug.LogErrorFormat("SaveGameManager->Load: Couldn't parse save time string: {0}", savedTimeString);
			}

			// Set before the managers load, so that GameStarted in ResourceManager keeps the
			// loaded amounts instead of the initial ones.
			Context.Me.GameplayManager.IsSavedGame = true;

			// This order must match SaveInternal exactly, because each manager consumes its own
			// fields from one sequential stream. Player 1 is the main player and player 2 is the
			// Enemy team.
			player1Research.Load(reader);
			gameplayManager.Load(reader);
			player1BuildingManager.Load(reader);
			player2BuildingManager.Load(reader);
			player1PlayerManager.Load(reader);
			player2PlayerManager.Load(reader);
			dayNightManager.Load(reader);
			shipManager.Load(reader);
			player1ResourceManager.Load(reader);
			player2ResourceManager.Load(reader);
			player2WaveManager.Load(reader);
			creepManager.Load(reader);
			statsManager.Load(reader);
			tutorialManager.Load(reader);
			quickSurvivalManager.Load(reader);

			Debug.LogFormat("SaveGameManager: Loaded data");
		}
		return true;
	}

	public void Save() {
		try {
			SaveInternal();
		}
		catch(Exception ex) {
			Analytics.CustomEvent(string.Format("savedGameSaveError-{0}", ex.Message));
		}
	}

	/// <summary>
	/// Skips a second save requested within 0.001 seconds of unscaled time of the last one; since
	/// the field starts at 0, a save made that close to zero is skipped as well.
	/// </summary>
	void SaveInternal() {
		if (Utils.IsEqual(lastGameSaveTime, Time.unscaledTime, 0.001f)) {
			Debug.LogFormat("SaveGameManager->Save: Skipping save as the game was saved recently ({0})", lastGameSaveTime);
			return;
		}

		ISaveable player1Research = Context.Me.ResearchManager;
		ISaveable gameplayManager = Context.Me.GameplayManager;
		ISaveable player1BuildingManager = Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager;
		ISaveable player2BuildingManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).BuildingManager;
		ISaveable player1PlayerManager = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager;
		ISaveable player2PlayerManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).PlayerManager;
		ISaveable dayNightManager = Context.Me.DayNightManager;
		ISaveable shipManager = Context.Me.FinalShipManager;
		ISaveable player1ResourceManager = Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager;
		ISaveable player2ResourceManager = Context.Me.PlayerContextManager.GetPlayer(TeamID.Enemy).ResourceManager;
		ISaveable player2WaveManager = Context.Me.EnemyWaveManager;
		ISaveable creepManager = Context.Me.CreepManager;
		ISaveable statsManager = Context.Me.StatsManager;
		ISaveable tutorialManager = Context.Me.TutorialManager;
		ISaveable quickSurvivalManager = Context.Me.GameModeQuickSurvivalManager;

		using (ES2Writer writer = ES2Writer.Create(fileName)) {
			//version
			writer.Write<string>(version);
			//ticks
			writer.Write<string>(DateTime.UtcNow.Ticks.ToString());
			
			player1Research.Save(writer);
			gameplayManager.Save(writer);
			player1BuildingManager.Save(writer);
			player2BuildingManager.Save(writer);
			player1PlayerManager.Save(writer);
			player2PlayerManager.Save(writer);
			dayNightManager.Save(writer);
			shipManager.Save(writer);
			player1ResourceManager.Save(writer);
			player2ResourceManager.Save(writer);
			player2WaveManager.Save(writer);
			creepManager.Save(writer);
			statsManager.Save(writer);
			tutorialManager.Save(writer);
			quickSurvivalManager.Save(writer);
			writer.Save(false);
			writer.writer.Flush();

			Debug.LogFormat("SaveGameManager: Saved game at: {0}. Last save at: {1}", Time.unscaledTime, lastGameSaveTime);
		}

		// Updated only after the writer block finishes without an exception, so a failed save does
		// not block the next attempt.
		lastGameSaveTime = Time.unscaledTime;
	}
}
