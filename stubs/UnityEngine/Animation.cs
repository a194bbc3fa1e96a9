// Part of the stand-in for the Unity engine: the legacy Animation component. No pose is applied (nothing is drawn);
// it keeps a state per clip and their play time (see AnimationState). A view gives its clips with
// "Animation(clips=name:length:WrapMode,...)" (length and wrap mode optional); the first is the default clip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        internal List<AnimationState> m_lisStates = new List<AnimationState>();
        internal AnimationClip m_clip;
        internal WrapMode m_eWrapMode = WrapMode.Default;
        internal bool m_bPlayAutomatically = true;
        internal bool m_bAutoPlayChecked;
        internal float m_fCreatedTime;

        public Animation()
        {
            m_fCreatedTime = Time.time;
        }

        public new bool enabled
        {
            get { return base.enabled; }
            set
            {
                SyncAll();
                base.enabled = value;
            }
        }

        public WrapMode wrapMode
        {
            get { return m_eWrapMode; }
            set { m_eWrapMode = value; }
        }

        // The clips a view lists: "name:length:WrapMode" items separated by ',' or ';'.
        public string clips
        {
            get
            {
                List<string> lisItems = new List<string>();
                foreach (AnimationState state in States())
                {
                    lisItems.Add(state.name + ":" + state.length.ToString(CultureInfo.InvariantCulture) + ":" + state.wrapMode);
                }
                return string.Join(",", lisItems.ToArray());
            }
            set
            {
                foreach (string strItem in (value ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] arrParts = strItem.Trim().Split(':');
                    AnimationClip newClip = new AnimationClip();
                    newClip.name = arrParts[0].Trim();
                    if (arrParts.Length > 1)
                    {
                        newClip.length = float.Parse(arrParts[1].Trim(), CultureInfo.InvariantCulture);
                    }
                    if (arrParts.Length > 2)
                    {
                        newClip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), arrParts[2].Trim(), true);
                    }
                    AddClip(newClip, newClip.name);
                    if (m_clip == null)
                    {
                        m_clip = newClip;
                    }
                }
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in States())
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (m_clip == null)
            {
                return false;
            }
            return Play(m_clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        // Stops the other states (of the same layer, or all) and plays this one from its current time: a state already
        // playing goes on without rewinding, as in Unity.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState state in m_lisStates)
            {
                if (state != target && state.enabled && (mode == PlayMode.StopAll || state.layer == target.layer))
                {
                    state.StopAndRewind();
                }
            }
            target.Start();
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in States())
            {
                state.StopAndRewind();
            }
        }

        // Adds a state for the clip under newName (or gives an existing state of that name the clip).
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                Debug.LogError("AddClip: the animation clip is null.");
                return;
            }
            AnimationState existing = this[newName];
            if (existing != null)
            {
                existing.Replace(clip);
                return;
            }
            OwnStates();
            m_lisStates.Add(new AnimationState(this, newName, clip));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States()).GetEnumerator();
        }

        // Time passes for the states while the component is enabled on an active object.
        internal bool IsRunning()
        {
            return this != null && base.enabled && gameObject != null && gameObject.activeInHierarchy;
        }

        private void SyncAll()
        {
            foreach (AnimationState state in m_lisStates)
            {
                state.Sync();
            }
        }

        // The states, made this component's own (a copy made by Instantiate gets fresh states for the same clips), with
        // the default clip started if it plays automatically and nothing was played or stopped before.
        private List<AnimationState> States()
        {
            OwnStates();
            if (!m_bAutoPlayChecked && m_clip != null && gameObject != null && gameObject.activeInHierarchy)
            {
                m_bAutoPlayChecked = true;
                if (m_bPlayAutomatically)
                {
                    AnimationState state = this[m_clip.name];
                    if (state != null && !state.enabled)
                    {
                        state.Start();
                    }
                }
            }
            return m_lisStates;
        }

        private void OwnStates()
        {
            if (m_lisStates.Count > 0 && m_lisStates[0].m_animation != this)
            {
                List<AnimationState> lisOld = m_lisStates;
                m_lisStates = new List<AnimationState>();
                m_bAutoPlayChecked = false;
                foreach (AnimationState old in lisOld)
                {
                    m_lisStates.Add(new AnimationState(this, old.name, old.clip));
                }
            }
        }
    }
}
