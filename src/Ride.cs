/*
 * Builds ride slices, choosing the field or plain prefab from the shared inField flag. Hut slices
 * share the static tikiSpan. A master call finds a free three-column span and places tikis, and
 * later calls reuse that span to block the same two columns.
 */
using UnityEngine;

public class Ride : Slice
{
	public static bool inField = false;

	public static Slice CreateBlank(int index, bool[] previousTraversability) {
		GameObject clone = PrefabFactory.Instance.CreateSlice(inField ? "fieldride" : "ride");
		Ride slice = clone.GetComponent<Ride>();
		
		slice.index = index;
		slice.transform.position += Vector3.forward * index;

		slice.Color();
		slice.makeExterior(false, true, true, true);
		slice.SetFullyTraversable();
		
		return slice;
	}

	private static IndexSpan tikiSpan;

	public static Slice CreateHut(int index, bool[] previousTraversability, bool master = false)
	{
		GameObject clone = PrefabFactory.Instance.CreateSlice(inField ? "fieldride" : "ride");
		Ride slice = clone.GetComponent<Ride>();

		slice.index = index;
		slice.transform.position += Vector3.forward * index;

		slice.Color();
		slice.makeExterior(false, true, true, true);
		slice.SetTraversability(previousTraversability);
		if (master) {
			tikiSpan = slice.GetFreeIndexSpan(3);
		}
		// Without mini tikis, a master always gets one standard tiki; with them, only half the
		// time.
		bool tikis = Random.Range(0, 2) == 0;
		if (tikiSpan.startIndex != -1) {
			if (master) {
				if (!tikis || Random.Range(0, 2) == 0) { // one standard tiki
					if (Random.Range(0, 2) == 0) {
						slice.createSpecialObstacle(tikiSpan.startIndex, 0, 0, false, false);
						// Moving the start past the standard tiki keeps it outside the two blocked
						// columns; e.g. a span of 4 to 6 with a tiki at 4 blocks 5 and 6.
						tikiSpan.startIndex++;
					} else {
						slice.createSpecialObstacle(tikiSpan.startIndex + 2, 0, 0, false, false);
					}
				}
				if (tikis) { // three mini tikis
					slice.createSpecialObstacle(tikiSpan.startIndex, 1, 0, false, true);
					slice.createSpecialObstacle(tikiSpan.startIndex, 2, 0, false, true);
					slice.createSpecialObstacle(tikiSpan.startIndex, 3, 0, false, true);
				} else {
					// Clearing the span here also stops later non-master slices from blocking
					// columns.
					tikiSpan.startIndex = -1;
				}
			}
			if (tikiSpan.startIndex != -1) {
				slice.SetWalkability(tikiSpan.startIndex, false);
				slice.SetWalkability(tikiSpan.startIndex + 1, false);
			}
		}
		slice.makeInterior(Random.Range(2, 5), false, true);

		slice.ComputeTraversability();
		Rex.TryCreate(slice);
		return slice;
	}
}
