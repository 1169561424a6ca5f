/*
 * Acts as the scene-wide sound player. Awake publishes the instance and creates dedicated audio
 * sources for music and for each UI sound category. PlaySFX maps a string id to an
 * inspector-assigned clip array and plays one clip chosen at random, on the caller's AudioSource
 * or on this object's own source when the caller passes none. A per-frame counter, reset in
 * Update, limits how many sounds start each frame. PlayMusic fades the menu track in or out with
 * DOTween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SFXEngine : MonoBehaviour
{

    #region PROPS
    /// <summary>
    /// Set in Awake, so other code can reach it only after this object has awakened; a later
    /// instance replaces the earlier one.
    /// </summary>
    public static SFXEngine Instance { get; private set; }

    #endregion PROPS

    // SFX
    public AudioClip[] emptySiteTapSounds;
    public AudioClip[] groundTapSounds;
    public AudioClip[] spawnedBuilding;
    public AudioClip[] spawnedVillager;
    public AudioClip[] spawnedWarrior;
    public AudioClip[] spawnedWarriorFemale;
    public AudioClip[] hitWarriorFemale;
    public AudioClip[] spawnedEnemy;
    public AudioClip[] deathScreams;
    public AudioClip[] deathScreamsWoman;
    public AudioClip[] warriorAbility;
    public AudioClip[] villagerWood;
    public AudioClip[] villagerStone;
    public AudioClip[] villagerRake;
    public AudioClip[] villagerDropItem;
    public AudioClip[] felineGrowl;
    public AudioClip[] whooshAir;
    public AudioClip[] wagonWheel;
    public AudioClip[] cannon;
    public AudioClip[] archerArrow;
    public AudioClip[] meleeSwordSounds;
    public AudioClip[] meleeSwordWhooshSounds;
    public AudioClip[] thuds;
    public AudioClip[] rockExplosions;
    public AudioClip[] footSteps;
    private AudioSource audioSource;

    //Music
    public AudioClip gameMusic;
    public AudioClip menuMusic;
    private AudioSource musicAudioSource;
    private bool isMusicPlaying;


    // UI
    public AudioClip[] uiButtonClick;
    private AudioSource uiButtonAudioSource;

    public AudioClip[] uiPopup;
    private AudioSource uiPopupAudioSource;

    public AudioClip[] uiMessagePopup;
    private AudioSource uiMessageAudioSource;

    public AudioClip[] uiTutorialText;
    private AudioSource uiTutorialAudioSource;

    private int sfxPerFrameCounter;

    #region LIFECYCLE

    public void Awake()
    {
        Instance = this;
        sfxPerFrameCounter = 0;

        // The shared fallback source comes from a component already on the object. If none is
        // present it stays null, and game sounds passed without a caller source are skipped.
        audioSource = gameObject.GetComponent<AudioSource>();

        // Separate sources let music and each UI category play without cutting into each other or
        // into game effects.
        musicAudioSource = gameObject.AddComponent<AudioSource>();
        uiButtonAudioSource = gameObject.AddComponent<AudioSource>();
        uiPopupAudioSource = gameObject.AddComponent<AudioSource>();
        uiMessageAudioSource = gameObject.AddComponent<AudioSource>();
        uiTutorialAudioSource = gameObject.AddComponent<AudioSource>();
    }

    #endregion LIFECYCLE


    #region HELPERS

    public void PlayShootSFX(AudioSource audioSource, bool isMinion)
    {
        if (audioSource == null)
        {
            return;
        }
    }

    public void Update()
    {
        // Zeroing the counter every frame makes the limit in PlaySFX a per-frame one.
        if (sfxPerFrameCounter > 0)
        {
            sfxPerFrameCounter = 0;
        }
    }

    public void PlaySFX(AudioSource audioSource, string sfxId)
    {
        if (!(Context.Me.FXManager.IsSFXOn))
        {
            return;
        }

        // The counter rises before the limit check, so calls beyond the limit still count. With
        // numSFXPerFrame at 3, the first three calls play and the fourth onward are dropped until
        // the next Update.
        sfxPerFrameCounter++;
        if (sfxPerFrameCounter > DebugEngine.Instance.numSFXPerFrame)
        {
            return;
        }

        // lookup correct sfx from coll based on sfx ids
        AudioClip[] sfxColl = null;
        // Ids must match exactly, including the SFX| prefix some of them carry. An unknown id
        // leaves the array null, and the call ends without playing anything.
        switch (sfxId)
        {
            case "SpawnedBuilding":
                sfxColl = spawnedBuilding;
                break;

            case "SpawnedVillager":
                sfxColl = spawnedVillager;
                break;

            case "SpawnedWarrior":
                sfxColl = spawnedWarrior;
                break;

            case "SpawnedWarriorFemale":
                sfxColl = spawnedWarriorFemale;
                break;

            case "SpawnedEnemy":
                sfxColl = spawnedEnemy;
                break;

            case "HitWarriorFemale":
                sfxColl = hitWarriorFemale;
                break;

            case "DeathScream":
                sfxColl = deathScreams;
                break;

            case "DeathScreamWoman":
                sfxColl = deathScreamsWoman;
                break;

            case "VillagerWood":
                sfxColl = villagerWood;
                break;

            case "VillagerStone":
                sfxColl = villagerStone;
                break;

            case "VillagerRake":
                sfxColl = villagerRake;
                break;

            case "VillagerDrop":
                sfxColl = villagerDropItem;
                break;

            case "WarriorAbility":
                sfxColl = warriorAbility;
                break;

            case "FelineGrowl":
                sfxColl = felineGrowl;
                break;

            case "SFX|WhooshAir":
                sfxColl = whooshAir;
                break;

            case "SFX|WagonWheel":
                sfxColl = wagonWheel;
                break;

            case "SFX|Cannon":
                sfxColl = cannon;
                break;

            case "ArcherArrowShot":
                sfxColl = archerArrow;
                break;

            case "EmptySite":
                sfxColl = emptySiteTapSounds;
                break;

            case "GroundTap":
                sfxColl = groundTapSounds;
                break;

            case "MeleeSword":
                sfxColl = meleeSwordSounds;
                break;

            case "MeleeSwordWhoosh":
                sfxColl = meleeSwordWhooshSounds;
                break;

            case "Thud":
                sfxColl = thuds;
                break;

            // UI ids replace the caller's source with their own dedicated source.
            case "UIButtonClick":
                sfxColl = uiButtonClick;
                audioSource = uiButtonAudioSource;
                break;

            case "UIPopup":
                sfxColl = uiPopup;
                audioSource = uiPopupAudioSource;
                break;

            case "UIMessagePopup":
                sfxColl = uiMessagePopup;
                audioSource = uiMessageAudioSource;
                break;

            case "UITutorialText":
                sfxColl = uiTutorialText;
                audioSource = uiTutorialAudioSource;
                break;

            case "RockExplosion":
                sfxColl = rockExplosions;
                break;

            case "SFX|FootStep":
                sfxColl = footSteps;
                break;



            default:
                break;
        }

        // fallback option
        if (audioSource == null)
        {
            audioSource = this.audioSource;

            if (audioSource == null)
            {
                return;
            }
        }

        // get random one
        if (sfxColl == null || sfxColl.Length == 0)
        {
            return;
        }


        // With integer arguments, Random.Range excludes the upper bound, so the index runs from 0
        // to Length-1. PlayOneShot lets clips overlap on the same source.
        audioSource.PlayOneShot(sfxColl[UnityEngine.Random.Range(0, sfxColl.Length)]);


    }



    public void PlayMusic(bool play)
    {
        // With music switched off, requests to start are ignored, but requests to stop still go
        // through.
        if (!Context.Me.FXManager.IsMusicOn)
        {
            if (play)
            {
                return;
            }
        }

        if (musicAudioSource != null)
        {

            // Killing running tweens with completion snaps any fade in progress to its end value
            // before a new fade starts.
            musicAudioSource.DOKill(true);

            // Starting only when not already playing avoids restarting the track. Volume is set to
            // 0 after Play so the two-second fade rises from silence to full.
            if (play && !isMusicPlaying)
            {
                musicAudioSource.clip = menuMusic;
                musicAudioSource.Play();

                musicAudioSource.volume = 0;
                musicAudioSource.DOFade(1f, 2f);
            }
            else if (!play && isMusicPlaying)
            {
                // Fading to 0 leaves the source playing silently; the clip is not stopped.
                musicAudioSource.DOFade(0f, 2f);
            }

            // The flag records the request, so a repeated call with the same value does nothing
            // beyond killing the tweens.
            isMusicPlaying = play;
        }

    }

    #endregion HELPERS
}
