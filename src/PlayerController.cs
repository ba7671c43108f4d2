/// <summary>
/// Size of the playing field: lanes 0 to laneWidth - 1.
/// </summary>
public class PlayerController {
	public const int laneWidth = 10;
}
