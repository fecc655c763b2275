// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.AudioClip and AudioSource.
// Nothing is heard: a source is playing from Play until its clip's length (over pitch) has passed in scaled Time.time, unless it loops.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        float m_fVolume = 1f, m_fStart, m_fPausedAt, m_fOneShotEnd = float.MinValue;
        bool m_bPlaying, m_bPaused;

        public AudioClip clip { get; set; }
        public float volume { get { return m_fVolume; } set { m_fVolume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying { get { return Time.time < m_fOneShotEnd || Playing(); } }
        bool Playing()
        {
            if (m_bPlaying && clip != null && (loop || (Time.time - m_fStart) * Math.Abs(pitch) < clip.length)) return true;
            return m_bPlaying = false;
        }

        // Play after Pause goes on from where it stopped, as Unity 4.
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            m_fStart = m_bPaused ? Time.time - m_fPausedAt : Time.time + delay;
            m_bPlaying = true; m_bPaused = false;
        }
        public void Stop() { m_bPlaying = m_bPaused = false; m_fOneShotEnd = float.MinValue; }
        public void Pause() { if (Playing()) { m_fPausedAt = Time.time - m_fStart; m_bPaused = true; } m_bPlaying = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) m_fOneShotEnd = Math.Max(m_fOneShotEnd, Time.time + clip.length / Math.Abs(pitch)); }
    }
}
