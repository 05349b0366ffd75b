// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// Collider (trigger hits come from the host) and AudioSource (plays for its clip's length; nothing is heard).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal Collider()
        {
        }

        bool m_Enabled = true;

        public bool enabled
        {
            internal get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        internal AudioSource()
        {
        }

        bool m_Playing;
        double m_PlayStart;

        public AudioClip clip { internal get; set; }

        public bool loop { internal get; set; }

        public bool playOnAwake { internal get; set; } = true;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !m_GameObject.activeInHierarchy)
                {
                    return false;
                }
                return loop || Time.s_UnscaledTime - m_PlayStart < clip.m_Length;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            m_PlayStart = Time.s_UnscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
