/*
 * Holds inspector data for a trophy: whether it is a character, which character or upgrade item it
 * shows, and its names.
 */
using UnityEngine;

public class TrophyItem : MonoBehaviour
{
	public bool isCharacter;
	public CharacterType characterType;
	public UpgradeItemType itemType;
	public string trophyName;
	public string thingName;
	
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
}
