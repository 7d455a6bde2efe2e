/// <summary>
/// One process-wide flag for multiplayer mode, false until set.
/// </summary>
public static class GameState {
	public static bool MultiplayerMode;
}
