// Part of the stand-in for the Unity engine: a particle system. No particle is simulated or drawn; the system keeps
// its play time (game time): it starts playing the first time it is looked at while active, emits particles for its
// duration (for ever when looping) and stops playing by itself once a non-looping emission has ended and its last
// particle has died. Clear also acts on the particle systems of the children unless withChildren is false, as in Unity.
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

        public bool loop
        {
            get { return m_bLoop; }
            set { Sync(); m_bLoop = value; }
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
