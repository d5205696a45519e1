/*
 * Keeps one persistent audio object with three AudioSources, two for overlapping one-shot effects
 * and one looping source for background music. Clips are loaded lazily from Resources under
 * Sound/SFX or Sound/BGM and cached by name with a volume and, for effects, a channel number; a
 * fixed set is preloaded on wake. The Instance getter builds the object tree and adds the
 * component, and Awake then claims the static reference and wires up the child sources by name.
 * The sfxOff and bgmOff flags gate playback and are flipped by the Stop/Start pair of methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public bool sfxOff = false;
    public bool bgmOff = false;
    static AudioManager sInstance;
    public static AudioManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_AudioMananger");

                // Child names match exactly what Awake looks up with Find, so Awake reuses these
                // sources instead of creating duplicates.
                GameObject sfx = new GameObject("_SFXSource");
                GameObject sfx2 = new GameObject("_SFXSource2");
                GameObject bgm = new GameObject("_BGMSource");

                sfx.transform.SetParent(obj.transform);
                sfx2.transform.SetParent(obj.transform);
                bgm.transform.SetParent(obj.transform);

                AudioSource sfxSource = sfx.AddComponent<AudioSource>();
                AudioSource sfx2Source = sfx2.AddComponent<AudioSource>();
                AudioSource bgmSource = bgm.AddComponent<AudioSource>();

                sfxSource.playOnAwake = false;
                sfx2Source.playOnAwake = false;
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;

                // AddComponent on an active object runs Awake immediately, and Awake assigns
                // sInstance; that is why the getter can return sInstance on the next line.
                obj.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }
	public AudioSource sfxSource;
    public AudioSource sfxSource2;
    public AudioSource bgmSource;

    Dictionary<string, Audio> sfxMap;
    Dictionary<string, Audio> bgmMap;

    void Awake()
    {
        // A second manager destroys itself and returns before touching any sources, so only the
        // first instance ever holds the clip caches.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);

            
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // Find only checks direct children; any missing source is created here, so a manager
        // placed in a scene with no children still works.
        Transform t1 = transform.Find("_SFXSource");
        Transform t2 = transform.Find("_SFXSource2");
        Transform t3 = transform.Find("_BGMSource");
        if (t1 == null)
        {
            GameObject obj = new GameObject("_SFXSource");
            obj.transform.SetParent(transform);
            sfxSource = obj.AddComponent<AudioSource>();
            sfxSource.playOnAwake = false;
        }
        else
        {
            sfxSource = t1.GetComponent<AudioSource>();
            sfxSource.playOnAwake = false;
        }

        if (t2 == null)
        {
            GameObject obj = new GameObject("_SFXSource2");
            obj.transform.SetParent(transform);
            sfxSource2 = obj.AddComponent<AudioSource>();
            sfxSource2.playOnAwake = false;
        }
        else
        {
            sfxSource2 = t2.GetComponent<AudioSource>();
            sfxSource2.playOnAwake = false;
        }

        if (t3 == null)
        {
            GameObject obj = new GameObject("_BGMSource");
            obj.transform.SetParent(transform);
            bgmSource = obj.AddComponent<AudioSource>();
            bgmSource.playOnAwake = false;
            bgmSource.loop = true;
        }
        else
        {
            bgmSource = t3.GetComponent<AudioSource>();
            bgmSource.playOnAwake = false;
            bgmSource.loop = true;
        }

        // Unity treats 0 as the highest priority and 256 as the lowest, so music is culled last
        // and second-channel effects first when voices run out.
        this.sfxSource2.priority = 128;
        this.sfxSource.priority = 10;
        this.bgmSource.priority = 0;

        sfxMap = new Dictionary<string, Audio>();
        bgmMap = new Dictionary<string, Audio>();
        LoadSound();
    }

    /// <summary>
    /// Returns true only when a new clip was found and cached; an already cached name or a missing
    /// resource gives false. Calling twice with "charles_bg" yields true then false, and the second
    /// call's volume is ignored.
    /// </summary>
    public bool ReadyBGM(string name, float volume = 1)
    {
        if (!bgmMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            if (clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                bgmMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Here priority selects the channel: PlaySFX sends 1 to sfxSource and 2 to sfxSource2, and any
    /// other value is cached but never played.
    /// </summary>
    public bool ReadySFX(string name, float volume = 1, int priority = 2)
    {

        if (!sfxMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            if (clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                audio.priority = priority;
                sfxMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    public void PlayBGM( string name)
    {
        // Clip and volume are assigned even while bgmOff is set, so a later BGMStart plays the
        // most recently requested track; a name with no resource leaves the current clip
        // untouched.
        if (!bgmMap.ContainsKey(name))
        {
            if (ReadyBGM(name))
            {
                bgmSource.clip = bgmMap[name].clip;
                bgmSource.volume = bgmMap[name].volume;
                if (bgmOff == true)
                {
                    return;
                }
                bgmSource.Play();
            }
        }
        else
        {
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = bgmMap[name].volume;
            if (bgmOff == true)
            {
                return;
            }
            bgmSource.Play();
        }
    }

    public void PlaySFX(string name)
    {
        // PlayOneShot lets several effects overlap on the same source without replacing its clip.
        if (sfxOff == true)
            return; 
        if (!sfxMap.ContainsKey(name))
        {
            if (ReadySFX(name))
            {
                switch (sfxMap[name].priority)
                {
                    case 1:
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                }
            }
        }
        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
            }
        }
    }

    /// <summary>
    /// Pausing and unpausing are ignored entirely while bgmOff is set.
    /// </summary>
    public void PauseBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

    public void UnPauseBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }

    //bgm멈추기, 매개변수 없을경우
    public void StopBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }



    /// <summary>
    /// Stops only when the named track is the clip currently assigned; names never cached do
    /// nothing.
    /// </summary>
    public void StopBGM(string name)
    {
        if (bgmOff == true)
        {
            return;
        }
        if (bgmMap.ContainsKey(name))
        {
            if (bgmSource.clip == bgmMap[name].clip)
            {
                if (bgmSource.isPlaying)
                {
                    bgmSource.Stop();
                }
            }
        }
    }


    /// <summary>
    /// Stops regardless of the flag, then sets it so later PlayBGM calls only assign clips without
    /// playing.
    /// </summary>
    public void BGMStop()
    {
        bgmSource.Stop();
        this.bgmOff = true;
    }

    public void SFXStop()
    {
        sfxSource.Stop();
        sfxSource2.Stop();
        this.sfxOff = true;
    }

    public void BGMStart()
    {
        // Play restarts the track from the beginning rather than resuming a paused position.
        if(bgmSource.clip!=null)
            bgmSource.Play();
        this.bgmOff = false;
    }

    public void SFXStart()
    {
        this.sfxOff = false;
    }

	void LoadSound()
	{

		// "ball" goes to the second effect channel and the rest to the first; both music tracks
		// are cached at 0.6 volume.
		ReadySFX ("ball", 1, 2);
		ReadySFX ("bomb", 1, 1);
		ReadySFX ("button", 1, 1);
		ReadySFX ("gameOver", 1, 1);
		ReadySFX ("intro", 1, 1);
		ReadySFX ("getItem", 1, 1);
        ReadySFX("ending_menu", 1, 1);
        ReadyBGM ("charles_bg", 0.6f);
        ReadyBGM("charles_bg_hidden", 0.6f);
    }
}
