using UnityEngine;

/// <summary>
/// Opens the loot box screen by restarting the crate.
/// </summary>
public class LootBoxMenuController : MonoBehaviour {

	public LootBox lootBox;

	public static bool lastMenuWasStore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	public void Open()
	{
	
		lootBox.StartLootBox();
	}
}
