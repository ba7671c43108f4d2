/// <summary>
/// Game service achievements.
/// </summary>
public enum AchievementType {
	CLEVERGIRL,
	MAGICWORD,
	GOTTAGO,
	SURVIVOR,
	HERO
}
