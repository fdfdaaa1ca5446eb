/*
 * Plays every game sound: gameplay effects, menu sounds and music, reached through the static
 * Instance that Awake sets. One-shot effects go through PlaySound, which puts the clip, volume and
 * pitch on the next AudioSource in a round-robin pool built in Awake, so a new sound can cut off
 * an older one in the same slot. Most Play methods are thin wrappers that pick a clip, or a random
 * clip from an array, and pass fixed volume or pitch values. Collision sounds are throttled by
 * per-kind flags that are cleared on play and set again by a delayed Invoke. The ball rolling loop
 * and the music objects are handled outside the pool, and SetPause blocks new one-shots without
 * touching sounds already playing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

public class MusicManager : TrickBehaviour2D
{
    /// <summary>
    /// Assigned in Awake, so it is null until some MusicManager has woken, and afterwards it points
    /// at the one that woke most recently.
    /// </summary>
    public static MusicManager Instance;

    public GameObject LevelMusic;
    public GameObject MissionFailedAudio;

    public GameObject GameplayMusicAudio;

    [Header("Individual General Sounds")]
    [Tooltip("Audio When Flipper Flips Up")]
    public AudioClip audioClipGameFlipperUp;
    [Tooltip("Audio When Flipper Flips Down")]
    public AudioClip audioClipGameFlipperDown;
    [Tooltip("Audio When Ball Appears In Pinball")]
    public AudioClip audioClipGameBallSpawn;
    [Tooltip("Audio When Ball Jumps In Pinball")]
    public AudioClip audioClipGameBallJump;
    [Tooltip("Audio When Star Appears In Pinball")]
    public AudioClip audioClipGameStarSpawn;
    [Tooltip("Audio When Ball Hits A Star")]
    public AudioClip audioClipGameStarCollect;
    [Tooltip("Audio When Ball Hits A Target")]
    public AudioClip audioClipGameHitTarget;
    [Tooltip("Audio When Ball Hits A Laser")]
    public AudioClip audioClipGameBallHitLaser;
    [Tooltip("Audio When Laser Hits")]
    public AudioClip audioClipGameHitLaser;
    [Tooltip("Audio When Ball Hits A Switch")]
    public AudioClip audioClipGameHitSwitch;
    [Tooltip("Audio When Ball Hits A Switch")]
    public AudioClip audioClipGameHitSlingshot;
    [Tooltip("Audio When the Player Launches a Nuke")]
    public AudioClip audioClipGameNuke;
    [Tooltip("Audio When a Star Explodes")]
    public AudioClip audioClipGameStarExplosion;
    [Tooltip("Audio When there's a Light Explosion")]
    public AudioClip audioClipGameLightExplosion;
    [Tooltip("Audio When there's an alien gets Hit")]
    public AudioClip audioClipEnemyImpact;
    [Tooltip("Audio When there's an alien gets Squashed")]
    public AudioClip audioClipEnemySquish;
    [Tooltip("Audio When Burning")]
    public AudioClip audioClipBurn;
    [Tooltip("Audio When there's a Grabbing Energy")]
    public AudioClip audioClipGrabEnergy;
    [Tooltip("Audio for when an Ice Cube breaks")]
    public AudioClip iceBreaks;
    [Tooltip("Ball Rolling Sound")]
    public AudioClip BallRolling;
    [Tooltip("Ball Rolling Sound")]
    public AudioClip BallLost;       
    [Tooltip("Mssile Ready Sound")]
    public AudioClip MissileReady;   
    [Tooltip("Low Short Circuit Sound")]
    public AudioClip LowShortCircuit;
    [Tooltip("Loud Short Circuit Sound")]
    public AudioClip LoudShortCircuit;
    [Tooltip("Cabin Door Sound")]
    public AudioClip CabinDoorSound;
    [Tooltip("Asteroid Explosion Sound")]
    public AudioClip AsteroidHit;
    [Tooltip("Coin Received Sound")]
    public AudioClip CoinReceived;
    [Tooltip("Coins Clanging Sound")]
    public AudioClip CoinsClanging;
    [Tooltip("Block Hit Sound")]
    public AudioClip BlockHit;
    [Tooltip("Impact Thud")]
    public AudioClip ImpactThud;
    [Tooltip("Objective Complete")]
    public AudioClip ObjectiveComplete;
    [Tooltip("Ball Hits Rock")]
    public AudioClip BallHitsRock;
    [Tooltip("Ball Hits Flipper")]
    public AudioClip BallHitsFlipper;
    [Tooltip("Balloon Pops")]
    public AudioClip BalloonPop;
    public AudioClip MiniPlungerHitsBall;

    [Header("Rainbow Road Sounds")]
    [Tooltip("Ramp Star Sound")]
    public AudioClip RampStarSound;
    [Tooltip("Ramp Star Sound")]
    public AudioClip RainbowRoadActivationSound;
    [Tooltip("Notes for Rainbow Road Deactivation")]
    public AudioClip[] XylophoneNotes;

    [Header("Menu Sounds")]
    public AudioClip ButtonPressedSound;
    public AudioClip BigButtonPressedSound;
    public AudioClip MenuSwooshSound;
    public AudioClip PressStartSound;
    public AudioClip ActionNotAllowedSound;
    public AudioClip PathProgressSound;
    public AudioClip LevelReachedSound;
    public AudioClip ScoreTallySound;
    public AudioClip ScoreLimitSound;
    public AudioClip EquipItem;
    public AudioClip UnEquipItem;

    [Header("Map Sounds")]
    [Tooltip("Lift Off Sound")]
    public AudioClip LiftOffSound;

    [Header("Boss Sounds")]
    [Tooltip("Worm Hit Sound")]
    public AudioClip WormVulnerable;

    [Header("Story Sounds")]
    [Tooltip("Robot Talk Sound")]
    public AudioClip RobotTalkSound;
    public AudioClip RobotAdvanceText;
    public AudioClip TutorialActionComplete;

    [Header("Sound Groups")]
    public AudioClip[] GrabCoinSound;

    [Tooltip("Audios for when the enemy hits the Terrain")]
    public AudioClip[] SmallSquishes;

    [Tooltip("Audios for when the ball hits the wall")]
    public AudioClip[] ballHitsWall;

    [Tooltip("Audios for when the ball hits Glass")]
    public AudioClip[] BallHitsGlass;

    [Tooltip("Audios for when the ball hits metal")]
    public AudioClip[] BallHitsMetal;

    [Tooltip("Audio When Ball Hits Bumpers")]
    public AudioClip[] BumperSounds;
    [Tooltip("Bass Sounds When Ball Hits Bumpers")]
    public AudioClip[] KeySounds;
    [Tooltip("Border Laser")]
    public AudioClip[] BorderLaserSounds;

    public bool PlayLevelMusicOnLoad = false;
    
    AudioSource _ballRollingAudioSource;

    [Header("Settings")]
    [Tooltip("How many Audio Sources in the pool")]
    public int SoundBufferSize = 5;
    
    /// <summary>
    /// Round-robin pool of AudioSources added to this GameObject; currentAudioSource is the slot
    /// the next PlaySound tries first.
    /// </summary>
    AudioSource[] audios;
    /// <summary>
    /// Sources that PlaySound skips while choosing a slot; FreeSound removes entries.
    /// </summary>
    List<AudioSource> _lockedSounds;

    int currentAudioSource;
    bool isPaused;
    /// <summary>
    /// Cleared by SetPause(true); while false, PlaySound and StopSound do nothing.
    /// </summary>
    bool isPlaying = true;

    /// <summary>
    /// Throttle gates, one per collision sound kind: false blocks the sound. Each is set true only
    /// in Awake, so calls made before Awake are dropped.
    /// </summary>
    bool _canPlayWallSound = false;
    bool _canPlayGlassSound = false;
    bool _canPlayFlipperSound = false;
    bool _canPlayMetalSound = false;
    bool _canPlayXylophoneSound = false;
    bool _canPlayThudSound = false;
    bool _canPlayBorderLaser = false;

    /// <summary>
    /// Shared by flipper up and flipper down, so only one flipper sound starts per 0.033 s window.
    /// </summary>
    bool _playedFlipperSoundThisFrame;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        _lockedSounds = new List<AudioSource>();

        // Builds the pool only when none exists yet.
        if (audios == null || audios.Length.Equals(0))
        {
            audios = new AudioSource[SoundBufferSize];
            for (int i = 0; i < audios.Length; i++)
            {
                audios[i] = gameObject.AddComponent<AudioSource>();
                // 255 is the lowest AudioSource priority, so these one-shots are the first voices
                // Unity drops when it runs out of voices.
                audios[i].priority = 255;
                audios[i].volume = 1f;
                audios[i].maxDistance = 100f;
            }
        }

        _canPlayWallSound = true;
        _canPlayGlassSound = true;
        _canPlayFlipperSound = true;
        _canPlayMetalSound = true;
        _canPlayXylophoneSound = true;
        _canPlayThudSound = true;
        _canPlayBorderLaser = true;
    }
    
    // Use this for initialization
    void Start ()
    {
        // The rolling loop gets its own source outside the pool, so one-shots never overwrite it.
        _ballRollingAudioSource = gameObject.AddComponent<AudioSource>();
        _ballRollingAudioSource.clip = BallRolling;
        _ballRollingAudioSource.priority = 255;
        _ballRollingAudioSource.volume = GlobalDeclarations.MinRollingSoundVolume;
        _ballRollingAudioSource.loop = true;
        // With playOnAwake set, enabling the component starts the loop and disabling it stops the
        // loop. PlayBallRolling and PauseRolling rely on this instead of calling Play and Stop.
        _ballRollingAudioSource.playOnAwake = true;

        // Starts disabled, so the loop stays silent until PlayBallRolling or SetRollingProperties
        // runs.
        _ballRollingAudioSource.enabled = false;

        _ballRollingAudioSource.maxDistance = 100f;

        if (LevelMusic != null)
        {
            // Level music is switched by activating or deactivating its GameObject.
            LevelMusic.SetActive(PlayLevelMusicOnLoad);
        }
    }
    
    /// <summary>
    /// Only gates new one-shots; sounds already playing keep going, and PauseAllGameSounds halts
    /// those.
    /// </summary>
    public void SetPause(bool state)
    {
        isPlaying = !state;
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }

    public void PlayLevelMusic()
    {
        try
        {
            if (LevelMusic == null)
            {
                return;
            }

            LevelMusic.SetActive(true);
        }
        catch (Exception)
        {
            
        }
    }

    public void StopLevelMusic()
    {
        try
        {
            if (LevelMusic == null)
            {
                return;
            }

            LevelMusic.SetActive(false);
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Reverses PlayMissionFailed. If MissionFailedAudio is null, the first call throws into the
    /// empty catch, so gameplay music is not turned back on either.
    /// </summary>
    public void RestoreLevelMusic()
    {
        try
        {
            MissionFailedAudio.SetActive(false);
            GameplayMusicAudio.SetActive(true);
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// If GameplayMusicAudio is null, the exception is raised before the failure audio is
    /// activated.
    /// </summary>
    public void PlayMissionFailed()
    {
        try
        {
            GameplayMusicAudio.SetActive(false);
            MissionFailedAudio.SetActive(true);
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Skips if any flipper sound started in the last 0.033 s. Otherwise it closes the shared gate
    /// and starts a Timing coroutine to reopen it, adding the handle to the inherited
    /// _coroutineHandles list.
    /// </summary>
    public void PlayFlipperUp()
    {
        if(_playedFlipperSoundThisFrame)
            return;

        _playedFlipperSoundThisFrame = true;
        _coroutineHandles.Add(Timing.RunCoroutine(_ReenableFlipperSound()));

        // Flipper up plays at volume 0.4 with no delay; flipper down uses 0.2.
        PlaySound(audioClipGameFlipperUp, 0f, 0.4f);
    }

    public void PlayFlipperDown()
    {
        if (_playedFlipperSoundThisFrame)
            return;

        _playedFlipperSoundThisFrame = true;
        _coroutineHandles.Add(Timing.RunCoroutine(_ReenableFlipperSound()));
        PlaySound(audioClipGameFlipperDown, 0f, 0.2f);
    }

    /// <summary>
    /// Reopens the flipper gate after 0.033 s, about one frame at 30 fps, so pressing both flippers
    /// together gives a single sound.
    /// </summary>
    IEnumerator<float> _ReenableFlipperSound()
    {
        yield return Timing.WaitForSeconds(0.033f);

        _playedFlipperSoundThisFrame = false;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every index it returns is valid.
    /// KeySounds must hold at least one clip: an empty array makes Range return 0, and that read
    /// throws outside PlaySound's try.
    /// </summary>
    public void PlayBumper()
    {
        if (KeySounds == null)
        {
            return;
        }

        int RandomIndex = UnityEngine.Random.Range(0, KeySounds.Length);
        PlaySound(KeySounds[RandomIndex]);
    }

    /// <summary>
    /// Same random pick as PlayBumper, but from BumperSounds, which must also be non-empty.
    /// </summary>
    public void PlayBumperBalloon()
    {
        if (BumperSounds == null)
        {
            return;
        }

        int RandomIndex = UnityEngine.Random.Range(0, BumperSounds.Length);
        PlaySound(BumperSounds[RandomIndex]);
    }

    /// <summary>
    /// Same clip pool as PlayBumper, played at 0.6 volume for softer hits.
    /// </summary>
    public void PlaySoftBumper()
    {
        if (KeySounds == null)
        {
            return;
        }

        int RandomIndex = UnityEngine.Random.Range(0, KeySounds.Length);
        PlaySound(KeySounds[RandomIndex], volume: 0.6f);
    }

    public void PlayHitTarget()
    {
        PlaySound(audioClipGameHitTarget);
    }

    public void PlayLaserHitBall()
    {
        PlaySound(audioClipGameBallHitLaser);
    }

    public void PlayLaserHit()
    {
        PlaySound(audioClipGameHitLaser, volume: 0.5f);
    }

    public void PlaySlingshot()
    {
        PlaySound(audioClipGameHitSlingshot);
    }

    public void PlayStarCollect()
    {
        PlaySound(audioClipGameStarCollect);
    }

    public void PlayNukeSound()
    {
        PlaySound(audioClipGameNuke);
    }

    public void PlayStarExplosionSound()
    {
        PlaySound(audioClipGameStarExplosion);
    }

    public void PlayLightExplosionSound()
    {
        PlaySound(audioClipGameLightExplosion);
    }

    public void PlayMiniPlungerHitsBall()
    {
        PlaySound(MiniPlungerHitsBall);
    }

    /// <summary>
    /// delay is passed on to PlayDelayed, in seconds.
    /// </summary>
    public void PlaySquishingSound(float delay = 0f)
    {
        PlaySound(audioClipEnemySquish, delay);
    }

    public void PlaySmallSquishSound()
    {
        if (SmallSquishes == null)
        {
            return;
        }

        int RandomIndex = UnityEngine.Random.Range(0, SmallSquishes.Length);
        PlaySound(SmallSquishes[RandomIndex]);
    }

    public void PlayIceBreakingSound()
    {
        PlaySound(iceBreaks);
    }

    public void PlayBurnSound()
    {
        PlaySound(audioClipBurn);
    }

    public void PlayAsteroidExplosionSound()
    {
        PlaySound(AsteroidHit);
    }

    public void PlayRockHitSound()
    {
        PlaySound(BallHitsRock);
    }

    public void PlayBallLostSound()
    {
        PlaySound(BallLost);
    }

    public void PlayCabinDoorSound()
    {
        PlaySound(CabinDoorSound);
    }

    public void PlayGrabCoin()
    {
        if (GrabCoinSound == null)
        {
            return;
        }

        int RandomIndex = UnityEngine.Random.Range(0, GrabCoinSound.Length);
        PlaySound(GrabCoinSound[RandomIndex]);
    }

    public void PlayCoinReceivedSound()
    {
        PlaySound(CoinReceived);
    }

    public void PlayCoinsClangingSound()
    {
        PlaySound(CoinsClanging);
    }

    /// <summary>
    /// Enabling the playOnAwake source starts the loop. Before Start the source is null, so the
    /// exception is swallowed and nothing plays.
    /// </summary>
    public void PlayBallRolling()
    {
        try
        {
            _ballRollingAudioSource.enabled = true;
        }
        catch (Exception)
        {
            
        }
    }

    public void PauseRolling()
    {
        try
        {
            _ballRollingAudioSource.enabled = false;
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Resumes through the same enable path that starts the loop.
    /// </summary>
    public void UnPauseRolling()
    {
        PlayBallRolling();
    }

    /// <summary>
    /// Pitch and volume are set before enabling, so the loop starts with them already applied.
    /// Example: SetRollingProperties(1.2f, 0.5f) plays the loop 20% faster and higher at half
    /// volume.
    /// </summary>
    public void SetRollingProperties(float pitch, float volume)
    {
        try
        {
            _ballRollingAudioSource.pitch = pitch;
            _ballRollingAudioSource.volume = volume;
            PlayBallRolling();
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Pitch 0.5 plays the clip an octave lower and twice as long, at half volume.
    /// </summary>
    public void PlayMissileReady()
    {
        PlaySound(MissileReady, volume: 0.5f, pitch: 0.5f);
    }

    public void PlayLowShortCircuit()
    {
        PlaySound(LowShortCircuit);
    }

    public void PlayLoudShortCircuit()
    {
        PlaySound(LoudShortCircuit);
    }

    /// <summary>
    /// Stops the source and removes it from the locked list, so PlaySound may pick it again; a null
    /// source throws and the exception is swallowed.
    /// </summary>
    public void FreeSound(AudioSource sound)
    {
        try
        {
            sound.Stop();
            _lockedSounds.Remove(sound);
        }
        catch (Exception)
        {
            
        }
    }

    public void PlayBallSpawn()
    {
        PlaySound(audioClipGameBallSpawn);
    }

    public void PlayBallJump()
    {
        PlaySound(audioClipGameBallJump);
    }

    /// <summary>
    /// Death types not matched here play nothing, and enemyType does not affect the choice.
    /// </summary>
    public void PlayDeathSound(GlobalDeclarations.DeathType deathType, GlobalDeclarations.InvaderType enemyType)
    {
        switch (deathType)
        {
            case GlobalDeclarations.DeathType.NormalDeath:
                PlayMiniPlungerHitsBall();
                break;
            case GlobalDeclarations.DeathType.DeathByFire:
                PlayBurnSound();
                break;
            case GlobalDeclarations.DeathType.Kamikaze:
                PlayLightExplosionSound();
                break;
            case GlobalDeclarations.DeathType.DeathByIce:
                PlayIceBreakingSound();
                break;
        }
    }

    /// <summary>
    /// Played at 0.1 volume.
    /// </summary>
    public void PlayGrabEnergySound()
    {
        PlaySound(audioClipGrabEnergy, volume: 0.1f);
    }

    public void PlayButtonPressedSound()
    {
        PlaySound(ButtonPressedSound);
    }

    public void PlayBigButtonPressedSound()
    {
        PlaySound(BigButtonPressedSound);
    }

    public void PlayMenuSwooshSound()
    {
        PlaySound(MenuSwooshSound);
    }

    public void PlayStartSound()
    {
        PlaySound(PressStartSound);
    }

    public void PlayActionNotAllowedSound()
    {
        PlaySound(ActionNotAllowedSound);
    }

    public void PlayPathProgress()
    {
        PlaySound(PathProgressSound);
    }

    public void PlayLevelReached()
    {
        PlaySound(LevelReachedSound);
    }
    
    public void PlayRobotTalkSound()
    {
        PlaySound(RobotTalkSound);
    }

    public void PlayRobotAdvanceTextSound()
    {
        PlaySound(RobotAdvanceText);
    }

    public void PlayTutorialActionComplete()
    {
        PlaySound(TutorialActionComplete);
    }

    /// <summary>
    /// Returns the pool index from PlaySound so the caller can later pass it to StopSound and cut
    /// the tally short.
    /// </summary>
    public int PlayScoreTallySound()
    {
        return PlaySound(ScoreTallySound);
    }

    public void PlayScoreLimitSound()
    {
        PlaySound(ScoreLimitSound);
    }

    public void PlayEquipItemSound()
    {
        PlaySound(EquipItem);
    }

    public void PlayUnequipItemSound()
    {
        PlaySound(UnEquipItem);
    }

    /// <summary>
    /// Drops the call if a wall sound started within the last 0.2 s. Otherwise it closes the gate,
    /// plays a random wall clip at the given volume and schedules ReenableWallSound. Example: hits
    /// at 0.0, 0.1 and 0.25 s are heard at 0.0 and 0.25 only.
    /// </summary>
    public void PlayHitWallSound(float volume)
    {
        if(!_canPlayWallSound)
            return;

        _canPlayWallSound = false;

        PlaySound(ballHitsWall[UnityEngine.Random.Range(0, ballHitsWall.Length)], volume: volume);

        // Invoke finds the method by its string name, so renaming ReenableWallSound without
        // updating this string leaves the gate closed from then on.
        Invoke("ReenableWallSound", 0.2f);
    }

    /// <summary>
    /// Same gate pattern as the wall sound, with a 0.4 s window.
    /// </summary>
    public void PlayImpactThud(float volume)
    {
        if (!_canPlayThudSound)
            return;

        _canPlayThudSound = false;

        PlaySound(ImpactThud, volume: volume);

        Invoke("ReenableThudSound", 0.4f);
    }

    /// <summary>
    /// 0.4 s window. BorderLaserSounds must be non-empty, since the index is read outside
    /// PlaySound's try.
    /// </summary>
    public void PlayBorderLaserHit(float volume)
    {
        if (!_canPlayBorderLaser)
            return;

        _canPlayBorderLaser = false;

        PlaySound(BorderLaserSounds[UnityEngine.Random.Range(0, BorderLaserSounds.Length)], volume: volume);

        Invoke("ReenableBorderLaserSound", 0.4f);
    }

    /// <summary>
    /// index selects the clip directly and must be a valid index into BallHitsGlass; the gate
    /// window is 0.2 s.
    /// </summary>
    public void PlayHitGlassSound(int index)
    {
        if (!_canPlayGlassSound)
            return;

        _canPlayGlassSound = false;

        PlaySound(BallHitsGlass[index]);

        Invoke("ReenableGlassSound", 0.2f);
    }

    /// <summary>
    /// 0.2 s gate for ball-on-flipper hits, separate from the flip-sound gate used by PlayFlipperUp
    /// and PlayFlipperDown.
    /// </summary>
    public void PlayHitFlipperSound(float volume)
    {
        if (!_canPlayFlipperSound)
            return;

        _canPlayFlipperSound = false;

        PlaySound(BallHitsFlipper, volume: volume);

        Invoke("ReenableFlipperSound", 0.2f);
    }
    
    /// <summary>
    /// Same as the glass sound: index must be valid for BallHitsMetal, with a 0.2 s window.
    /// </summary>
    public void PlayHitMetalSound(int index)
    {
        if (!_canPlayMetalSound)
            return;

        _canPlayMetalSound = false;

        PlaySound(BallHitsMetal[index]);

        Invoke("ReenableMetalSound", 0.2f);
    }

    /// <summary>
    /// Target of the delayed Invoke in PlayHitWallSound; its name must match that string.
    /// </summary>
    void ReenableWallSound()
    {
        _canPlayWallSound = true;
    }

    void ReenableThudSound()
    {
        _canPlayThudSound = true;
    }

    void ReenableBorderLaserSound()
    {
        _canPlayBorderLaser = true;
    }

    void ReenableGlassSound()
    {
        _canPlayGlassSound = true;
    }

    void ReenableFlipperSound()
    {
        _canPlayFlipperSound = true;
    }

    void ReenableMetalSound()
    {
        _canPlayMetalSound = true;
    }
    
    public void PlayWormHit()
    {
        PlaySound(WormVulnerable);
    }

    public void PlayLiftOffSound()
    {
        PlaySound(LiftOffSound);
    }

    public void PlayStarRamp()
    {
        PlaySound(RampStarSound);
    }

    public void PlayRainbowRoadActivationSound()
    {
        PlaySound(RainbowRoadActivationSound);
    }

    /// <summary>
    /// Returns false when the 0.12 s gate is closed and force is false. A forced call plays anyway,
    /// but still closes the gate and queues another reenable, so it also blocks unforced notes for
    /// the next 0.12 s. Example: unforced calls at 0 and 0.05 s return true, then false.
    /// </summary>
    public bool PlayXylophoneSound(int index, float pitch, bool force = false)
    {
        if(!_canPlayXylophoneSound && !force)
            return false;

        _canPlayXylophoneSound = false;

        PlaySound(XylophoneNotes[index], pitch: pitch);

        Invoke("ReenableXylophoneSound", 0.12f);

        return true;
    }

    void ReenableXylophoneSound()
    {
        _canPlayXylophoneSound = true;
    }

    public void PlayBlockHitSound()
    {
        PlaySound(BlockHit);
    }

    public void PlayObjectiveCompleteSound()
    {
        PlaySound(ObjectiveComplete);
    }

    public void PlayBalloonPop()
    {
        PlaySound(BalloonPop);
    }

    /// <summary>
    /// Pauses only the pool; the rolling loop and the music objects are not affected.
    /// </summary>
    public void PauseAllGameSounds()
    {
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].Pause();
        }
    }

    public void UnpauseAllGameSounds()
    {
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].UnPause();
        }
    }

    /// <summary>
    /// Returns the slot index held on entry, or 0 for a null clip, while paused, or on any
    /// exception.
    /// </summary>
    public int PlaySound(AudioClip sound, float delay = 0f, float volume = 1f, float pitch = 1f)
    {
        try
        {
            if (sound == null)
            {
                Debug.Log("Tried to play missing sound");
                return 0;
            }
            if (IsPlaying())
            {
                // Captured before the locked-slot scan below, so it holds the cursor value on
                // entry.
                int index = currentAudioSource;

                //Find the first unlocked sound
                if (_lockedSounds.Count < audios.Length)
                {
                    // Runs only when at least one source is unlocked, which lets the scan stop.
                    // When every source is locked, the scan is skipped and the current slot is
                    // reused.
                    while (_lockedSounds.Contains(audios[currentAudioSource]))
                    {
                        currentAudioSource++;
                        if (currentAudioSource > audios.Length - 1)
                        {
                            currentAudioSource = 0;
                        }
                    }
                }

                // Assigning a new clip to a busy source cuts off what it was playing. With the
                // default 5 slots and none locked, the sixth overlapping sound replaces the first.
                audios[currentAudioSource].clip = sound;
                audios[currentAudioSource].volume = volume;
                audios[currentAudioSource].pitch = pitch;

                // PlayDelayed takes seconds; 0 starts the sound at once.
                audios[currentAudioSource].PlayDelayed(delay);

                // Advances with wraparound: with 5 slots, slot 4 is followed by slot 0.
                currentAudioSource++;
                if (currentAudioSource > audios.Length - 1)
                {
                    currentAudioSource = 0;
                }

                return index;
            }
        }
        catch (Exception)
        {
            
        }

        return 0;
    }

    /// <summary>
    /// Does nothing while paused; an out-of-range index throws into the empty catch.
    /// </summary>
    public void StopSound(int index)
    {
        try
        {
            if (IsPlaying())
            {
                audios[index].Stop();
            }
        }
        catch (Exception)
        {
            
        }
    }
}
