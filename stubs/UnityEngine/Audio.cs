// Stand-in for the Unity engine: AudioSource and AudioClip without sound; each start prints "sound CLIPNAME".
using System;

namespace UnityEngine;

public class AudioClip : Object
{
    internal AudioClip(string name, float length)
    {
        this.name = name;
        this.length = length;
    }

    public float length { get; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1, pitch = 1;
    bool on;
    double start;
    float offset;

    double Rate => Math.Max(Math.Abs(pitch), 1e-6);

    // Playing from Play until the clip has run out at this pitch (for ever when looping).
    public bool isPlaying => on && clip != null && (loop || Engine.now < start + (clip.length - offset) / Rate - 1e-6);

    public float time
    {
        get
        {
            if (!on || clip == null) return offset;
            float t = offset + (float)(Math.Max(0, Engine.now - start) * Rate);
            return loop && clip.length > 0 ? t % clip.length : Math.Min(t, clip.length);
        }
        set
        {
            offset = value;
            if (on && Engine.now >= start) start = Engine.now;
        }
    }

    public void Play() => PlayDelayed(0);

    public void PlayDelayed(float delay)
    {
        if (clip == null) return;
        on = true;
        offset = 0;
        start = Engine.now + delay;
        if (delay > 0) Engine.later.Add(new System.Collections.Generic.KeyValuePair<double, string>(start, "sound " + clip.name));
        else Engine.Print("sound " + clip.name);
    }

    public void Stop()
    {
        on = false;
    }
}
