/*
 * Maps fish type numbers to the tint used for a frozen fish, and holds fixed size and radius
 * values for three classes of electric effect. The type-to-colour table is static but is filled by
 * the instance constructor. Until an instance has been built, GetIceColor gives only the fallback
 * colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_FishAbnormalData
    {
        public BY_FishAbnormalData()
        {
            InitIceColor();   
        }

        /// <summary>
        /// Keys are lists of fish types. The six lists filled in InitIceColor share no type, so at
        /// most one entry can match a given type. The order in which the dictionary is scanned
        /// therefore does not change the result.
        /// </summary>
        private static Dictionary<List<int>, Color> m_dicIceFishColor = new Dictionary<List<int>, Color>();
        
        /// <summary>
        /// Scans every entry and returns the colour of the first list that contains the type. For
        /// example, type 22 is in the third list and yields (0, 65/255, 1). Unlisted types get the
        /// fallback colour, which equals the colour of the list holding 0 and 14.
        /// </summary>
        public static Color GetIceColor(int iFishType)
        {
            foreach (KeyValuePair<List<int>, Color> kvp in m_dicIceFishColor)
            {
                if (kvp.Key.Contains(iFishType))
                    return kvp.Value;
            }

            return new Color(15.0f / 255.0f, 211.0f / 255.0f, 229.0f / 255.0f);
        }

        private void InitIceColor()
        {
            // Each group below gets a fresh list, so every group is a separate dictionary key even
            // where two colours happen to match.
            List<int> lisTmp = null;

            lisTmp = new List<int>();
            lisTmp.Add(0);
            lisTmp.Add(14);
            m_dicIceFishColor[lisTmp] = new Color(15.0f / 255.0f, 211.0f / 255.0f, 229.0f / 255.0f);

            lisTmp = new List<int>();
            lisTmp.Add(6);
            lisTmp.Add(27);
            m_dicIceFishColor[lisTmp] = new Color(15.0f / 255.0f, 88.0f / 255.0f, 229.0f / 255.0f);

            lisTmp = new List<int>();
            lisTmp.Add(1);
            lisTmp.Add(8);
            lisTmp.Add(10);
            lisTmp.Add(16);
            lisTmp.Add(22);
            lisTmp.Add(40);
            lisTmp.Add(63);
            m_dicIceFishColor[lisTmp] = new Color(0, 65.0f / 255.0f, 1);

            lisTmp = new List<int>();
            lisTmp.Add(3);
            lisTmp.Add(4);
            lisTmp.Add(5);
            lisTmp.Add(12);
            lisTmp.Add(19);
            lisTmp.Add(21);
            lisTmp.Add(24);
            lisTmp.Add(26);
            lisTmp.Add(42);
            lisTmp.Add(46);
            m_dicIceFishColor[lisTmp] = new Color(15.0f / 255.0f, 53.0f / 255.0f, 229.0f / 255.0f);

            lisTmp = new List<int>();
            lisTmp.Add(7);
            lisTmp.Add(9);
            lisTmp.Add(11);
            lisTmp.Add(20);
            lisTmp.Add(23);
            lisTmp.Add(25);
            lisTmp.Add(30);
            lisTmp.Add(36);
            lisTmp.Add(44);
            lisTmp.Add(45);
            lisTmp.Add(49);
            m_dicIceFishColor[lisTmp] = new Color(0, 85.0f / 255.0f, 128.0f / 255.0f);

            lisTmp = new List<int>();
            lisTmp.Add(28);
            lisTmp.Add(38);
            lisTmp.Add(41);
            lisTmp.Add(47);
            m_dicIceFishColor[lisTmp] = new Color(22.0f / 255.0f, 136.0f / 255.0f, 232.0f / 255.0f);
        }

        /// <summary>
        /// Each MIN/MAX pair bounds a size range, and in every pair MIN is no greater than MAX.
        /// Each pair comes with a radius for the same class: big, normal or small.
        /// </summary>
        public const float ELECTRIC_BIG_SIZE_MIN = 0.7f;
        public const float ELECTRIC_BIG_SIZE_MAX = 1.0f;
        public const float ELECTRIC_BIG_RADIUS = 0.6f;
        public const float ELECTRIC_NORMAL_SIZE_MIN = 0.6f;
        public const float ELECTRIC_NORMAL_SIZE_MAX = 1.0f;
        public const float ELECTRIC_NORMAL_RADIUS = 0.4f;
        public const float ELECTRIC_SMALL_SIZE_MIN = 0.3f;
        public const float ELECTRIC_SMALL_SIZE_MAX = 0.7f;
        public const float ELECTRIC_SMALL_RADIUS = 0.3f;
    }
}
