using UnityEngine;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Volcano island; replays its selection effect every 70 ticks of the base counter while
	/// selected.
	/// </summary>
	public class MysteryVolcano:BY_LbIslandBase
    {
        private Animation m_aniHuxi;

        public MysteryVolcano(GameObject island, int id, int roomtype, Vector3 zoomPos):base(island, id, roomtype, zoomPos)
        {
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void Update()
        {
            base.Update();

            // Counter is reset here, so the effect restarts roughly every 70 ticks for as long as
            // the island stays selected.
            if (m_bSelected && m_iTimeCount >= 70)
            {
                m_iTimeCount = 0;
                // Deactivating then activating restarts the particle effect from its beginning.
                this.m_effXuanze.SetActive(false);
                this.m_effXuanze.SetActive(true);
            }
        }

        /// <summary>
        /// Toggling the idle animation component off and on restarts it, so every reset island
        /// resumes its idle loop from the same point.
        /// </summary>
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
            m_goBossEff = island.transform.Find("island").Find("eff_boss_2").gameObject;
            m_bossAnimation = m_goBossEff.animation;
            m_bossAnimation2 = m_goBossEff.transform.Find("boss_islandB").animation;
            m_bossAnimation.enabled = true;
            // Playing at time 0 with speed 0 freezes the boss effect on its first frame until the
            // island is selected.
            m_bossAnimation["eff_boss_xiaoshi"].time = 0.0f; 
            m_bossAnimation.Play("eff_boss_xiaoshi");
            m_bossAnimation["eff_boss_xiaoshi"].speed = 0.0f;
            m_aniHuxi = island.transform.Find("island").animation;
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            // Restarting the counter lines up the switch to "standby" at tick 14 with the start of
            // "click".
            this.m_iTimeCount = 0;
            m_bossAnimation.enabled = true;
            // Speed must go back to 1 because reset and construction leave this clip frozen at
            // speed 0.
            m_bossAnimation["eff_boss_xiaoshi"].speed = 1.0f;
            m_bossAnimation.Play();
            // Both clips are unfrozen because ResetIsland sets "standby" to speed 0.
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
                // Equality test fires once per selection, handing over from "click" to "standby"
                // after 14 ticks.
                if (m_iTimeCount == 14)
                {
                    m_bossAnimation2.Play("standby");
                }
            }
        }
    }

    public class GoldenCoast : BY_LbIslandBase
    {
        private GameObject m_goBossEff;
        private Animation m_bossAnimation2;
        private Animation m_aniHuxi;

        public GoldenCoast(GameObject island, int id, int roomtype, Vector3 zoomPos)
            : base(island, id, roomtype, zoomPos)
        {
            m_goBossEff = island.transform.Find("island").Find("eff_boss_3").gameObject;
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
            // Rewinds and freezes "click" on its first frame so the boss shows its rest pose.
            m_bossAnimation2["click"].time = 0.0f;
            m_bossAnimation2.Play("click");
            m_bossAnimation2["click"].speed = 0.0f;
            m_aniHuxi.enabled = false;
            m_aniHuxi.enabled = true;
        }
    }

    public class PrehistoricRelic : BY_LbIslandBase
    {
        public GameObject m_goBossEff;
        private Animation m_aniHuxi;

        public PrehistoricRelic(GameObject island, int id, int roomtype, Vector3 zoomPos)
            : base(island, id, roomtype, zoomPos)
        {
            m_goBossEff = island.transform.Find("island").Find("eff_boss_4").gameObject;
            // Boss effect is hidden until selection and hidden again on reset.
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
            this.m_BossAni = this.m_goBossEff.transform.Find("boss_islandE").animation;
            // Freezes "move" on frame 0; SelectIsland later sets speed 1 and replays it.
            this.m_BossAni["move"].time = 0f; 
            this.m_BossAni.Play("move");
            this.m_BossAni["move"].speed = 0f;
            m_aniHuxi = island.transform.Find("island").animation; 
        }

        public override void SelectIsland()
        {
            base.SelectIsland();
            this.m_goBossEff.SetActive(true);
            // Starting at 1 keeps the modulo test below from firing on the first tick, so "move"
            // plays before "daiji" takes over.
            this.m_iTimeCount = 1;
            m_BossAni["move"].speed = 1f;
            // Stop first so Play restarts "move" from its beginning even if it is already playing.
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
                // While selected, "daiji" is played again every 30 ticks, replacing whatever clip
                // is running.
                if (m_iTimeCount % 30 == 0)
                {
                    this.m_BossAni.Play("daiji");
                }
            }
        }
    }
}
