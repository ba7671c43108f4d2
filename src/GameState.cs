/// <summary>
/// Whether the menus are up, a run is being played or the run is paused.
/// </summary>
public enum GameState {
	MENUS,
	PLAYING,
	PAUSED
}
