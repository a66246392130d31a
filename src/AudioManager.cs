/*
 * Plays pooled AudioSource objects for music and sound effects and routes them through two groups
 * of one AudioMixer, whose volumes it sets. Each group keeps a dictionary from AudioKey to the
 * sources made for it. The first play of a key spawns, configures and stores a source, later plays
 * restart the stored sources, and stop calls despawn them and drop the key. Volume, pause and stop
 * calls act only on keys already in a dictionary. The music and sound levels are stored here,
 * pushed to exposed mixer parameters and broadcast through Messenger, and DataManager reads and
 * restores them.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using System.Linq;

public class AudioManager : Singleton<AudioManager>
{
    public GameObject audioSourcePrefab;

    [Header("AUDIO CLIPS")]
    public AudioClip winMusic;
    public AudioClip failMusic;
    public AudioClip countdownClip;
    public AudioClip citySound;
    public AudioClip buttonSound;
    public AudioClip mainTheme;
    public AudioClip mudSound;
    public AudioClip crashSound;


    [Space]
    public AudioMixer mainAudioMixer;
    public AudioClip[] backgroundMusic;

    private float volumeMusic;
    private float volumeSound;

    /// <summary>
    /// Holds the sources started through the music group. Keys stay here until a stop call or Reset
    /// removes them, so replaying a key reuses its source instead of spawning another.
    /// </summary>
    private Dictionary<AudioKey, AudioData> mapMusicClipData = new Dictionary<AudioKey, AudioData>();
    private Dictionary<AudioKey, AudioData> mapSoundClipData = new Dictionary<AudioKey, AudioData>();

    private class MixerGroup
    {
        /// <summary>
        /// These are the subpaths passed to FindMatchingGroups. PlayAudio also compares its group
        /// argument against these exact strings to choose a dictionary.
        /// </summary>
        public const string MUSIC = "Master/Music";
        public const string SOUND = "Master/Sound";
    }

    private class ExposedParameter
    {
        /// <summary>
        /// These must match the names of parameters exposed on mainAudioMixer, or SetFloat changes
        /// nothing and returns false.
        /// </summary>
        public const string VOLUME_MUSIC = "volumeMusic";
        public const string VOLUME_SOUND = "volumeSound";
    }

    private AudioMixerGroup GetMixerGroup(string mixerGroup) {
      // Takes the first match. If the mixer has no group matching the path, the returned array is
      // empty and indexing it throws.
      return mainAudioMixer.FindMatchingGroups(mixerGroup)[0];
    }

    public AudioMixerGroup SoundMixerGroup {
        get {
            return GetMixerGroup(MixerGroup.SOUND);
        }
    }

    public AudioMixerGroup MusicMixerGroup {
        get {
            return GetMixerGroup(MixerGroup.MUSIC);
        }
    }

    public float VolumeMusic
    {
        get
        {
            return volumeMusic;
        }
    }

    public float VolumeSound
    {
        get
        {
            return volumeSound;
        }
    }

    void Start()
    {
        // Applies whatever levels are stored at this point to the mixer and broadcasts them to
        // listeners.
        SetVolumeMusic(volumeMusic);
        SetVolumeSound(volumeSound);
    }

    void OnDestroy()
    {
        RemoveListeners();
    }

    void AddListeners()
    {
        
    }


    void RemoveListeners()
    {
      
    }

    protected override void Initialize()
    {
        AddListeners();
        InitialSettings();
    }

    /// <summary>
    /// Only forgets the tracked sources; the pooled objects are not despawned here. After this,
    /// plays of any key spawn new sources.
    /// </summary>
    public override void Reset()
    {
        mapMusicClipData.Clear();
        mapSoundClipData.Clear();
    }

    void InitialSettings()
    {
        // Sets full level on both channels; with SetVolume's curve, 1 maps to 0.
        volumeMusic = 1f;
        volumeSound = 1f;
    }

    #region Mixer Volume
    /// <summary>
    /// Stores the level so VolumeMusic reports it when DataManager saves, then applies it.
    /// SetVolumeMusic alone would change the mixer without updating the stored value.
    /// </summary>
    public void OnMusicVolumeChanged(float volume)
    {
        volumeMusic = volume;
        SetVolumeMusic(volume);
    }

    public void OnSoundVolumeChanged(float volume)
    {
        volumeSound = volume;
        SetVolumeSound(volume);
    }

    void SetVolumeMusic(float volume)
    {
        SetVolume(volume, ExposedParameter.VOLUME_MUSIC);
        Messenger<float>.Broadcast("MUSIC_VOLUME_CHANGED", volume);
    }

    void SetVolumeSound(float volume)
    {
        SetVolume(volume, ExposedParameter.VOLUME_SOUND);
        Messenger<float>.Broadcast("SOUND_VOLUME_CHANGED", volume);
    }

    void SetVolume(float volume, string exposedParameter)
    {
        // Output range for the exposed parameter: -80 at silence and 0 at full level.
        float min = -80f;
        float max = 0f;

        // The fourth root lifts low slider values so the result is not linear in the input. For
        // example, 1 gives 0; 0.0625 gives a root of 0.5, so -80 + 0.5 * 80 = -40; and 0 gives
        // -80.
        float mixervolume = (min + Mathf.Pow(volume, 0.25f) * (max - min));

        mainAudioMixer.SetFloat(exposedParameter, mixervolume);
    }

    #endregion

    #region Audio Play

    public void PlaySound(AudioKey audioKey)
    {
        // Default sound settings: 2D (spatialBlend 0), not looping, full volume and normal pitch.
        PlayAudio(audioKey, 0f, false, 1f, 1f, MixerGroup.SOUND);
    }

    public void PlaySound(AudioKey audioKey, float volume, float pitch, float spatialBlend, bool loop)
    {
        PlayAudio(audioKey, spatialBlend, loop, volume, pitch, MixerGroup.SOUND);
    }

    public void PlayMusic(AudioKey audioKey)
    {
        PlayAudio(audioKey, 0, false, 1f, 1f, MixerGroup.MUSIC);
    }

    public void PlayMusic(AudioKey audioKey, float volume, float pitch, float spatialBlend, bool loop)
    {
        PlayAudio(audioKey, spatialBlend, loop, volume, pitch, MixerGroup.MUSIC);
    }

    // Main Method
    void PlayAudio(AudioKey audioKey, float spatialBlend, bool enableLoop, float volume, float pitch,
        string mixerGroup, bool destroyAfterFinished = true)
    {
        Dictionary<AudioKey, AudioData> mapAudioGO;

        // Any group string other than the two MixerGroup constants plays nothing.
        if (mixerGroup == MixerGroup.MUSIC)
        {
            mapAudioGO = mapMusicClipData;
        }
        else if (mixerGroup == MixerGroup.SOUND)
        {
            mapAudioGO = mapSoundClipData;
        }
        else
        {
            return;
        }

        // For a key already tracked, the given spatialBlend, loop, volume and pitch are not
        // applied. Only stored sources that are not currently playing are started again, so a key
        // that is still playing is not doubled.
        if (mapAudioGO.ContainsKey(audioKey))
        {
            for (int i = 0; i < mapAudioGO[audioKey].sources.Count; i++)
            {
                if (!mapAudioGO[audioKey].sources[i].isPlaying)
                {
                    mapAudioGO[audioKey].sources[i].Play();
                }
            }
        }
        else
        {
            // On the first play of this key, one pooled source is spawned, registered under the
            // key and started.
            AudioData data = new AudioData();
            data.sources = new List<AudioSource>();

            var source = CreateSource(audioKey, spatialBlend, enableLoop, volume, pitch, mixerGroup);
            data.sources.Add(source);
            mapAudioGO.Add(audioKey, data);
            source.Play();
        }
    }

    #endregion

    #region Volume Control

    public void SoundClipVolumeAll(float volume)
    {
        // The keys are copied first so the loop does not enumerate the dictionary while the calls
        // act on it.
        AudioKey[] soundClipKeys = mapSoundClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < soundClipKeys.Length; i++)
        {
            SoundClipVolume(soundClipKeys[i], volume);
        }
    }

    public void MusicClipVolumeAll(float volume)
    {
        AudioKey[] musicClipKeys = mapMusicClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < musicClipKeys.Length; i++)
        {
            MusicClipVolume(musicClipKeys[i], volume);
        }
    }

    public void SoundClipVolume(AudioKey audioKey, float volume)
    {
        AudioClipVolume(audioKey, volume, mapSoundClipData);
    }

    public void MusicClipVolume(AudioKey audioKey, float volume)
    {
        AudioClipVolume(audioKey, volume, mapMusicClipData);
    }

    /// <summary>
    /// Sets each stored source's own AudioSource volume, which is separate from the group level set
    /// through the mixer. Unknown keys are ignored.
    /// </summary>
    void AudioClipVolume(AudioKey audioKey, float volume, Dictionary<AudioKey, AudioData> mapAudioGO)
    {
        if (!mapAudioGO.ContainsKey(audioKey))
            return;

        AudioData data = mapAudioGO[audioKey];

        for (int i = 0; i < data.sources.Count; i++)
        {
            data.sources[i].volume = volume;
        }
    }

    #endregion

    #region Pause Music/Sound Control

    public void PauseMusicAll()
    {
        AudioKey[] musicClipKeys = mapMusicClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < musicClipKeys.Length; i++)
        {
            PauseMusicClip(musicClipKeys[i]);
        }
    }

    public void PauseSoundAll()
    {
        AudioKey[] soundClipKeys = mapSoundClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < soundClipKeys.Length; i++)
        {
            PauseSoundClip(soundClipKeys[i]);
        }
    }

    public void UnPauseSoundAll()
    {
        AudioKey[] soundClipKeys = mapSoundClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < soundClipKeys.Length; i++)
        {
            UnPauseSoundClip(soundClipKeys[i]);
        }
    }

    public void UnPauseSoundClip(AudioKey audioKey)
    {
        UnPauseAudioClip(audioKey, mapSoundClipData);
    }

    public void PauseMusicClip(AudioKey audioKey)
    {
        PauseAudioClip(audioKey, mapMusicClipData);
    }

    public void PauseSoundClip(AudioKey audioKey)
    {
        PauseAudioClip(audioKey, mapSoundClipData);
    }

    /// <summary>
    /// Pausing keeps the key and its sources in the dictionary, so UnPauseAudioClip can resume them
    /// later.
    /// </summary>
    void PauseAudioClip(AudioKey audioKey, Dictionary<AudioKey, AudioData> mapAudioGO)
    {
        if (!mapAudioGO.ContainsKey(audioKey))
            return;

        AudioData data = mapAudioGO[audioKey];

        for (int i = 0; i < data.sources.Count; i++)
        {
            data.sources[i].Pause();
        }
    }

    void UnPauseAudioClip(AudioKey audioKey, Dictionary<AudioKey, AudioData> mapAudioGO)
    {
        if (!mapAudioGO.ContainsKey(audioKey))
            return;

        AudioData data = mapAudioGO[audioKey];

        for (int i = 0; i < data.sources.Count; i++)
        {
            data.sources[i].UnPause();
        }
    }

    #endregion

    #region Stop Music/Sound Control

    public void StopAudioAll()
    {
        StopMusicAll();
        StopSoundAll();
    }

    public void StopMusicAll()
    {
        // The snapshot is required here because StopMusicClip removes each key from the dictionary
        // being looped over.
        AudioKey[] musicClipKeys = mapMusicClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < musicClipKeys.Length; i++)
        {
            StopMusicClip(musicClipKeys[i]);
        }
    }

    public void StopSoundAll()
    {
        AudioKey[] soundClipKeys = mapSoundClipData.Keys.ToArray<AudioKey>();

        for (int i = 0; i < soundClipKeys.Length; i++)
        {
            StopSoundClip(soundClipKeys[i]);
        }
    }

    public void StopMusicClip(AudioKey audioKey)
    {
        StopAudioClip(audioKey, mapMusicClipData);
    }

    public void StopSoundClip(AudioKey audioKey)
    {
        StopAudioClip(audioKey, mapSoundClipData);
    }

    void StopAudioClip(AudioKey audioKey, Dictionary<AudioKey, AudioData> mapAudioGO)
    {
        if (!mapAudioGO.ContainsKey(audioKey))
            return;

        AudioData data = mapAudioGO[audioKey];

        // The sources go back to the pool and the key is removed, so the next PlayAudio for this
        // key spawns and configures a fresh source.
        for (int i = 0; i < data.sources.Count; i++)
        {
            StopAudio(data.sources[i]);
        }
        mapAudioGO.Remove(audioKey);
    }



    void StopAudio(AudioSource audioSource)
    {
        PrefabPoolingSystem2D.Despawn(audioSource.gameObject);
    }

    #endregion

    #region UTILITY

    AudioSource CreateSource(AudioKey audioKey, float spatialBlend, bool enableLoop,
        float volume, float pitch, string mixerGroup)
    {
        GameObject audioGO;
        // A key with an owner gets its source spawned under the owner's transform, so the sound
        // moves with that object, and its name combines owner and clip. Without an owner, the
        // source is spawned without a parent argument and named after the clip alone.
        if (audioKey.owner == null)
        {
            audioGO = PrefabPoolingSystem2D.Spawn(audioSourcePrefab);
            audioGO.name = string.Format("{0}", audioKey.clip);
        }
        else
        {
            audioGO = PrefabPoolingSystem2D.Spawn(audioSourcePrefab, audioKey.owner.transform);
            audioGO.name = string.Format("{0} {1}", audioKey.owner, audioKey.clip);
        }

        AudioSource audioSource = audioGO.GetComponent<AudioSource>();
        // The source keeps playing while AudioListener.pause is set.
        audioSource.ignoreListenerPause = true;
        // Playback starts only through the explicit Play call in PlayAudio.
        audioSource.playOnAwake = false;
        audioSource.clip = audioKey.clip;
        audioSource.loop = enableLoop;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.spatialBlend = spatialBlend;
        audioSource.outputAudioMixerGroup = mainAudioMixer.FindMatchingGroups(mixerGroup)[0];
        return audioSource;
    }

    #endregion

    /// <summary>
    /// Applies saved levels. DataManager calls this with values read from PlayerPrefs, and each
    /// value goes through the same path as a slider change, so it is stored, applied and broadcast.
    /// </summary>
    public void UpdateData(float volumeMusic, float volumeSound)
    {
        OnMusicVolumeChanged(volumeMusic);
        OnSoundVolumeChanged(volumeSound);
    }
}
