namespace Happy_BuYu.Game
{
	// 主端口小游戏消息号
	public enum GameMsgDef
	{
		GAME_LITTLEGAME_HITFISH = 0x41,
	}
}
