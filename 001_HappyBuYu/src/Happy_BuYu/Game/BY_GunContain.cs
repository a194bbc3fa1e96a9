/*
 * Manages the four seat cannons at the table. Each slot of m_arrGun holds a normal gun component
 * added to one shared gunContain GameObject. A seat can also hold a temporary special gun in
 * m_arrSpeGun (a mine or a nuclear gun), which hides the normal one. Callers add, remove, fire and
 * change guns by seat index iPos, and must call Update every frame so that normal guns are ticked
 * and special guns expire by timestamp. While a special gun is active, level changes are parked in
 * m_arrDelayChangeGun and applied when ChangeToNormalGun restores the normal gun.
 */
using System;

namespace Happy_BuYu.Game
{
	using PokerCommon.Util;
	using UnityEngine;

	public class BY_GunContain
	{
		private GameObject   m_gunContain = new GameObject("gunContain");
		private GameObject   m_gunShotClickArea = new GameObject("gunShotClickArea");
        public BY_GunBase[] m_arrGun = new BY_GunBase[4];

        public BY_GunBase[] m_arrSpeGun = new BY_GunBase[4];
        /// <summary>
        /// True while the seat's special gun is in place; ChangeGun reads it to decide whether to
        /// apply a level now or defer it.
        /// </summary>
        public Boolean[] m_arrBSpeGun = new Boolean[4];
		/// <summary>
		/// Level waiting to be applied once the special gun is gone; 0 means nothing is pending.
		/// </summary>
		public int[]	m_arrDelayChangeGun = new int[4];
        /// <summary>
        /// Millisecond timestamps per seat; Update reverts a seat once the current time passes its
        /// entry by more than 1500.
        /// </summary>
        private long[] SpeGunTime = new long[4] { 0, 0, 0, 0 };

        // 炮台位置坐标
        public static Vector3[] m_arrGunPos = new Vector3[]
        {
            new Vector3(-6F, -97.5F, -6.7F),
            new Vector3(-1.9F, -97.5F, -6.7F),
            new Vector3(1.9F, -97.5F, -6.7F),
            new Vector3(6F, -97.5F, -6.7F)
        };

        // 炮口发射位置坐标
        public static Vector3[] m_arrSiloPos = new Vector3[4]
        {
            new Vector3(-3.84F,-97.5F,-4.65F),
            new Vector3(-1.28F,-97.5F,-4.65F),
            new Vector3(1.28F,-97.5F,-4.65F),
            new Vector3(3.84F,-97.5F,-4.65F)
        };

        public static Vector3 m_leftGunAttackedPos = new Vector3(-2.9F, -98f, -4.2f);
        public static Vector3 m_rightGunAttackedPos = new Vector3(2.9F, -98f, -4.2f);

        // 初始化
		public BY_GunContain()
        {
            // Parented to the container so it moves with it; scale 2 on a 13 x 0 x 10 box gives a
            // 26 x 20 flat click area at local y -97.5.
            m_gunShotClickArea.transform.parent = m_gunContain.transform;
			m_gunShotClickArea.transform.localPosition = new Vector3(0, -97.5F, 0);
            m_gunShotClickArea.transform.localScale = new Vector3(2, 2, 2);
			var boxCollider = m_gunShotClickArea.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(13, 0, 10);

			for (int i = 0; i < m_arrBSpeGun.Length; ++i)
			{
				m_arrBSpeGun[i] = false;
				m_arrDelayChangeGun[i] = 0;
			}
        }

        public void Update()
        {
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds, the unit SpeGunTime
			// uses.
			long CurTime = DateTime.UtcNow.Ticks / 10000;
			for (int i = 0; i < 4; i++)
			{
                // Example: ChangeToSpeGun at time T stores T+20000, so the seat reverts once now
                // exceeds T+21500, about 21.5 s later; after ThrowMine or ThrowNuclear resets the
                // stamp to T, it reverts 1.5 s later.
                if (CurTime - SpeGunTime[i] > 1500 && m_arrSpeGun[i] != null)
                {
                    ChangeToNormalGun(i);
                }

				if (m_arrGun[i] != null)
					m_arrGun[i].UpdateGun();
			}
        }

        // 添加炮台
        public void AddGun(int iGunLevel, bool bSelf, int iPos, int iDisplayPos)
		{
			// A seat holds one normal gun, so an existing one is torn down before the new
			// component is added.
			if (m_arrGun[iPos] != null)
			{
				RemoveGun(iPos);
			}
			BY_GunBase gun = null;
		    // Every normal gun is a BY_FollowCursorGun on the shared container, which the casts in
		    // the passive skill methods rely on.
		    gun = m_gunContain.AddComponent<BY_FollowCursorGun>();

			gun.Init(iGunLevel, bSelf, iPos, iDisplayPos,m_gunContain);
			m_arrGun[iPos] = gun;
		}

        // 添加炮台效果
        public void AddGunStatus(int iPos, int iStatus)
        {
            m_arrGun[iPos].AddStatus(iStatus);
        }

        // 移除炮台效果
        public void RemoveGunStatus(int iPos, int iStatus)
        {
            m_arrGun[iPos].RemoveStatus(iStatus);
        }

        // 移除炮台
        public void RemoveGun(int iPos)
        {
            if (m_arrGun[iPos] == null) return;
            Debug.Log("m_arrGun[iPos]" + iPos+"destroy");
            UnityEngine.Object.Destroy(m_arrGun[iPos]);
            m_arrGun[iPos].Destroy();
            m_arrGun[iPos] = null;
        }

        // 开火
        public void GunShot(int iPos, bool bSpe)
        {
            m_arrGun[iPos].Fire(bSpe);
        }

        public void ChangeGun(int iPos)
        {
            var tempPlayer = GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
            var myInfo = GDUtil.myPlay as BY_GamePlayerNode;
            if (tempPlayer.m_iDisplayPos == myInfo.m_iDisplayPos)
            {
                Debug.Log("Me ChangeGun:" + tempPlayer.m_iCurGunLevel);
            }

			// While a special gun is in place the normal gun is hidden, so the new level is stored
			// instead and ChangeToNormalGun applies it.
			if (!m_arrBSpeGun[iPos])
			{
				m_arrGun[iPos].ChangeGun(tempPlayer.m_iCurGunLevel);
			}
			else
			{
				m_arrDelayChangeGun[iPos] = tempPlayer.m_iCurGunLevel;
			}
        }

		public void ChangeSeat(int iPos, int iDisplayPos)
		{
			m_arrGun[iPos].ChangeSeat(iDisplayPos);
		}
        
		//@summary 切换炮台至特殊炮台
        public void ChangeToSpeGun(int iGunLevel, bool bSelf, int iPos, int iDisplayPos, int iPropId)
        {
			// Set before the early return, so a repeated prop only pushes the expiry to 20 s from
			// now, plus the 1.5 s margin in Update.
			SpeGunTime[iPos] = DateTime.UtcNow.Ticks / 10000 + 20000; // 主动切换时间

            // 已经在使用中，只刷新时间
			if (m_arrSpeGun[iPos] != null)
			{
                Debug.Log("m_arrSpeGun[iPos] != null");
				return;
			}

            BY_GunBase gun = null;
            // Prop 365 adds a BY_Mine component and prop 368 a BY_Nuclear component to the
            // container.
            switch (iPropId)
            {
                case 365:
                    {
                        gun = m_gunContain.AddComponent<BY_Mine>();
                        break;
                    }
                case 368:
                    {
                        gun = m_gunContain.AddComponent<BY_Nuclear>();
                        break;
                    }
            }
            gun.Init(iGunLevel, bSelf, iPos, iDisplayPos, m_gunContain);
            m_arrSpeGun[iPos] = gun;
			m_arrBSpeGun[iPos] = true;
            m_arrGun[iPos].Hide();
        }

        public void ChangeToNormalGun(int iPos)
        {
            if (m_arrSpeGun[iPos] != null)
            {
                m_arrSpeGun[iPos].Destroy();
                UnityEngine.Object.Destroy(m_arrSpeGun[iPos]);
                m_arrSpeGun[iPos] = null;
            }
			// Even without a normal gun the special flag and the pending level are reset, so the
			// seat is not left marked as special.
			if(m_arrGun[iPos] == null)
			{
				Debug.Log("ChangeToNormalGun m_arrGun[iPos] == null pos:" + iPos );
				m_arrBSpeGun[iPos] = false;
				m_arrDelayChangeGun[iPos] = 0;
				return;
			}
            m_arrGun[iPos].Show();
			m_arrBSpeGun[iPos] = false;
			if (m_arrDelayChangeGun[iPos] != 0)
			{
				m_arrGun[iPos].ChangeGun(m_arrDelayChangeGun[iPos]);
				m_arrDelayChangeGun[iPos] = 0;
			}
        }

        public void ThrowMine(int iPos)
        {
            // Resetting the stamp to now makes Update revert this seat to its normal gun 1500 ms
            // later.
            SpeGunTime[iPos] = DateTime.UtcNow.Ticks / 10000;
            if (m_arrSpeGun[iPos] != null)
            {
                (m_arrSpeGun[iPos] as BY_Mine).DestroyGunBody();
                (m_arrSpeGun[iPos] as BY_Mine).PlayAni();
            }
        }

        public void ThrowNuclear(int iPos)
        {
            SpeGunTime[iPos] = DateTime.UtcNow.Ticks / 10000;
            if (m_arrSpeGun[iPos] != null)
            {
                (m_arrSpeGun[iPos] as BY_Nuclear).DestroyGunBody();
            }
        }

        // 被动技能： 准备发射召唤寒冰
        public void PrepareForPassiveSkill(int iPos, int iSkillID, int iExtraInfo, int iTargetX, int iTargetY)
        {
            // Runs only while no special gun is active; the cast holds because AddGun installs
            // only BY_FollowCursorGun.
            if (m_arrSpeGun[iPos] == null && m_arrGun[iPos] != null) // 充能炮也设为null
            {
                BY_FollowCursorGun followGun = m_arrGun[iPos] as BY_FollowCursorGun;
                followGun.ReadyForPassiveIceShot(iSkillID, iExtraInfo, new Vector3(iTargetX, iTargetY, 0));
            }
        }

        // 被动技能：解冻
        public void ScreenIceSkillEnd(int iPos)
        {
            if (m_arrSpeGun[iPos] == null && m_arrGun[iPos] != null) // 充能炮也设为null
            {
                BY_FollowCursorGun followGun = m_arrGun[iPos] as BY_FollowCursorGun;
                if (followGun.m_goScreenIceEff != null)
                {
                    followGun.m_goScreenIceEff.SetActive(false);
                }
            }
        }
    }
}//class BY_GunContain
