/*
 * Rebuilds a UI Text every frame as LEVEL, then a newline or a space, then the current player XP
 * level from GameData, so changes show without any notification.
 */
using UnityEngine;

public class PlayerXPLevelText : MonoBehaviour
{
	public bool doNewLine;
	private UnityEngine.UI.Text text;
	
	private void Start()
	{
		text = GetComponent<UnityEngine.UI.Text>();
	}
	
	private void Update()
	{
		text.text = "LEVEL";
		
		if (doNewLine)
		{
			text.text += System.Environment.NewLine;
		}
		else
		{
			text.text += " ";
		}
		
		text.text += GameData.GetPlayerXPLevel ();
	}
}
