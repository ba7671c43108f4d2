/// <summary>
/// Sound effects; each value indexes SoundsManager.sounds.
/// </summary>
public enum SoundType {
	BOOP,
	CHACHING,
	COIN,
	FLICK,
	GRENADE,
	HURT,
	SWISH
}
