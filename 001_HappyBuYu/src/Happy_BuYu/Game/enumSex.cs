/*
 * Gender values; only female, value 0, is defined here.
 */
namespace Happy_BuYu.Game
{
	// BY_GlobalData.g_iGender
	public enum enumSex
	{
		female = 0,
	}
}
