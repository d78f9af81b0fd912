/*
 * Plays sound effects and music by key. Awake builds a key-to-clip map from the audio list.
 * InitializeSFXParent gathers the AudioSources under a parent into a pool, and PlaySFX reuses an
 * idle one or adds a new child. The enable flags are loaded from save data in Initialize and
 * written back in SaveData. The SFX play methods return silently when effects are disabled or the
 * key is unknown.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Util;

public class SoundManager : BaseManager
{
    public AudioSource bgmSource;
    public AudioSource sfxSource;
    public AudioList sfxList;
    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;

    Dictionary<string, AudioClip> _sfx;

    Transform sfxParent;
    List<AudioSource> _sourceList;

    /// <summary>
    /// Both flags stay true until Initialize copies the saved settings.
    /// </summary>
    bool _isSoundEffectsEnabled = true;
    bool _isMusicEnabled = true;

    public bool IsSoundEffectEnabled
    {
        get { return _isSoundEffectsEnabled; }
    }

    public bool IsMusicEnabled
    {
        get { return _isMusicEnabled; }
    }

    #region Monobehaviour Functions
    void Awake()
    {
        _sfx = new Dictionary<string, AudioClip>();
        _sourceList = new List<AudioSource>();


        foreach (AudioData data in sfxList.audioData)
        {
            // Dictionary.Add throws on a duplicate key, so two list entries with the same key stop
            // Awake partway.
            _sfx.Add(data.key, data.clip);
        }
    }
    #endregion

    public void InitializeSFXParent(Transform sfxParent)
    {
        this.sfxParent = sfxParent;
        // Clearing first means calling again with a new parent replaces the pool instead of
        // merging into it.
        _sourceList.Clear();
        AudioSource[] sources = sfxParent.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource source in sources)
        {
            _sourceList.Add(source);
        }
    }

    #region BaseManager
    public override void Initialize()
    {
        _isMusicEnabled = AccountManager.Instance.SaveData.IsMusicEnabled;
        _isSoundEffectsEnabled = AccountManager.Instance.SaveData.IsSFXEnabled;
    }

    public override void SaveData()
    {
        AccountManager.Instance.SaveData.IsMusicEnabled = _isMusicEnabled;
        AccountManager.Instance.SaveData.IsSFXEnabled = _isSoundEffectsEnabled;
    }
    #endregion

    public AudioClip AudioClip(string key)
    {
        // The indexer throws for an unknown key, unlike the Play methods, which skip it.
        return _sfx[key];
    }

    AudioSource GetAvailableAudioSource()
    {
        foreach (AudioSource audioSource in _sourceList)
        {
            // The first idle source in list order is reused, so early sources are preferred.
            if (!audioSource.isPlaying)
            {
                return audioSource;
            }
        }

        // When every source is busy, the pool grows by one child under sfxParent. With three busy
        // sources, the fourth call creates a fourth.
        GameObject sourceObject = new GameObject("Audio Source", typeof(AudioSource));
        sourceObject.GetComponent<AudioSource>().playOnAwake = false;
        sourceObject.transform.SetParent(sfxParent);
        _sourceList.Add(sourceObject.GetComponent<AudioSource>());
        return sourceObject.GetComponent<AudioSource>();

    }

    #region Play

    public void PlaySFX(string key, float volume=1.0f)
    {
        //Skip if SFX is disabled
        if (!_isSoundEffectsEnabled)
        {
            return;
        }

        if (!_sfx.ContainsKey(key))
        {
            return;
        }

        AudioSource source = GetAvailableAudioSource();
        source.clip = _sfx[key];
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Plays a SFX after a delay.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="delay">Delay (seconds).</param>
    public void PlaySFX(string key, float delay, float volume = 1.0f)
    {
        //Skip if SFX is disabled
        if (!_isSoundEffectsEnabled)
        {
            return;
        }

        if (!_sfx.ContainsKey(key))
        {
            return;
        }

        AudioSource source = GetAvailableAudioSource();
        source.clip = _sfx[key];
        source.volume = volume;
        // The source is taken from the pool now, even though the sound starts only after the
        // delay.
        source.PlayDelayed(delay);
    }

    public void PlaySingle(AudioSource audioSource, string key, float volume=1.0f, bool loop=false)
    {
        //Skip if SFX is disabled
        if (!_isSoundEffectsEnabled)
        {
            return;
        }

        if (!_sfx.ContainsKey(key))
        {
            return;
        }

        // The caller's source is reused, and its loop setting stays as set here for later plays.
        audioSource.clip = _sfx[key];
        audioSource.volume = volume;
        audioSource.loop = loop;
        audioSource.Play();
    }

    public void PlaySingleClip(string key, float volume=1.0f)
    {
        //Skip if SFX is disabled
        if (!_isSoundEffectsEnabled)
        {
            return;
        }

        if (!_sfx.ContainsKey(key))
        {
            return;
        }

        // All calls share sfxSource, so a new clip cuts off the one already playing.
        sfxSource.clip = _sfx[key];
        sfxSource.volume = volume;
        sfxSource.Play();
    }

    public void PlaySingleAtPoint(string key, Vector3 position)
    {
        //Skip if SFX is disabled
        if (!_isSoundEffectsEnabled)
        {
            return;
        }

        if (!_sfx.ContainsKey(key))
        {
            return;
        }

        GameObject sourceObject = new GameObject("One shot audio", typeof(AudioSource));
        sourceObject.GetComponent<AudioSource>().clip = _sfx[key];
        sourceObject.transform.position = position;
        sourceObject.GetComponent<AudioSource>().Play();
        // The temporary object is destroyed after the clip's length, so each call creates and
        // removes its own source.
        Destroy(sourceObject, _sfx[key].length);
    }

    public void PlayBGM(AudioClip clip)
    {
        // The clip is assigned even when music is off, so a later ToggleMusic(true) plays the
        // latest clip.
        bgmSource.clip = clip;

        //Skip if BGM is disabled.
        if (!_isMusicEnabled)
        {
            return;
        }
       
        bgmSource.Play();
    }

    #endregion

    public void ToggleSoundEffects(bool enabled)
    {
        // This affects only later calls; effects that are already playing continue.
        _isSoundEffectsEnabled = enabled;
    }

    public void ToggleMusic(bool enabled)
    {
        _isMusicEnabled = enabled;

        // Play restarts the clip from the start, so turning music on while it is already on
        // restarts it.
        if (enabled)
            bgmSource.Play();
        else
            bgmSource.Stop();
    }
}
