namespace Happy_BuYu.Lobby
{
    using PokerCommon.Music;
    using PokerUtil;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BY_LbIslandBase
    {
        public Animation m_aniChuxian;
        protected uint m_iTimeCount;
        public int m_iIslandID;
        public GameObject m_effChuxian;
        public GameObject m_effXuanze;
        public GameObject m_goIsland;
        public List<Animation> m_lisTreeAnimation = new List<Animation>();
        public bool m_bSelected;
        public int m_iRoomType;
        public Vector3 m_v3ZoomInPos = new Vector3();

        public BY_LbIslandBase(GameObject island, int id, int roomtype, Vector3 zoomPos)
        {
            this.m_iIslandID = id;
            this.m_goIsland = island;
            this.m_iRoomType = roomtype;
            this.m_v3ZoomInPos = zoomPos;
            // InitIsland reads m_goIsland, so the island must be assigned before this call.
            this.InitIsland();
            this.m_iTimeCount = 0;
        }

        private void GetTreesAnimation()
        {
            if (this.m_goIsland != null)
            {
                // Tree animations are searched for at exactly four levels below the island root; a
                // "tree" object at any other depth is not collected.
                foreach (Transform transform in this.m_goIsland.transform)
                {
                    foreach (Transform transform2 in transform.transform)
                    {
                        foreach (Transform transform3 in transform2.transform)
                        {
                            foreach (Transform transform4 in transform3.transform)
                            {
                                // The match is case-sensitive and only objects that carry an
                                // Animation component are kept.
                                if (transform4.name.Contains("tree") && (transform4.gameObject.animation != null))
                                {
                                    this.m_lisTreeAnimation.Add(transform4.gameObject.animation);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void InitIsland()
        {
            // With no island object, every effect field stays null and the tree list stays empty,
            // so the later calls do nothing apart from setting the flag and playing the sound.
            if (this.m_goIsland == null)
            {
                Debug.LogError("IsLand InitIsland m_goIsland == null");
            }
            else
            {
                this.m_aniChuxian = this.m_goIsland.animation;
                Transform bone = null;
                bone = TransforUtil.GetBone("eff_island_chuxian", this.m_goIsland.transform);
                if (bone != null)
                {
                    this.m_effChuxian = bone.gameObject;
                }
                bone = TransforUtil.GetBone("eff_xuanze", this.m_goIsland.transform);
                if (bone != null)
                {
                    this.m_effXuanze = bone.gameObject;
                }
                this.GetTreesAnimation();
            }
        }

        public virtual void ResetIsland()
        {
            this.m_bSelected = false;
            if (this.m_aniChuxian != null)
            {
                this.m_aniChuxian["eff_island_chuxian"].time = 0f;
                this.m_aniChuxian.Play("eff_island_chuxian");
                // Playing at speed zero after rewinding to time 0 holds the island on the first
                // frame of the appearance clip instead of leaving it at its last pose.
                this.m_aniChuxian["eff_island_chuxian"].speed = 0f;
            }
            if (this.m_effChuxian != null)
            {
                this.m_effChuxian.SetActive(false);
            }
            if (this.m_effXuanze != null)
            {
                this.m_effXuanze.SetActive(false);
            }
        }

        public virtual void SelectIsland()
        {
            this.m_bSelected = true;
            if (this.m_aniChuxian != null)
            {
                this.m_aniChuxian.enabled = true;
                // Stop before Play restarts the appearance clip from its beginning even when it is
                // already playing; the speed of 1 then undoes the freeze set by ResetIsland.
                this.m_aniChuxian.Stop();
                this.m_aniChuxian.Play("eff_island_chuxian");
                this.m_aniChuxian["eff_island_chuxian"].speed = 1f;
            }
            if (this.m_effChuxian != null)
            {
                this.m_effChuxian.SetActive(true);
            }
            if (this.m_effXuanze != null)
            {
                this.m_effXuanze.SetActive(true);
            }
            foreach (Animation anim in this.m_lisTreeAnimation)
            {
                anim.Stop();
                anim.Play();
            }
            // The background sound path is built from the island ID, so island 3 plays "bg/M_3".
            MusicManage.Play2DEffMusic("bg/M_" + this.m_iIslandID);
        }

        public virtual void Update()
        {
            // The counter is unsigned, so it wraps to zero after reaching its maximum.
            this.m_iTimeCount += 1;
        }
    }
}
