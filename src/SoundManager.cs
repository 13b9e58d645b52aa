/*
 * Plays the game's sound effects, each on its own AudioSource, and applies global volume and mute
 * settings to all of them. Clips are loaded on demand from Resources under Sounds/ and are
 * reloaded only when the requested name differs from the name of the clip already loaded. Volume
 * and mute changes arrive as Messenger events, registered in Awake and removed in OnDestroy. The
 * static inst property finds the scene's instance the first time it is used.
 */
using UnityEngine;
using Debug = MyDebug.Debug;

public class SoundManager : MonoBehaviour
{
	public AudioSource missileFireSource;
	public AudioSource missileExplosionSource;
    public AudioSource cannonFireSource;
	public AudioSource cannonHitSource;
	public AudioSource incomingSource;
	public AudioSource planeExplosionSource;
	public AudioSource flySoundSource;
	public AudioSource specialMoveSource;
	public AudioSource DFMSoundSource;
    public AudioSource clickSource;
	public AudioSource clockSoundSource;

	/// <summary>
	/// Per-source multipliers that ChangeSoundVolume applies to the shared volume; for vol 0.4, the
	/// missile fire source gets 0.8 and the fly sound gets 0.2.
	/// </summary>
	float missileFireSourceModule = 2.0f;
	float missileExplosionSourceModule = 1.0f;
	float cannonFireSourceModule = 0.8f;
	float cannonHitSourceModule = 1.0f;
	float incomingSourceModule = 1.0f;
	float planeExplosionSourceModule = 1.0f;
	float flySoundSourceModule = 0.5f;
	float specialMoveSourceModule = 1.0f;
	float DFMSoundSourceModule = 1.0f;
	float clockSoundSourceModule = 1.5f;

    private static SoundManager _instance = null;

    /// <summary>
    /// Works like inst but logs nothing, so callers can test for a SoundManager before using it.
    /// </summary>
    public static bool Exists()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        }

        return _instance != null;
    }
    
    public static SoundManager inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (_instance == null)
                {
                    Debug.Log("Could not locate a SoundManager object. You have to have exactly one SoundManager in the scene.");
                }
            }

            return _instance;
        }
    }
    
	void Awake() {
        Messenger<float>.AddListener("ChangeSoundVolume", ChangeSoundVolume);
        Messenger<bool>.AddListener("TurnOnSound", TurnOnSound);
	}
    
	public void PlayMissileFireSound(string clipName) {
	
		PlaySound(missileFireSource, clipName);
	}
	
	public void PlayCannonFireSound(string clipName) {

        PlaySound(cannonFireSource, clipName);
	}
	
	public void PlayMissileExplosionSound(string clipName) {
	
		PlaySound(missileExplosionSource, clipName);
	}
	
	public void PlayCannonHitSound(string clipName) {
	
        PlaySound(cannonHitSource, clipName);
	}

	public void PlayIncomingSound(string clipName) {
	
		PlaySound(incomingSource, clipName);
	}
	
	public void PlayPlaneExplosionSound(string clipName) {
	
		PlaySound(planeExplosionSource, clipName);
	}
	
	public void PlayFlySound(string clipName) {
		
		// Unlike PlaySound, this method does not check SoundOn, and the clip keeps looping until
		// StopFlySound is called.
		flySoundSource.loop = true;

		if (flySoundSource.clip == null) {

            flySoundSource.clip = LoadAudioClip (clipName);
		} else {

            if (flySoundSource.clip.name != clipName)
                flySoundSource.clip = LoadAudioClip(clipName);
		}
		if (flySoundSource.isPlaying) {
			
			flySoundSource.Stop();
		}
		flySoundSource.Play();		
	}

	public void PlayClockSound(string clipName) {
	
		PlaySound(clockSoundSource, clipName);
	}
	
	public void StopFlySound() {
		
		// The check catches a destroyed or unassigned source. Clearing the clip makes the next
		// PlayFlySound load its clip again.
		if (flySoundSource) {
			flySoundSource.Stop();
			flySoundSource.loop = false;
            flySoundSource.clip = null;
		}
	}

	public void PauseFlySound() {
		flySoundSource.Pause();
	}

	public void ResumeFlySound() {
		flySoundSource.Play();
	}

	/// <summary>
	/// Pitch changes apply only to the fly sound and last until another of these three methods is
	/// called.
	/// </summary>
	public void PlaySpeedUpSound() {
		flySoundSource.pitch = 1.5f;
	}

	public void PlaySpeedDownSound() {
		flySoundSource.pitch = 0.8f;	
	}
	
	public void PlayNormalSpeedSound() {
		flySoundSource.pitch = 1.0f;
	}

	public void PlaySpecialMoveSound(string clipName) {

		PlaySound(specialMoveSource, clipName);
	}

	public void PlayDFMSound(string clipName) {

		PlaySound(DFMSoundSource, clipName);
	}

	void PlaySound(AudioSource source, string clipName)
	{
		// With sound off, the clip is neither loaded nor played.
		if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
			return;

		if (source.clip == null) {
            source.clip = LoadAudioClip (clipName);
		} else {

            if (source.clip.name != clipName)
                source.clip = LoadAudioClip(clipName);
		}
		// Each source plays one clip at a time, so a new request cuts off the previous one.
		if (source.isPlaying) {
			
			source.Stop();
		}
		
		source.Play();
	}

    void ChangeSoundVolume(float vol) {
		
		missileFireSource.volume = vol * missileFireSourceModule;
		missileExplosionSource.volume = vol *  missileExplosionSourceModule;
		cannonFireSource.volume = vol * cannonFireSourceModule;
		cannonHitSource.volume = vol * cannonHitSourceModule;
		incomingSource.volume = vol * incomingSourceModule;
		planeExplosionSource.volume = vol * planeExplosionSourceModule;
		flySoundSource.volume = vol * flySoundSourceModule;
		specialMoveSource.volume = vol * specialMoveSourceModule;
		DFMSoundSource.volume = vol * DFMSoundSourceModule;
        // The click source has no multiplier field; its factor of 0.5 is fixed here.
        clickSource.volume = vol * 0.5f;
		clockSoundSource.volume = vol * clockSoundSourceModule;
    }

    void TurnOnSound(bool on)
    {
		missileFireSource.mute = ! on;
		missileExplosionSource.mute = ! on;
		cannonFireSource.mute = ! on;
		cannonHitSource.mute = ! on;
		incomingSource.mute = ! on;
		planeExplosionSource.mute = ! on;
		flySoundSource.mute = ! on;
		specialMoveSource.mute = ! on;
		DFMSoundSource.mute = ! on;
        clickSource.mute = !on;
		clockSoundSource.mute = !on;
    }

    AudioClip LoadAudioClip(string audioClipName)
    {
        return Resources.Load("Sounds/" + audioClipName, typeof(AudioClip)) as AudioClip;
    }

	void OnDestroy() {
		
		Messenger<float>.RemoveListener("ChangeSoundVolume", ChangeSoundVolume);
        Messenger<bool>.RemoveListener("TurnOnSound", TurnOnSound);

		// Cleared so that a later inst or Exists call searches the scene again instead of
		// returning the destroyed object.
		_instance = null;
	}
}
