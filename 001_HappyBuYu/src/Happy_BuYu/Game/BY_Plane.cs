/*
 * Adds no behaviour of its own; everything comes from BY_GunBase.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_Plane : BY_GunBase
    {
        public BY_Plane()
        {

        }
    }
}
