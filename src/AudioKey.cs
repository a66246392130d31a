/*
 * Pairs an audio clip with the GameObject that owns it.
 */
using UnityEngine;

public class AudioKey {
    public AudioClip clip;
    public GameObject owner;
}
