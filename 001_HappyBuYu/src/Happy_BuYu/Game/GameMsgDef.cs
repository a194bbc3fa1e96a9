namespace Happy_BuYu.Game
{
	// little-game message types of the main port
	public enum GameMsgDef
	{
		GAME_LITTLEGAME_HITFISH = 0x41,
	}
}
