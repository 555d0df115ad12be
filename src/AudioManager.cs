/*
 * Plays all game sound from one object that survives scene loads. Sound effects rotate through a
 * small pool of sources so overlapping effects don't cut each other off, and one looping source
 * carries background music. Instance reuses a manager already in the scene, inactive ones
 * included, or creates a new GameObject with one. Awake fills in any sources not assigned in the
 * Inspector. Music fades run as coroutines that move the BGM volume toward a target at a rate set
 * by the duration. playBGMwithFade chains a 0.5 s fade to silence, a restart with the new clip at
 * volume 0, then a 1 s fade up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    //AudioSourceSE
    public List<AudioSource> SourceSE = new List<AudioSource>();
    public AudioSource SourceBGM;
    /// <summary>
    /// Number of effect sources built in Awake when none are assigned; with 3, successive calls use
    /// sources 0, 1, 2, 0, 1 and so on.
    /// </summary>
    const int createSE = 3;
    /// <summary>
    /// Index of the next effect source to use; it returns to 0 once it reaches SourceSE.Count.
    /// </summary>
    int counterSE = 0;

    public enum FadeOutType
    {
        FadeOut,
        FadeIn,
    }

    static AudioManager instance;

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Includes inactive objects, so a disabled manager already in the scene is reused
                // instead of a second one being created.
                instance = (AudioManager)FindFirstObjectByType(typeof(AudioManager), FindObjectsInactive.Include);
                if (instance == null)
                {
                    create();
                }
            }
            return instance;
        }
    }
    protected static void create()
    {
        instance = new GameObject("AudioManager").AddComponent<AudioManager>();
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Child sources are built only when the Inspector list is empty, so a preassigned pool of
        // any size is kept as it is.
        if (SourceSE.Count == 0)
        {
            for (int i = 0; i < createSE; i++)
            {
                GameObject go = new GameObject("AudioSource");
                go.transform.parent = transform;
                SourceSE.Add(go.AddComponent<AudioSource>());
            }
        }

        if (SourceBGM == null)
        {
            SourceBGM = gameObject.AddComponent<AudioSource>();
            SourceBGM.loop = true;
        }
    }

    public void playSE(AudioClip _audioClip, float _volume = 1, float _pitch = 1)
    {
        if (_audioClip == null) return;
        
        //2D空間で聞こえる
        SourceSE[counterSE].spatialBlend = 0f;

        SourceSE[counterSE].volume = _volume;
        SourceSE[counterSE].pitch = _pitch;

        // PlayOneShot lets the clip overlap whatever is already playing on this source, and the
        // next call moves on to another source.
        SourceSE[counterSE].PlayOneShot(_audioClip);
        //AudioSourceを交互に使うようにする
        counterSE++;
        if (counterSE >= SourceSE.Count)
        {
            counterSE = 0;
        }
    }

    public void playSE(AudioClip _audioClip, Vector3 _position, float _spatialBlend = 0f, float _volume = 1, float _pitch = 1)
    {
        //空間で鳴る指定
        SourceSE[counterSE].gameObject.transform.position = _position;
        SourceSE[counterSE].spatialBlend = _spatialBlend;

        SourceSE[counterSE].volume = _volume;
        SourceSE[counterSE].pitch = _pitch;

        SourceSE[counterSE].PlayOneShot(_audioClip);
        //AudioSourceを交互に使うようにする
        counterSE++;
        if (counterSE >= SourceSE.Count)
        {
            counterSE = 0;
        }
    }

    public void playBGMwithFade(AudioClip _audioClip, float _volume)
    {
        StartCoroutine(playBGMwithFadeCoroutine(_audioClip, _volume));
    }

    private IEnumerator playBGMwithFadeCoroutine(AudioClip _audioClip, float _volume)
    {
        // Fades out over 0.5 s, then restarts at volume 0 so the fade-in starts from silence.
        yield return StartCoroutine(fadeBGMCoroutine(0f, 0.5f));
        playBGM(_audioClip, 0f);
        yield return StartCoroutine(fadeBGMCoroutine(_volume, 1f));
        yield return true;
    }

    public void playBGM(AudioClip _audioClip, float _volume)
    {
        SourceBGM.volume = _volume;
        SourceBGM.clip = _audioClip;
        SourceBGM.Stop();
        SourceBGM.Play();
    }

    public void fadeBGM(FadeOutType _fadeOutType, float _duration, float _volume = 1f)
    {
        float to = _fadeOutType == FadeOutType.FadeOut ? 0f : _volume;
        StartCoroutine(fadeBGMCoroutine(to, _duration));
    }

    private IEnumerator fadeBGMCoroutine(float _to, float _duration)
    {
        // The per-second rate is the full distance divided by the duration: from 1 to 0 over 0.5 s
        // the volume drops 2 per second, about 0.033 per frame at 60 fps.
        float _change = _to-SourceBGM.volume;
        // Clamping between the start and target volumes makes the last step land exactly on _to,
        // which is what ends the loop's exact comparison.
        float max = (SourceBGM.volume > _to) ? SourceBGM.volume : _to;
        float min = (SourceBGM.volume < _to) ? SourceBGM.volume : _to;
        while (SourceBGM.volume != _to)
        {
            yield return null;
            SourceBGM.volume = Mathf.Clamp(SourceBGM.volume + _change * Time.deltaTime / _duration, min, max);
        }
        yield return true;
    }

    public void stopBGM()
    {
        SourceBGM.Stop();
    }
}
