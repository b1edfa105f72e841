// Replacement for the Spine runtime: animation tracks and queues without data (every animation lasts 1 s).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration = 1f;

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public string Name;

        public Event(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public int TrackIndex;
        public bool Loop;
        public float Delay, TrackTime, TimeScale = 1f;
        internal TrackEntry next;
        internal float lastTime;

        public override string ToString()
        {
            return Animation.Name;
        }
    }

    public class Skeleton
    {
        public string Skin;

        /// <summary>
        /// Only stores the name here; Spine's SetSkin(string) throws for a skin the skeleton data
        /// lacks.
        /// </summary>
        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }

        /// <summary>
        /// Does nothing here, while Spine resets every bone and slot to its setup pose.
        /// </summary>
        public void SetToSetupPose()
        {
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        public event TrackEntryDelegate Complete, End;
        /// <summary>
        /// Event is never raised here, unlike Spine, which raises it for events keyed in an
        /// animation.
        /// </summary>
        public event TrackEntryEventDelegate Event;
        public float TimeScale = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int track)
        {
            return track < tracks.Count ? tracks[track] : null;
        }

        void SetCurrent(int track, TrackEntry entry)
        {
            while (tracks.Count <= track) tracks.Add(null);
            TrackEntry old = tracks[track];
            tracks[track] = entry;
            if (old != null && End != null) End(old);
        }

        static TrackEntry NewEntry(int track, string name, bool loop)
        {
            return new TrackEntry { Animation = new Animation(name), TrackIndex = track, Loop = loop };
        }

        /// <summary>
        /// Any name is accepted here; Spine throws when the skeleton data has no animation of that
        /// name.
        /// </summary>
        public TrackEntry SetAnimation(int track, string animationName, bool loop)
        {
            TrackEntry e = NewEntry(track, animationName, loop);
            SetCurrent(track, e);
            return e;
        }

        public TrackEntry AddAnimation(int track, string animationName, bool loop, float delay)
        {
            TrackEntry e = NewEntry(track, animationName, loop);
            TrackEntry last = GetCurrent(track);
            if (last == null)
            {
                e.TrackTime = -Mathf.Max(delay, 0);
                SetCurrent(track, e);
                return e;
            }
            while (last.next != null) last = last.next;
            float d = last.Animation.Duration;
            if (delay <= 0) delay += last.Loop ? d * (1 + Mathf.Floor(Mathf.Max(last.TrackTime, 0) / d)) : Mathf.Max(d, last.TrackTime);
            e.Delay = delay;
            last.next = e;
            return e;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) SetCurrent(i, null);
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null) continue;
                e.lastTime = e.TrackTime;
                e.TrackTime += delta * e.TimeScale;
                float d = e.Animation.Duration;
                if (e.TrackTime >= 0 && (e.Loop ? Mathf.Floor(e.TrackTime / d) > Mathf.Floor(Mathf.Max(e.lastTime, 0) / d) : e.lastTime < d && e.TrackTime >= d))
                {
                    if (Complete != null) Complete(e);
                }
                while (e.next != null && e.TrackTime >= e.next.Delay)
                {
                    TrackEntry n = e.next;
                    n.TrackTime = e.TrackTime - n.Delay;
                    SetCurrent(i, n);
                    e = n;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string _animationName;
        public bool loop;
        public float timeScale = 1f;
        [System.NonSerialized] AnimationState _state;
        [System.NonSerialized] Skeleton _skeleton;

        public AnimationState state
        {
            get
            {
                if (_state == null)
                {
                    _state = new AnimationState();
                    if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
                }
                return _state;
            }
        }

        public Skeleton skeleton
        {
            get { return _skeleton ?? (_skeleton = new Skeleton()); }
        }

        public string AnimationName
        {
            get
            {
                TrackEntry e = state.GetCurrent(0);
                return e != null ? e.Animation.Name : null;
            }
            set
            {
                _animationName = value;
                state.SetAnimation(0, value, loop);
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
