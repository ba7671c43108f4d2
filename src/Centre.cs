/*
 * Builds a centre slice from the factory prefab and moves it forward one unit per index. It then
 * colours it, adds its exterior and calls SetFullyTraversable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Centre : Slice
{

	public static Slice CreateBlank (int index, bool[] previousTraversability)
	{
		GameObject obj = PrefabFactory.Instance.CreateSlice("centre");
		Centre slice = obj.GetComponent<Centre>();
		slice.index = index;
		slice.transform.position += Vector3.forward*index;
		
		slice.Color();

		slice.makeExterior(false,true,true,true);

		slice.SetFullyTraversable();
		return slice;
	}
}
