// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Animation, AnimationState,
// AnimationClip and WrapMode (legacy animation). Nothing moves: a played state only keeps its time, advanced by scaled Time.time
// times its speed; a Once/Default state stops and rewinds at the clip's end. Clip events are sent by the host or a test.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public class AnimationState
    {
        float m_fTime, m_fLast, m_fSpeed = 1f;
        bool m_bEnabled;
        WrapMode m_eWrapMode;

        internal AnimationClip m_Clip;
        internal AnimationState() { }
        public string name { get; set; }
        public int layer { get; set; }
        public float weight { get; set; } = 1f;
        public float length { get { return m_Clip.length; } }

        // Brings time up to Time.time at the speed in force since the last change.
        void Sync()
        {
            float fNow = Time.time;
            if (m_bEnabled)
            {
                m_fTime += (fNow - m_fLast) * m_fSpeed;
                if ((m_eWrapMode == WrapMode.Once || m_eWrapMode == WrapMode.Default) && (m_fSpeed >= 0f ? m_fTime >= length : m_fTime <= 0f))
                { m_bEnabled = false; m_fTime = 0f; }
            }
            m_fLast = fNow;
        }

        public bool enabled { get { Sync(); return m_bEnabled; } set { Sync(); m_bEnabled = value; } }
        public float time { get { Sync(); return m_fTime; } set { Sync(); m_fTime = value; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public float speed { get { return m_fSpeed; } set { Sync(); m_fSpeed = value; } }
        public WrapMode wrapMode { get { return m_eWrapMode; } set { Sync(); m_eWrapMode = value; } }
        internal void Halt() { m_bEnabled = false; m_fTime = 0f; m_fLast = Time.time; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        AnimationState Find(string name) { return m_States.Find(s => s.name == name); }

        // A state is made on first use, as if the clip were there (1 s long).
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                if (s == null) { AnimationClip c = new AnimationClip(); c.name = name; AddClip(c, name); s = Find(name); }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s == null) m_States.Add(s = new AnimationState { name = newName });
            s.m_Clip = clip;
        }

        // Host side: a clip of that length (the first one added becomes the default clip).
        public void AddClip(string name, float length)
        {
            AnimationClip c = new AnimationClip { length = length };
            c.name = name;
            AddClip(c, name);
            if (clip == null) clip = c;
        }

        public bool Play() { if (clip == null) return false; if (Find(clip.name) == null) AddClip(clip, clip.name); return Play(clip.name); }
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            foreach (AnimationState o in m_States)
                if (o != s && o.layer == s.layer) o.Halt();
            s.enabled = true;
            return true;
        }

        public void Stop() { foreach (AnimationState s in m_States) s.Halt(); }
        public void Stop(string name) { AnimationState s = Find(name); if (s != null) s.Halt(); }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
        public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }
}
