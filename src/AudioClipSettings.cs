using System;
using UnityEngine;

/// <summary>
/// Настройки проигрывания звука
/// </summary>
[Serializable]
public class AudioClipSettings {

    /// <summary>
    /// Звук
    /// </summary>
    public AudioClip clip;
    /// <summary>
    /// Задержка перед проигрыванием
    /// </summary>
    public float delay;
    /// <summary>
    /// 0 plays the clip fully as 2D sound, 1 fully as 3D positioned sound.
    /// </summary>
    [Range(0f, 1f)]
    public float spatialBlend;
    public bool loop;
    [Range(0f, 1f)]
    public float volume = 1f;
    /// <summary>
    /// Negative pitch values within this range play the clip backwards.
    /// </summary>
    [Range(-3f, 3f)]
    public float pitch = 1f;
}
