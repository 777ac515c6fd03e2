/*
 * Plays sound effects and looping background music on two AudioSources, added on first use to one
 * object kept across scene loads. Three on/off switches cover sound, music and vibration. Init
 * reads the switches from PlayerPrefsTools, defaulting to true. The property setters store them
 * back and pause or resume an existing source. Clips are loaded from the Sound folder by the name
 * of the enum value.
 */
using UnityEngine;

public class SoundManager : SingleBase<SoundManager>
{
    private GameObject soundObj;

    private bool isSound;

    private bool isMusic;

    private bool isVibrate;

    private AudioSource soundSource;

    private AudioSource musicSource;

    private GameObject SoundObj
    {
        get
        {
            if (soundObj == null)
            {
                soundObj = new GameObject("SoundManager");
                UnityEngine.Object.DontDestroyOnLoad(soundObj);
            }
            return soundObj;
        }
    }

    public bool IsSound
    {
        get
        {
            return isSound;
        }
        set
        {
            isSound = value;
            if (soundSource != null)
            {
                if (isSound)
                {
                    soundSource.Play();
                }
                else
                {
                    soundSource.Pause();
                }
            }
            PlayerPrefsTools.SetData("SoundKey", value);
        }
    }

    public bool IsMusic
    {
        get
        {
            return isMusic;
        }
        set
        {
            isMusic = value;
            if (musicSource != null)
            {
                if (isMusic)
                {
                    musicSource.Play();
                }
                else
                {
                    musicSource.Pause();
                }
            }
            PlayerPrefsTools.SetData("MusicKey", value);
        }
    }

    public bool IsVibrate
    {
        get
        {
            return isVibrate;
        }
        set
        {
            isVibrate = value;
            PlayerPrefsTools.SetData("VibrateKey", value);
        }
    }

    /// <summary>
    /// Init assigns the fields directly, so no source is paused or saved during startup. Until it
    /// runs, all switches are false: effects stay silent, and music is assigned but not started.
    /// </summary>
    public void Init()
    {
        isSound = PlayerPrefsTools.GetData("SoundKey", true);
        isMusic = PlayerPrefsTools.GetData("MusicKey", true);
        isVibrate = PlayerPrefsTools.GetData("VibrateKey", true);
    }

    public void PlaySound(SoundName soundName, bool isBgm = false)
    {
        AudioClip audioClip = ResourcesManager.GetAudioClip(soundName.ToString());
        if (audioClip == null)
        {
            return;
        }
        // Music replaces the clip on its single looping source. The clip is set even when music is
        // off, so turning IsMusic on later plays it through the setter.
        if (isBgm)
        {
            if (musicSource == null)
            {
                musicSource = SoundObj.AddComponent<AudioSource>();
            }
            musicSource.clip = audioClip;
            musicSource.loop = true;
            if (IsMusic)
            {
                musicSource.Play();
            }
        }
        else if (IsSound)
        {
            // Effects use PlayOneShot, so overlapping effects mix on one source. With IsSound off,
            // the call returns without creating the source.
            if (soundSource == null)
            {
                soundSource = SoundObj.AddComponent<AudioSource>();
            }
            soundSource.PlayOneShot(audioClip);
        }
    }

    public void Vibrate()
    {
        if (IsVibrate)
        {
            VibrateManager.Vibrate(100L);
        }
    }
}
