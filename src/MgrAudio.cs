/*
 * Play keeps one AudioSource per clip name and restarts it only once it has stopped, so repeat
 * calls just update its loop, volume and pitch. MultPlay takes any idle source from a pool, or
 * adds one, so a clip can overlap itself. All sources sit on one "Sounds" object made on demand.
 * Once a scene load has destroyed that object, the next NewSource makes a new one and empties both
 * caches.
 */
using UnityEngine;
using System.Collections.Generic;

// The game's sounds: one AudioSource per clip name plus overlapping ones, kept on a per-scene "Sounds" object so a scene's sounds end with it.
public class MgrAudio : MonoBehaviour
{
    GameObject m_Sounds;
    Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();
    List<AudioSource> _multSources = new List<AudioSource>();

    AudioSource NewSource(string name)
    {
        if (m_Sounds == null)
        {
            m_Sounds = new GameObject("Sounds");
            _sources.Clear();
            _multSources.Clear();
        }
        AudioSource source = m_Sounds.AddComponent<AudioSource>();
        // Resources.Load gives null when there is no clip under that name, and the source then
        // plays nothing.
        source.clip = Resources.Load<AudioClip>(name);
        return source;
    }

    public AudioSource Play(string name, bool loop = false)
    {
        return Play(name, loop, 1, 1);
    }

    public AudioSource Play(string name, float volume)
    {
        return Play(name, false, volume, 1);
    }

    public AudioSource Play(string name, bool loop, float volume, float pitch)
    {
        AudioSource source;
        if (m_Sounds == null || !_sources.TryGetValue(name, out source) || source == null)
        {
            source = NewSource(name);
            _sources[name] = source;
        }
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        // A sound that is already playing is not restarted, so calling Play twice in a row plays
        // it once.
        if (!source.isPlaying)
        {
            source.Play();
        }
        return source;
    }

    public AudioSource MultPlay(string name, float volume = 1, float pitch = 1)
    {
        AudioSource source = m_Sounds == null ? null : _multSources.Find(s => s != null && !s.isPlaying);
        if (source == null)
        {
            source = NewSource(name);
            _multSources.Add(source);
        }
        source.clip = Resources.Load<AudioClip>(name);
        source.loop = false;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }

    /// <summary>
    /// Only sources made by Play are found here, so MultPlay sounds are not stopped by this.
    /// </summary>
    public void Stop(string name)
    {
        AudioSource source;
        if (_sources.TryGetValue(name, out source) && source != null)
        {
            source.Stop();
        }
    }

    public AudioSource RandomPlay(string[] names, bool loop = false)
    {
        return Play(names[Random.Range(0, names.Length)], loop);
    }
}
