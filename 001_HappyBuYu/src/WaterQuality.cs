/*
 * Quality levels numbered so that a higher value means higher quality.
 */
using UnityEngine;
using PokerUtil;
using PokerBase.UI;

public enum WaterQuality
{
    High = 2,
    Medium = 1,
    Low = 0,
}
