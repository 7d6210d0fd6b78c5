/*
 * Serializable settings for one clip: volume ranges 0–1 (default 0.6) and pitch 0.1–3 (default 1).
 * The AudioSource field is hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = 0.6f;

    [Range(.1f, 3f)]
    public float pitch = 1;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
