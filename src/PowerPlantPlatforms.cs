using UnityEngine;

/**
 * Replaces Liquid functionality on Role
 */
public class PowerPlantPlatforms : Liquid
{	
	/**
	 * The moved functionality
	 */
	protected override void Update ()
	{

	}
	
	/**
	 * Disables constant - no longer needed
	 */
	protected override void preSimulate (int numFloaters)
	{	
		
	}
	
	/**
	 * Prevents generation of constant data
	 */
	protected override void Start ()
	{
		//do nothing at all
	}
}
