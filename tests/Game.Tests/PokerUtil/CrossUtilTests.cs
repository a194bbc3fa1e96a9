using PokerUtil;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CrossUtilTests
    {
        private static Vector2 Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d, bool bExpectCross = true)
        {
            bool bCross = false;
            Vector2 result = CrossUtil.GetCrossPoint(a, b, c, d, ref bCross);
            Assert.Equal(bExpectCross, bCross);
            return result;
        }

        [Fact]
        public void CrossingPointsOfSlopedVerticalAndHorizontalLines()
        {
            // As the support fighter asks: its flight line against the board edge z = 10.
            Assert.Equal(new Vector2(5f, 10f), Cross(new Vector2(0f, 0f), new Vector2(1f, 2f), new Vector2(1f, 10f), new Vector2(0f, 10f)));
            Assert.Equal(new Vector2(3f, 10f), Cross(new Vector2(3f, 0f), new Vector2(3f, 4f), new Vector2(1f, 10f), new Vector2(0f, 10f)));
            // A vertical line against a sloped one, either way round, and a horizontal line first.
            Assert.Equal(new Vector2(2f, 4f), Cross(new Vector2(2f, 0f), new Vector2(2f, 1f), new Vector2(0f, 0f), new Vector2(1f, 2f)));
            Assert.Equal(new Vector2(2f, 4f), Cross(new Vector2(0f, 0f), new Vector2(1f, 2f), new Vector2(2f, 0f), new Vector2(2f, 1f)));
            Assert.Equal(new Vector2(3f, 6f), Cross(new Vector2(0f, 6f), new Vector2(1f, 6f), new Vector2(0f, 0f), new Vector2(1f, 2f)));
            Cross(new Vector2(0f, 0f), new Vector2(1f, 2f), new Vector2(0f, 1f), new Vector2(1f, 3f), false);
        }
    }
}
