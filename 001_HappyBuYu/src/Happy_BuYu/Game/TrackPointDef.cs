/*
 * Track point with x, y and an angle, all three stored as float.
 */
namespace Happy_BuYu.Game
{
	public struct TrackPointDef
	{
		public float iX;
		public float iY;
		public float dAngleValue;
	}
}
