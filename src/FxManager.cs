/*
 * Holds the music and sound-effect on/off flags, flips them on toggle events, stores them as ES2
 * prefs and forwards sound requests to SFXEngine.
 */
using UnityEngine;

public class FXManager : ManagerBase, IPrefsSaveable 
{
	public FXManager()
	{
	}

	public bool IsMusicOn { get; private set; }
	public bool IsSFXOn { get; private set; }

	public override void Initialize()
	{
		// Both flags default to on. LoadPrefs then overrides only the flags that have a saved key.
		IsMusicOn = true;
		IsSFXOn = true;
		LoadPrefs();
	}

	public override void RegisterEvents()
	{
		ObserveEvent(EventId.AnimationEventSFXReceived);
		ObserveEvent(EventId.AnimationEventVFXReceived);
		ObserveEvent(EventId.PlaySFX);
		ObserveEvent(EventId.ToggleMusicOnOff);
		ObserveEvent(EventId.ToggleSFXOnOff);
		ObserveEvent(EventId.AllManagersInitialized);
	}

	public override void OnEvent(EventId eventid, GameEvent args)
	{
		// A null args gives a null entity here instead of throwing.
		Entity entity = (args != null) ? args.Entity : null;
		switch(eventid) 
		{
		case EventId.ToggleMusicOnOff:
			IsMusicOn = !IsMusicOn;
			SFXEngine.Instance.PlayMusic(IsMusicOn);
			SavePrefs();
			break;
		case EventId.ToggleSFXOnOff:
			IsSFXOn = !IsSFXOn;
			// The SFX flag is copied onto the EverLoopController object's active state;
			// AllManagersInitialized applies it once at start.
			ResetEverloopController();
			SavePrefs();
			break;
		case EventId.PlaySFX:
			SFXEngine.Instance.PlaySFX(args.Cookie as AudioSource, args.StringValue);
			break;
		case EventId.AnimationEventSFXReceived:
			string sfxId = args.StringValue;
			PlaySFX(sfxId, entity);
			break;
		case EventId.AnimationEventVFXReceived:
			// An as-cast: an args object that is not an AnimationVFXReceivedEvent makes vfxEvent
			// null.
			AnimationVFXReceivedEvent vfxEvent = args as AnimationVFXReceivedEvent;
			PlayVFX(vfxEvent.VFXId, vfxEvent.LocatorId, entity);
			break;
		case EventId.AllManagersInitialized:
			ResetEverloopController();
			break;
		}
	}

	private void ResetEverloopController() 
	{
		// Skipped when the scene has no EverLoopController.
		if(SceneObjectContainer.Instance.EverLoopController != null) 
		{
			SceneObjectContainer.Instance.EverLoopController.SetActive(IsSFXOn);
		}
	}

	private void PlaySFX(string sfxId, Entity entity) 
	{
		SFXEngine.Instance.PlaySFX(entity.AudioSource, sfxId);
	}

	private void PlayVFX(string vfxId, string locatorId, Entity entity) {

	}

	public void LoadPrefs() 
	{
		string key = Utils.GetPrefTag("pref_music_on");
		if(ES2.Exists(key)) 
		{
			IsMusicOn = ES2.Load<bool>(key);
		}
		key = Utils.GetPrefTag("pref_sfx_on");
		if(ES2.Exists(key)) 
		{
			IsSFXOn = ES2.Load<bool>(key);
		}
	}

	/// <summary>
	/// Writes both flags on every toggle, under the same keys that LoadPrefs reads.
	/// </summary>
	public void SavePrefs() 
	{
		ES2.Save(IsMusicOn, Utils.GetPrefTag("pref_music_on"));
		ES2.Save(IsSFXOn, Utils.GetPrefTag("pref_sfx_on"));
	}
}
