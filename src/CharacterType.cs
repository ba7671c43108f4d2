/// <summary>
/// Playable characters, in the order of Hero.heroPaths and the saved character slots.
/// </summary>
public enum CharacterType {
	AL,
	ELLE,
	CHAOTICIAN,
	RICH,
	SAM,
	LAWYER,
	NED,
	EMMET,
	MERCENARY,
	ROB,
	GENETICIST,
	COUNT
}
