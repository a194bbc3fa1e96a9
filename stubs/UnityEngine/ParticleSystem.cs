// Part of the stand-in for the Unity engine: a particle system. No particle is simulated or drawn; the system keeps
// its play time (game time times playbackSpeed): after startDelay it emits emissionRate particles a second, each living
// startLifetime, for duration seconds (for ever when looping) or until Stop; it stops playing by itself once a
// non-looping emission has ended and its last particle has died. Play, Stop, Pause and Clear also act on the particle
// systems of the children unless withChildren is false, as in Unity. playOnAwake starts it the first time it is looked
// at while active.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal float m_fDuration = 5f;
        internal bool m_bLoop = true;
        internal float m_fStartDelay;
        internal float m_fPlaybackSpeed = 1f;
        internal float m_fEmissionRate = 10f;
        internal bool m_bEnableEmission = true;
        internal float m_fStartLifetime = 5f;
        internal int m_iMaxParticles = 1000;
        internal bool m_bPlayOnAwake = true;

        internal bool m_bPlaying;
        internal bool m_bPaused;
        internal bool m_bStarted;
        internal float m_fTime;
        internal float m_fEmitStopTime = float.PositiveInfinity;
        internal float m_fClearTime = float.NegativeInfinity;
        internal float m_fLastSync;

        public float duration
        {
            get { return m_fDuration; }
            set { m_fDuration = value; }
        }

        public bool loop
        {
            get { return m_bLoop; }
            set { Sync(); m_bLoop = value; }
        }

        public float startDelay
        {
            get { return m_fStartDelay; }
            set { m_fStartDelay = value; }
        }

        public float playbackSpeed
        {
            get { return m_fPlaybackSpeed; }
            set { Sync(); m_fPlaybackSpeed = value; }
        }

        public float emissionRate
        {
            get { return m_fEmissionRate; }
            set { Sync(); m_fEmissionRate = value; }
        }

        public bool enableEmission
        {
            get { return m_bEnableEmission; }
            set { Sync(); m_bEnableEmission = value; }
        }

        public float startLifetime
        {
            get { return m_fStartLifetime; }
            set { Sync(); m_fStartLifetime = value; }
        }

        public int maxParticles
        {
            get { return m_iMaxParticles; }
            set { m_iMaxParticles = value; }
        }

        public bool playOnAwake
        {
            get { return m_bPlayOnAwake; }
            set { m_bPlayOnAwake = value; }
        }

        // The system's play time in seconds.
        public float time
        {
            get { Sync(); return m_fTime; }
            set { Sync(); m_fTime = value; }
        }

        public bool isPlaying { get { Sync(); return m_bPlaying && !m_bPaused; } }
        public bool isPaused { get { Sync(); return m_bPaused; } }
        public bool isStopped { get { Sync(); return !m_bPlaying && !m_bPaused; } }

        public int particleCount
        {
            get
            {
                Sync();
                return AliveAt(m_fTime);
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.DoPlay();
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.DoStop();
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.Sync();
                if (system.m_bPlaying)
                {
                    system.m_bPaused = true;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        // Removes the living particles; emission goes on.
        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.Sync();
                system.m_fClearTime = system.m_fTime;
            }
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.Sync();
                if (system.m_bPlaying || system.AliveAt(system.m_fTime) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void DoPlay()
        {
            Sync();
            m_bStarted = true;
            if (m_bPaused)
            {
                m_bPaused = false;
                return;
            }
            if (!m_bPlaying)
            {
                m_bPlaying = true;
                m_fTime = 0f;
                m_fEmitStopTime = float.PositiveInfinity;
                m_fClearTime = float.NegativeInfinity;
            }
        }

        private void DoStop()
        {
            Sync();
            m_bStarted = true;
            if (m_bPlaying || m_bPaused)
            {
                m_fEmitStopTime = Math.Min(m_fEmitStopTime, m_fTime);
            }
            m_bPlaying = false;
            m_bPaused = false;
        }

        // When emission ends, in play time.
        private float EmissionEnd()
        {
            float fEnd = m_bLoop ? float.PositiveInfinity : m_fStartDelay + m_fDuration;
            return Math.Min(fEnd, m_fEmitStopTime);
        }

        private int AliveAt(float fTime)
        {
            if (!m_bEnableEmission || m_fEmissionRate <= 0f)
            {
                return 0;
            }
            float fFrom = Math.Max(Math.Max(m_fStartDelay, fTime - m_fStartLifetime), m_fClearTime);
            float fTo = Math.Min(fTime, EmissionEnd());
            if (fTo <= fFrom)
            {
                return 0;
            }
            return (int)Math.Min(m_iMaxParticles, Math.Floor((fTo - fFrom) * m_fEmissionRate));
        }

        private void Sync()
        {
            float fNow = Time.time;
            float fDelta = fNow - m_fLastSync;
            m_fLastSync = fNow;
            if (!m_bStarted && m_bPlayOnAwake && gameObject != null && gameObject.activeInHierarchy)
            {
                m_bStarted = true;
                m_bPlaying = true;
                m_fTime = 0f;
                return;
            }
            bool bAlive = this != null && gameObject != null && gameObject.activeInHierarchy;
            if (fDelta <= 0f || m_bPaused || !bAlive || (!m_bPlaying && AliveAt(m_fTime) == 0))
            {
                return;
            }
            m_fTime += fDelta * m_fPlaybackSpeed;
            if (m_bPlaying && m_fTime >= EmissionEnd() && AliveAt(m_fTime) == 0)
            {
                m_bPlaying = false;
            }
        }

        // This system and, if asked, those below it in the hierarchy.
        private List<ParticleSystem> Systems(bool withChildren)
        {
            List<ParticleSystem> lisSystems = new List<ParticleSystem>();
            lisSystems.Add(this);
            if (withChildren && transform != null)
            {
                CollectChildren(transform, lisSystems);
            }
            return lisSystems;
        }

        private static void CollectChildren(Transform parent, List<ParticleSystem> lisSystems)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                ParticleSystem system = child.gameObject.GetComponent<ParticleSystem>();
                if (system != null)
                {
                    lisSystems.Add(system);
                }
                CollectChildren(child, lisSystems);
            }
        }
    }
}
