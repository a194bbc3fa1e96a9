/*
 * Names message type 24, which a prop use request carries.
 */
namespace Happy_BuYu.Game
{
	public enum ReqMsg
	{
		REQ_USE_PROP = 24,
	}
}
