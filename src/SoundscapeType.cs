/// <summary>
/// Ambient sound of an area.
/// </summary>
public enum SoundscapeType {
	None,
	Graveyard,
	Prison,
	Town,
	Woods
}
