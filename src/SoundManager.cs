using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance = null;                     //Allows other scripts to call functions from SoundManager.             

    public AudioSource musicSource;
    private AudioSource[] sfxChanArray;
    public float lowPitchRange = .95f;              //The lowest a sound effect will be randomly pitched.
    public float highPitchRange = 1.05f;            //The highest a sound effect will be randomly pitched.

    /// <summary>
    /// Sets how many sound effects can play at once. All of these sources are created on one holder
    /// object.
    /// </summary>
    int maxSfxChans = 8;

    // MUTE FLAGS

    bool _muteMusic;
    bool _muteSFX;
    GameObject sfxAudioChanObjectsHolder;
    /// <summary>
    /// The setter applies the value to the source and saves it immediately.
    /// </summary>
    public bool MuteMusic
    {
        get
        {
            return _muteMusic;
        }
        set
        {
            musicSource.mute = value;
            _muteMusic = value;
            PlayerPrefs2.SetBool("MUTE_MUSIC", _muteMusic);
            PlayerPrefs.Save();
        }
    }

    public bool MuteSFX
    {
        get
        {
            return _muteSFX;
        }
        // Every effect channel is muted together. sfxChanArray must already exist before this
        // runs.
        set
        {
            for (int i = 0; i < sfxChanArray.Length; i++)
            {
                sfxChanArray[i].mute = value;
            }
            _muteSFX = value;
            PlayerPrefs2.SetBool("MUTE_SFX", _muteSFX);
            PlayerPrefs.Save();
        }
    }

    //Awake is always called before any Start functions
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {

            //if not, set instance to this
            instance = this;
            createFXSoundChans();
            // This must run after createFXSoundChans because the MuteSFX setter loops over the
            // channels. The loaded values pass through the setters, so they are applied to the
            // sources and written back.
            initMuteStates();
        }

        //If instance already exists and it's not this:
        else if (instance != this)
        {

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SoundManager.
            Destroy(gameObject);
        }

        //Set SoundManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
        DontDestroyOnLoad(gameObject);
    } 

    void initMuteStates()
    {
        MuteMusic = PlayerPrefs2.GetBool("MUTE_MUSIC");
        MuteSFX = PlayerPrefs2.GetBool("MUTE_SFX");
    }

    void createFXSoundChans()
    {
        sfxAudioChanObjectsHolder = new GameObject("SFX AUDIOSOURCE HOLDER");
        sfxAudioChanObjectsHolder.transform.SetParent(this.gameObject.transform);

        sfxChanArray = new AudioSource[maxSfxChans];

        for (int i = 0; i < maxSfxChans; i++)
        {
            sfxAudioChanObjectsHolder.AddComponent<AudioSource>();
        }
        // The array is replaced with the sources actually attached to the holder.
        sfxChanArray = sfxAudioChanObjectsHolder.GetComponents<AudioSource>();
    }
    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip)
    {
        AudioSource audioChanSelected = getAvailableAudioSource(maxSfxChans);
        audioChanSelected.pitch = 1f;
        audioChanSelected.clip = clip;
        audioChanSelected.Play();

    }

    //PlayBgMusic


    public void PlayMusic(AudioClip clip, bool loop=false)
    {
        musicSource.clip = clip;
        musicSource.Play();
        musicSource.loop = loop;
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void UnPauseMusic()
    {
        musicSource.Play();
    }

    /// <summary>
    /// Picks random channels until it finds one that is not playing. Since attempt starts at 1 and
    /// increases before the check, tryCount 8 allows 7 picks. After the last pick, that channel is
    /// returned even if it is still playing, and its sound is cut off.
    /// </summary>
    AudioSource getAvailableAudioSource(int tryCount)
    {
        int attempt = 1;
        bool notFound = true;
        int randomVal=0;
        AudioSource resultAudioSrc = sfxChanArray[0];
        while (notFound)
        {
            attempt++;
            randomVal = Random.Range(0,maxSfxChans);
            resultAudioSrc = sfxChanArray[randomVal];
            if (resultAudioSrc.isPlaying)
            {
                notFound = true;
            }
            else
            {
                notFound = false;
            }
            if (tryCount==attempt)
            {
                notFound = false;
            }
        }

        return resultAudioSrc;
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        AudioSource audioChanSelected = getAvailableAudioSource(maxSfxChans);
        // Random.Range(int, int) excludes the maximum, so every index is valid. clips must hold at
        // least one clip.
        int randomIndex = Random.Range(0, clips.Length);
        // The float overload includes both ends, so the pitch falls between 0.95 and 1.05.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        audioChanSelected.pitch = randomPitch;
        audioChanSelected.clip = clips[randomIndex];
        audioChanSelected.Play();
    }

}
