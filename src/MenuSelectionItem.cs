/*
 * Marks a UI element as a selectable menu entry. Focus is shown either by toggling a dedicated
 * highlight object or by tinting the first Image found in its children yellow and back to white.
 * Any ButtonFlash child stops flashing while the entry is focused and starts again when focus
 * leaves. The four hint lists name neighbouring entries in each direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSelectionItem : MonoBehaviour 
{
	public GameObject highlightObject;
	public MenuSelectionItem counterpart;
	public List<Platform> unsupportedPlatforms; //used to turn this object off at certain platforms
	public List<MenuSelectionItem> leftHints;
	public List<MenuSelectionItem> rightHints;
	public List<MenuSelectionItem> topHints;
	public List<MenuSelectionItem> bottomHints;
	public bool highlightable = true;
	
	private void OnEnable()
	{
		// This runs on every enable, not just the first. An entry that other code re-enables on an
		// unsupported platform turns itself straight back off.
		if (unsupportedPlatforms.Contains (GameData.platform))
		{
			gameObject.SetActive (false);
		}
	}
	
	public virtual void Highlight()
	{
		// Entries that are not highlightable ignore both Highlight and UnHighlight, so their image
		// colour and flash state are never touched.
		if (!highlightable)
		{
			return;
		}
		
		if (highlightObject != null)
		{
			highlightObject.SetActive (true);
		}
		else
		{
			//HACK: just turn the color yellow
			UnityEngine.UI.Image image = GetComponentInChildren<UnityEngine.UI.Image>();
			if (image != null)
			{
				image.color = Color.yellow;
			}
		}
		
		ButtonFlash flash = GetComponentInChildren <ButtonFlash>();
		
		if (flash != null)
		{
			flash.StopFlashing();
		}
	}
	
	public virtual void UnHighlight()
	{
		if (!highlightable)
		{
			return;
		}
		
		if(highlightObject != null)
		{
			highlightObject.SetActive (false);
		}
		else
		{
			//HACK: just turn the color back to white
			UnityEngine.UI.Image image = GetComponentInChildren<UnityEngine.UI.Image>();
			if (image != null)
			{
				image.color = Color.white;
			}
		}
		
		ButtonFlash flash = GetComponentInChildren <ButtonFlash>();
		
		if (flash != null)
		{
			flash.StartFlashing();
		}
	}
	
	
	#region public bool ConsumeInput(Vector2 vec)
	/// <summary>
	/// By default an entry never claims directional input, so it always returns false; subclasses
	/// override this to report input they used.
	/// </summary>
	public virtual bool ConsumeInput(Vector2 vec)
	{
		return false;
	}
	#endregion
}
