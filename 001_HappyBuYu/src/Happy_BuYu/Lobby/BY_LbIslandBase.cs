/*
 * Drives the lobby's island visuals. The base class finds an island's appearance animation, two
 * named effect children, and any tree animations nested exactly four levels below the island root.
 * Subclasses add per-island boss effects on top of that. ResetIsland holds animations paused on a
 * first frame and hides effects; SelectIsland plays them at normal speed, shows the effects,
 * restarts the trees and plays a sound keyed by the island ID. Update is expected once per tick
 * and advances a counter that subclasses use to time follow-up animations after selection.
 */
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
        /// <summary>
        /// Counts Update calls. It is set to 0 after construction and reset by some subclasses on
        /// selection; being a uint, it wraps after 2^32 increments.
        /// </summary>
        protected uint m_iTimeCount;
        public int m_iIslandID;
        public GameObject m_effChuxian;
        public GameObject m_effXuanze;
        public GameObject m_goIsland;
        /// <summary>
        /// Filled once by GetTreesAnimation and restarted on every selection.
        /// </summary>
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
            // Runs inside the base constructor, so subclass fields are still unset during island
            // setup.
            this.InitIsland();
            this.m_iTimeCount = 0;
        }

        /// <summary>
        /// Only transforms at depth four (great-great-grandchildren of the root) are checked; trees
        /// at other depths are skipped. The name test is a case-sensitive substring match, and the
        /// object must also carry an Animation.
        /// </summary>
        private void GetTreesAnimation()
        {
            if (this.m_goIsland != null)
            {
                foreach (Transform transform in this.m_goIsland.transform)
                {
                    foreach (Transform transform2 in transform.transform)
                    {
                        foreach (Transform transform3 in transform2.transform)
                        {
                            foreach (Transform transform4 in transform3.transform)
                            {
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
            // With no island object, every reference stays null; the base Reset and Select methods
            // then skip them.
            if (this.m_goIsland == null)
            {
                Debug.LogError("IsLand InitIsland m_goIsland == null");
            }
            else
            {
                this.m_aniChuxian = this.m_goIsland.animation;
                Transform bone = null;
                // A missing effect leaves its field null, which the base Reset and Select methods
                // check for.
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
                // Setting time 0, playing, then setting speed 0 holds the clip paused on its first
                // frame. The clip name must exist in the Animation, or the indexer yields null and
                // the assignment throws.
                this.m_aniChuxian["eff_island_chuxian"].time = 0f;
                this.m_aniChuxian.Play("eff_island_chuxian");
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
                // Re-enables the component, and Stop then Play restarts the clip from its
                // beginning. Speed 1 undoes the speed 0 left by ResetIsland.
                this.m_aniChuxian.enabled = true;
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
            // Each tree restarts its default clip.
            foreach (Animation anim in this.m_lisTreeAnimation)
            {
                anim.Stop();
                anim.Play();
            }
            // The sound path comes from the island ID; for example, ID 3 gives "bg/M_3".
            MusicManage.Play2DEffMusic("bg/M_" + this.m_iIslandID);
        }

        public virtual void Update()
        {
            this.m_iTimeCount += 1;
        }
    }

	/// <summary>
	/// Re-triggers the selection effect every 70 updates while selected.
	/// </summary>
	public class MysteryVolcano:BY_LbIslandBase
    {
        private Animation m_aniHuxi;

        public MysteryVolcano(GameObject island, int id, int roomtype, Vector3 zoomPos):base(island, id, roomtype, zoomPos)
        {
            // Requires a child named "island"; Find returns null otherwise and the property access
            // throws.
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void Update()
        {
            base.Update();

            // The counter is not reset on selection here. If it already stands at 200 when the
            // island is selected, the next Update retriggers at once, then again every 70 updates.
            if (m_bSelected && m_iTimeCount >= 70)
            {
                m_iTimeCount = 0;
                // Deactivating and then activating the effect makes components that start on
                // enable run again.
                this.m_effXuanze.SetActive(false);
                this.m_effXuanze.SetActive(true);
            }
        }

        public override void ResetIsland()
        {
            base.ResetIsland();
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }
    }

    public class KingOfKing : BY_LbIslandBase
    {
        private GameObject m_goBossEff;
        private Animation m_bossAnimation;
        private Animation m_bossAnimation2;
        private Animation m_aniHuxi;

        public KingOfKing(GameObject island, int id, int roomtype, Vector3 zoomPos):base(island, id, roomtype, zoomPos)
        {
            // Requires the path island/eff_boss_2/boss_islandB. The boss is held paused on the
            // first frame of "eff_boss_xiaoshi" until selected.
            m_goBossEff = island.transform.Find("island").Find("eff_boss_2").gameObject;
            m_bossAnimation = m_goBossEff.animation;
            m_bossAnimation2 = m_goBossEff.transform.Find("boss_islandB").animation;
            m_bossAnimation.enabled = true;
            m_bossAnimation["eff_boss_xiaoshi"].time = 0.0f; 
            m_bossAnimation.Play("eff_boss_xiaoshi");
            m_bossAnimation["eff_boss_xiaoshi"].speed = 0.0f;
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            // Restarting the counter times the switch to "standby" from the moment of selection.
            this.m_iTimeCount = 0;
            m_bossAnimation.enabled = true;
            m_bossAnimation["eff_boss_xiaoshi"].speed = 1.0f;
            // Play with no name plays the component's default clip; the speed change applies only
            // to the "eff_boss_xiaoshi" state.
            m_bossAnimation.Play();
            m_bossAnimation2["click"].speed = 1.0f;
            m_bossAnimation2["standby"].speed = 1.0f;
            m_bossAnimation2.Play("click");
        }

        public override void ResetIsland()
        {
            base.ResetIsland();
            m_bossAnimation["eff_boss_xiaoshi"].time = 0.0f;
            m_bossAnimation.Play("eff_boss_xiaoshi");
            m_bossAnimation["eff_boss_xiaoshi"].speed = 0.0f;
            // Leaves the second boss animation paused on the first frame of "standby", so the
            // reset pose is the standby pose.
            m_bossAnimation2["standby"].time = 0.0f;
            m_bossAnimation2.Play("standby");
            m_bossAnimation2["standby"].speed = 0.0f;
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }

        public override void Update()
        {
            base.Update();
            if (m_bSelected)
            {
                // An equality test, so it fires once per selection. The counter is 0 at selection,
                // so "standby" plays on the 14th Update after it; it could match again only after
                // the uint wraps.
                if (m_iTimeCount == 14)
                {
                    m_bossAnimation2.Play("standby");
                }
            }
        }
    }

    /// <summary>
    /// Holds the boss "click" clip paused on its first frame at reset and plays it at speed 1 on
    /// select; it has no timed follow-up.
    /// </summary>
    public class GoldenCoast : BY_LbIslandBase
    {
        private GameObject m_goBossEff;
        private Animation m_bossAnimation2;
        private Animation m_aniHuxi;

        public GoldenCoast(GameObject island, int id, int roomtype, Vector3 zoomPos)
            : base(island, id, roomtype, zoomPos)
        {
            m_goBossEff = island.transform.Find("island").Find("eff_boss_3").gameObject;
            // Requires the path island/eff_boss_3/boss_islandC.
            m_bossAnimation2 = m_goBossEff.transform.Find("boss_islandC").animation;
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            m_bossAnimation2["click"].speed = 1.0f;
            m_bossAnimation2.Play("click");
        }

        public override void ResetIsland()
        {
            base.ResetIsland();
            m_bossAnimation2["click"].time = 0.0f;
            m_bossAnimation2.Play("click");
            m_bossAnimation2["click"].speed = 0.0f;
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }
    }

    /// <summary>
    /// Shows the boss effect only while selected; it is hidden at construction and on every reset.
    /// </summary>
    public class PrehistoricRelic : BY_LbIslandBase
    {
        public GameObject m_goBossEff;
        private Animation m_aniHuxi;

        public PrehistoricRelic(GameObject island, int id, int roomtype, Vector3 zoomPos)
            : base(island, id, roomtype, zoomPos)
        {
            m_goBossEff = island.transform.Find("island").Find("eff_boss_4").gameObject;
            m_goBossEff.SetActive(false);
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            m_goBossEff.SetActive(true);
        }

        public override void ResetIsland()
        {
            base.ResetIsland();
            m_goBossEff.SetActive(false);
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }
    }
    
    public class SecretChasm : BY_LbIslandBase
    {
        public GameObject m_goBossEff;
        public Animation m_BossAni;
        private Animation m_aniHuxi;
        public SecretChasm(GameObject island, int id, int roomtype, Vector3 zoomPos):base(island, id, roomtype, zoomPos)
        {
            this.m_goBossEff = island.transform.Find("island").Find("eff_boss_5").gameObject;
            // Requires the path island/eff_boss_5/boss_islandE; "move" is held paused on its first
            // frame until selection.
            this.m_BossAni = this.m_goBossEff.transform.Find("boss_islandE").animation;
            this.m_BossAni["move"].time = 0f; 
            this.m_BossAni.Play("move");
            this.m_BossAni["move"].speed = 0f;
            m_aniHuxi = island.transform.Find("island").animation; 
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            this.m_goBossEff.SetActive(true);
            // Update increments before testing, so the counter first reaches 30 after 29 updates.
            // "daiji" plays then and again at 60, 90 and so on while selected.
            this.m_iTimeCount = 1;
            m_BossAni["move"].speed = 1f;
            // Stop then Play restarts "move" from its beginning at the speed of 1 just set.
            this.m_BossAni.Stop();
            this.m_BossAni.Play("move");
        }

        public override void ResetIsland()
        {
            base.ResetIsland();
            this.m_goBossEff.SetActive(false);
            this.m_BossAni["move"].time = 0f; 
            this.m_BossAni.Play("move");
            this.m_BossAni["move"].speed = 0f;
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }

        public override void Update()
        {
            base.Update();
            if (m_bSelected)
            {
                // Each match calls Play("daiji") again, so the clip restarts every 30 updates for
                // as long as the island stays selected.
                if (m_iTimeCount % 30 == 0)
                {
                    this.m_BossAni.Play("daiji");
                }
            }
        }
    }
}
