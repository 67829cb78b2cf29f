/*
 * Offers static sound calls backed by a pool of 20 child AudioSources for one-shot effects and one
 * looping music source. Track changes on the music source fade out and back in. Awake builds the
 * pool and stores the first instance in the static audioManager, which every static method reads,
 * and Init creates an instance when there is none. PlaySound claims a free slot, plays the clip
 * and frees the slot after the clip's length. Effects follow AudioListener.volume, while the music
 * source ignores it and uses musicVolume, so the two volumes are set independently.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum MenuSFXIdx {
        NEXT,
        BACK,
        MAX,
        MIN,
        SCORE,
        COIN,
        PURCHASE,
        LEVELUP,
        GOT_REWARD,
    }

    public enum InGameSFXIdx {
        JUMP,
        SLIDE,
        COIN,
        GOLD,
        SEED,
        ITEM,
        DASH,
        MAGNET,
        COLLISION,
        DESTROY_OBS,
        PIT,
        DEATH,
        REVIVE,
        TIME,
        TUNNEL,
        PET,
        KT_TRANS,
        KT_ROAR,
        KT_SHRINK,
        KT_SHAKE,
        KT_CAPTURE,
        KT_GRAB,
        KT_EAT,
        KT_CROWD,
        KT_COLLAPSE,
        KT_FOOTSTEPS,
        KT_STAMP,
        KT_SPECIAL_CHARACTER,
        ROCKET,
        MISSION,
    }

    public static bool PlaySFX {
        get {
            return audioManager.playSFX;
        }
        set {
            audioManager.playSFX = value;
        }
    }

    /// <summary>
    /// idx indexes sfxList; the call plays nothing and returns null when effects are off, idx is
    /// past the end of the list, or the entry is empty.
    /// </summary>
    public static AudioObject PlayInGameSFX(int idx) {
        if (audioManager.playSFX
            && audioManager.sfxList.Length > idx
            && audioManager.sfxList[idx] != null) {
            return PlaySound(audioManager.sfxList[idx]);
        }
        return null;
    }

    /// <summary>
    /// Static and shared by all instances; each Awake replaces it with a new pool parented under
    /// that instance.
    /// </summary>
    private static AudioObject[] audioObject;

    public static AudioManager audioManager;
    private static Transform cam;
    public float minFallOffRange = 10f;

    private void Awake()
    {
        thisObj = this.gameObject;
        audioObject = new AudioObject[20];
        for (int i = 0; i < audioObject.Length; i++)
        {
            GameObject _obj = new GameObject();
            _obj.name = "AudioSource";
            AudioSource _s = _obj.AddComponent<AudioSource>();
            _s.playOnAwake = false;
            _s.loop = false;
            _s.minDistance = minFallOffRange;

            Transform _t = _obj.transform;
            _t.parent = thisObj.transform;
            audioObject[i] = new AudioObject(_s, _t);
        }
        // This global volume scales the effects only, since the music source ignores listener
        // volume.
        AudioListener.volume = 0.8f;
        if (audioManager == null)
            audioManager = this;

    }

    public static void Init()
    {
        if (audioManager == null)
        {
            // AddComponent runs Awake immediately, so the pool exists and the instance is
            // registered before Init returns.
            audioManager = new GameObject() { name = "AudioManager" }.AddComponent<AudioManager>();
        }
    }

    public enum GameBGM
    {
        THEME01 = 0,
        THEME02 = 1,
        THEME03 = 2,
        KATA = 3,
        BONUS = 4,
    }

    public UnityEngine.AudioClip[] musicList;
    private int currentTrackID;
    private AudioSource musicSource;
    private float musicVolume = 1f;
    private IEnumerator musicChange;

    public AudioClip[] sfxList;

    private bool playingMusic;

    private GameObject thisObj;

    public bool playSFX;
    public static void PlayMusic()
    {
        PlayMusic(0);
    }

    /// <summary>
    /// Ignored while music is already playing from a live source; use ChangeBGM to switch tracks.
    /// trackId must index musicList.
    /// </summary>
    public static void PlayMusic(int trackId)
    {

        if ((!audioManager.playingMusic || audioManager.musicSource == null) && audioManager.musicList != null
            && audioManager.musicList.Length > 0)
        {
            audioManager.currentTrackID = trackId;
            audioManager.playingMusic = true;
            audioManager.AddMusicSource();
        }
    }

    public static void StopMusic()
    {
        // Destroys the music object; the next PlayMusic creates a new one.
        if (audioManager.playingMusic && audioManager.musicSource != null)
        {
            audioManager.playingMusic = false;
            audioManager.DestroyMusicSource();
        }
    }
    public static void StopAllSFX()
    {
        if (audioManager == null)
            return;
        // Frees every slot, playing or not; ClearAudioObject coroutines still pending later only
        // set inUse to false again.
        foreach (AudioObject audio in audioObject)
        {
            if (audio.inUse)
            {
                audio.source.Stop();

            }
            audio.inUse = false;
        }
    }

    public void AddMusicSource()
    {
        // Stops any running fade so it cannot change the clip or volume of the new source; the
        // effects' slot timers keep running.
        if (musicChange != null) StopCoroutine(musicChange);
        if (musicSource == null)
        {
            GameObject _x = new GameObject();
            _x.name = "MusicSource";
            musicSource = _x.AddComponent<AudioSource>();

        }
        musicSource.loop = true;
        musicSource.playOnAwake = false;
        musicSource.ignoreListenerVolume = true;
        // currentTrackID must be a valid index into musicList.
        musicSource.clip = musicList[currentTrackID];
        musicSource.Play();


    }

    /// <summary>
    /// With no music playing, it starts trackId directly with no fade. Otherwise it fades out over
    /// fadeTime, swaps the clip, then fades back in over fadeTime, so a change takes about twice
    /// fadeTime.
    /// </summary>
    public static void ChangeBGM(int trackId, float fadeTime)
    {
        if (audioManager.musicList != null
            && audioManager.musicList.Length > 0)
        {
            if (!audioManager.playingMusic || audioManager.musicSource == null)
            {
                PlayMusic(trackId);
            }
            else
            {
                audioManager.playingMusic = true;
                audioManager.musicChange = audioManager.ChangeMusicSource(trackId, fadeTime);
                audioManager.StartCoroutine(audioManager.musicChange);
            }
        }
    }

    public IEnumerator ChangeMusicSource(int trackId, float fadeTime)
    {
        float t = 0;
        // rate makes t reach 1 after fadeTime seconds. For example, fadeTime 0.5 gives rate 2, and
        // at 60 fps t grows by about 0.033 per frame, so each fade takes roughly 30 frames. Lerp
        // clamps t above 1, so the last frame lands exactly on 0 or musicVolume.
        float rate = 1 / fadeTime;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            audioManager.musicSource.volume = Mathf.Lerp(musicVolume, 0, t);
            yield return null;

        }
        musicSource.Stop();
        currentTrackID = trackId;
        musicSource.clip = musicList[currentTrackID];
        musicSource.Play();

        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            audioManager.musicSource.volume = Mathf.Lerp(0, musicVolume, t);
            yield return null;

        }
    }
    /// <summary>
    /// Unity carries out Destroy later; after that, musicSource compares equal to null, and
    /// AddMusicSource's null check then builds a new source.
    /// </summary>
    public void DestroyMusicSource()
    {
        GameObject.Destroy(musicSource.gameObject);
    }
    /// <summary>
    /// Returns the first free slot in order. When all 20 are busy it returns 0, so slot 0's current
    /// clip is cut off and replaced.
    /// </summary>
    private static int GetUnusedAudioObject()
    {
        for (int i = 0; i < audioObject.Length; i++)
        {
            if (audioObject[i].inUse == false)
            {
                return i;
            }
        }
        return 0;
    }
    public static AudioObject PlaySound(AudioClip clip, Vector3 pos)
    {
        if (audioManager == null)
        {
            Init();
        }

        int ID = GetUnusedAudioObject();
        audioObject[ID].inUse = true;
        // Only this overload moves the slot's transform; the overload without a position leaves
        // the slot wherever it was last placed.
        audioObject[ID].thisT.position = pos;

        audioObject[ID].source.clip = clip;
        audioObject[ID].source.Play();

        float duration = audioObject[ID].source.clip.length;
        audioManager.StartCoroutine(audioManager.ClearAudioObject(ID, duration));

        return audioObject[ID];

    }

    public static AudioObject PlaySound(AudioClip clip)
    {
        if (audioManager == null)
        {
            Init();
        }
        int ID = GetUnusedAudioObject();
        audioObject[ID].inUse = true;

        audioObject[ID].source.clip = clip;
        audioObject[ID].source.Play();

        // The slot is released after the clip's length in seconds, through ClearAudioObject.
        float duration = audioObject[ID].source.clip.length;
        audioManager.StartCoroutine(audioManager.ClearAudioObject(ID, duration));
        return audioObject[ID];

    }

    /// <summary>
    /// Counts duration down by frame time and then releases the slot with no further wait.
    /// </summary>
    static IEnumerator SoundRoutine2D(int ID, float duration)
    {
        while (duration > 0)
        {
            duration -= Time.deltaTime;
            yield return null;
        }
        audioManager.StartCoroutine(audioManager.ClearAudioObject(ID, 0));
    }

    IEnumerator ClearAudioObject(int ID, float duration)
    {
        yield return new WaitForSeconds(duration);
        audioObject[ID].inUse = false;
    }

    public static void SetSFXVolume(float val)
    {
        // Sets the global listener volume, which scales effects but not the music source.
        AudioListener.volume = val;
    }

    public static void SetMusicVolume(float val)
    {
        // Takes effect only while a music source exists; otherwise musicVolume keeps its old
        // value. The value is also the target of the fade-in in ChangeMusicSource.
        if (audioManager && audioManager.musicSource)
        {
            audioManager.musicVolume = val;
            audioManager.musicSource.volume = val;
        }
    }





}

/// <summary>
/// Pairs a pool source with its transform; PlaySound sets inUse, and ClearAudioObject or StopAllSFX
/// clear it.
/// </summary>
[System.Serializable]
public class AudioObject
{
    public AudioSource source;
    public bool inUse;
    public Transform thisT;

    public AudioObject(AudioSource src, Transform t)
    {
        this.source = src;
        this.thisT = t;
    }
}
