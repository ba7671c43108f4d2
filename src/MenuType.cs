/// <summary>
/// The menus that GameController opens.
/// </summary>
public enum MenuType {
	START,
	CHARACTERS,
	WEAPONS,
	LOOTBOX,
	COINS,
	DEATH,
	SETTINGS,
	CONTROLS
}
