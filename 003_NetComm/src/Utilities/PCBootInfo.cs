namespace Utilities
{
	/// <summary>
	/// What the lobby hands the game when it starts it on the PC.
	/// </summary>
	public struct PCBootInfo
	{
		public int iLobbyHWnd;
	}
}
