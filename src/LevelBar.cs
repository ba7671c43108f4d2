/*
 * Scales this Image to the share of the current level's XP already earned. After GrowXPBar it
 * feeds the given XP into GameData in timed steps and shows the remainder on the caller's label.
 * XP is doubled once the GENETICIST character is unlocked. Level-ups and completion are announced
 * by SendMessage. Disabling the object grants any XP still owed at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour {

	public float timePerPoint;
	public GameObject levelUpMessageObj;
	public string levelUpMessage;
	public GameObject doneXPMessageObj;
	public string doneXPMessage;

	float fullBarLength;
	Image image;

	int growXP;
	
	float growTime = 0.15f;
	
	Text text;
	
	int lastXPLevel;
	
	// Use this for initialization
	void Start () {
		image = GetComponent<Image>();
		fullBarLength = image.rectTransform.rect.width;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (growXP > 0 && Time.time - growTime > timePerPoint)
		{
			// Adds every point owed since the last step. E.g. with timePerPoint 0.05, a 0.12 s gap
			// gives floor(2.4) = 2 points, capped at growXP.
			int xpToAdd = Mathf.Min (growXP, Mathf.FloorToInt ((Time.time-growTime) / timePerPoint));
			GameData.AddXP ((GameData.IsCharacterUnlocked(CharacterType.GENETICIST)) ? xpToAdd*2 : xpToAdd);
			growXP -= xpToAdd;
			if (growXP < 0)growXP = 0;
			
			text.text = "+" + growXP + " XP" + ((GameData.IsCharacterUnlocked(CharacterType.GENETICIST)) ? " x2" : string.Empty);
			
			if (GameData.GetPlayerXPLevel() !=lastXPLevel)
			{
				if (levelUpMessageObj != null)levelUpMessageObj.SendMessage(levelUpMessage);
				LevelUp ();
			}
			
			lastXPLevel = GameData.GetPlayerXPLevel();
			
			if (growXP == 0 && doneXPMessageObj != null)
				doneXPMessageObj.SendMessage(doneXPMessage);
				
			SoundsManager.PlaySound(SoundType.BOOP, 0.2f);
			growTime = Time.time;
		}
		
		// E.g. 200 needed and 50 remaining gives a scale of 0.75. When 0 XP is needed the scale is
		// 0, avoiding a division by zero.
		image.rectTransform.localScale = new Vector3(GameData.GetXPNeeded() == 0 ? 0 : 
			(GameData.GetXPNeeded() - GameData.GetXPRemaining()) / (float)GameData.GetXPNeeded(),1,1);
	
	}
	
	public void GrowXPBar(int addXP, Text xpText)
	{
		growXP = addXP;
		growTime = Time.time;
		text = xpText;
		lastXPLevel = GameData.GetPlayerXPLevel();
	}

	void OnDisable()
	{
		if (growXP > 0)
		{
			GameData.AddXP ((GameData.IsCharacterUnlocked(CharacterType.GENETICIST)) ? growXP*2 : growXP);
			growXP = 0;
		}
	}
	
	void LevelUp()
	{
		GameData.CheckIfNewCharacterUnlocked();
	}
}
