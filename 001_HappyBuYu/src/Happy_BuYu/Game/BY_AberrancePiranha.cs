/*
 * Sets up a melee attack fish with four fixed attack-gun positions, ordered left to right by x and
 * sharing one height and depth.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_AberrancePiranha : BY_MeleeAttackFish
    {
        public BY_AberrancePiranha()
        {
            m_AttackGunPos = new Vector3[4]{
                new Vector3(-4.6f, -101, -4.54f),
                new Vector3(-1.45f, -101, -4.54f),
                new Vector3(1.45f, -101, -4.54f),
                new Vector3(4.6f, -101, -4.54f)
            };	
        }
    }	
}
