// Stand-in for the game server (not a rebuild of it): the rule that decides whether a fish touched
// by a net dies. The real server's rule is its own; this one is plain:
//
//   a fish whose multiple (its gold in the client's BY_FishProfiles) is G, touched by a net of a
//   gun of level L that touched N fish, dies with probability  p = min(1, RETURN_RATE * L / (G * N)).
//
// A shot costs L x bet and a fish pays G x bet, so every shot returns RETURN_RATE of its cost on
// average. A fish of unknown type (G = 0) never dies. Bombs and support units judge like a shot of
// level BOMB_LEVEL. A seat gets a prop dropped by a dead fish once every DROP_GOLD of multiples it
// catches.
using System;

namespace Server.Game
{
    public static class KillRule
    {
        public const double RETURN_RATE = 0.95;
        public const int BOMB_LEVEL = 50;
        // a seat gets a prop from a dead fish once every DROP_GOLD of fish multiples it catches
        public const int DROP_GOLD = 20;

        public static double KillChance(int iFishGold, int iGunLevel, int iFishCount)
        {
            if (iFishGold <= 0 || iGunLevel <= 0)
            {
                return 0.0;
            }
            double dChance = RETURN_RATE * iGunLevel / ((double)iFishGold * Math.Max(1, iFishCount));
            return Math.Min(1.0, dChance);
        }

        public static bool Dies(Random random, int iFishGold, int iGunLevel, int iFishCount)
        {
            return random.NextDouble() < KillChance(iFishGold, iGunLevel, iFishCount);
        }

        /// <summary>
        /// The seat's catch so far (the multiples of the fish it caught, iDropGold) and one more
        /// fish of multiple G: whether that fish drops a prop, once every DROP_GOLD of catch.
        /// </summary>
        public static bool Drops(ref int iDropGold, int iFishGold)
        {
            iDropGold += Math.Max(0, iFishGold);
            if (iDropGold < DROP_GOLD)
            {
                return false;
            }
            iDropGold -= DROP_GOLD;
            return true;
        }
    }
}
