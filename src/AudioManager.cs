/*
 * Keeps one persistent audio object that gives every configured sound effect and music entry its
 * own AudioSource, then plays, stops or mutes those sources by name. Awake must have run before
 * any lookup, since only it fills in each entry's source. Lookups take the first entry whose name
 * matches and do nothing when none does.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public Sound[] sounds;
    public Sound[] music;
    void Awake()
    {
        // A second copy destroys its own object and returns before adding any sources, so only the
        // first instance's entries get sources.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        foreach(Sound s in sounds)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = s.clip;
            source.volume = s.volume;
            source.pitch = s.pitch;
            source.loop = s.loop;

            s.source = source;
        }
        foreach(Sound s in music)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = s.clip;
            source.volume = s.volume;
            source.pitch = s.pitch;
            source.loop = s.loop;

            s.source = source;
        }
    }
    /// <summary>
    /// Searches only the music array, so a sound-effect name or an unknown name returns false.
    /// </summary>
    public bool IsPlaying(string name)
    {
        bool playing = false;
        Sound s = Array.Find(music, Sound => Sound.name == name);
        if (s != null)
        {
            playing = s.source.isPlaying;
        }
        return playing;
    }
    public void PlaySFX(string name)
    {
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.Play();
    }
    public void PlayMusic(string name)
    {
        Sound s = Array.Find(music, Sound => Sound.name == name);
        if( s== null)
        {
            return;
        }
        s.source.Play();
    }
    public void Stop(string name)
    {
        Sound s = Array.Find(music, Sound => Sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.Stop();
    }
    public void MuteSound(bool mute)
    {
        for(int i = 0; i < sounds.Length; i++)
        {
            // The argument is negated: MuteSound(true) leaves effects audible and MuteSound(false)
            // mutes them.
            sounds[i].source.mute = !mute;
        }
    }
    public void MuteMusic(bool mute)
    {
        for (int i = 0; i < music.Length; i++)
        {
            music[i].source.mute = !mute;
        }
    }
}
