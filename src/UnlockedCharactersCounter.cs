/*
 * Each frame, shows unlocked characters over the total as text such as "3/8", where the total is
 * CharacterType.COUNT.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCharactersCounter : MonoBehaviour {
	private Text text;

	void Start()
	{
		text = GetComponent<Text>();
	}

	void Update()
	{
		text.text = "" + GameData.GetNumCharactersUnlocked() + "/" + (int)CharacterType.COUNT;
	}
}
