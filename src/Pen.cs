/*
 * Builds pen slices of the level. Each factory clones the "pen" prefab, shifts it forward by its
 * index and colours it. It then places corner fences, fence runs, interior obstacles or a raptor,
 * adds the exterior, and computes traversability last. Static lastRaptor is shared by all calls:
 * CreateEntrance resets it along with Ride.inField, and CreateInterior reads and updates it to
 * space raptors apart.
 */
using UnityEngine;

public class Pen : Slice {
    private const int minObstacles = 0;
    private const int maxObstacles = 2;
    private const int minStartRaptorSpacing = 5;
    /// <summary>
    /// Index of the last interior slice that received a raptor; each entrance resets it to 0.
    /// </summary>
    private static int lastRaptor = 0;

    public static Slice CreateBlank(int index, bool[] previousTraversability) {
        GameObject clone = PrefabFactory.Instance.CreateSlice("pen");
        Pen slice = clone.GetComponent<Pen>();

        slice.index = index;
        slice.transform.position += Vector3.forward * index;

        slice.Color();
        slice.SetTraversability(previousTraversability);
        slice.SetFullyTraversable();
        slice.makeExterior(false, true, true, true);
        slice.ComputeTraversability();

        return slice;
    }

    public static Slice CreateEntrance(int index, bool[] previousTraversability) {
        Ride.inField = false;
        lastRaptor = 0;
        GameObject clone = PrefabFactory.Instance.CreateSlice("pen");
        Pen slice = clone.GetComponent<Pen>();

        slice.index = index;
        slice.transform.position += Vector3.forward * index;

        slice.Color();

        // The two end columns get corner pieces, so the loop fills only columns 1 to Length - 2.
        slice.createFenceObstacle(0, 1, 0);
        slice.createFenceObstacle(slice.walkability.Length - 1, 2, 0);

        // specialRunLeft counts the columns still to leave empty in an open run. A run opens with
        // one special piece, skips that many columns, and is closed by another special piece when
        // the count reaches 0. While no run is open (negative), each column gets a plain fence.
        // Runs open at random before Length - 5, or are forced at Length - 5 when none is open
        // (passes stays 0), with the length capped at 2 there, so every run closes by Length - 2.
        // Example: a run of 2 opened at column 3 leaves 4 and 5 empty and closes at 6.
        int specialRunLeft = -1;
        int passes = 0;
        for (int i = 1; i < slice.walkability.Length - 1; i++) {
            if (specialRunLeft < 0 && (Random.Range(0, 2) == 0 && i < slice.walkability.Length - 5 || 
                                       passes == 0 && i == slice.walkability.Length - 5)) {
                specialRunLeft = Random.Range(1, (i == slice.walkability.Length - 5) ? 3 : 4);
                slice.createSpecialObstacle(i, 0, 2, false, false);
                // Skipping the decrement keeps the opening column out of the run length.
                continue;
            } else if (specialRunLeft == 0) {
                slice.createSpecialObstacle(i, 1, 2, false, false);
            } else if (specialRunLeft < 0) {
                slice.createFenceObstacle(i, 0, 2);
            }

            specialRunLeft--;
        }
        slice.makeExterior(false, true, true, true);
        slice.ComputeTraversability();
        Rex.TryCreate(slice);

        return slice;
    }

    public static Slice CreateExit(int index, bool[] previousTraversability) {
        GameObject clone = PrefabFactory.Instance.CreateSlice("pen");
        Pen slice = clone.GetComponent<Pen>();

        slice.index = index;
        slice.transform.position += Vector3.forward * index;

        slice.Color();
        slice.createFenceObstacle(0, 3, 0);
        slice.createFenceObstacle(slice.walkability.Length - 1, 4, 0);

        // Same run layout as CreateEntrance, with the opening and closing piece kinds swapped and
        // a different third argument.
        int specialRunLeft = -1;
        int passes = 0;
        for (int i = 1; i < slice.walkability.Length - 1; i++) {
            if (specialRunLeft < 0 && (Random.Range(0, 2) == 0 && i < slice.walkability.Length - 5 || 
                                       passes == 0 && i == slice.walkability.Length - 5)) {
                specialRunLeft = Random.Range(1, (i == slice.walkability.Length - 5) ? 3 : 4);
                slice.createSpecialObstacle(i, 1, 0, false, false);
                continue;
            } else if (specialRunLeft == 0) {
                slice.createSpecialObstacle(i, 0, 0, false, false);
            } else if (specialRunLeft < 0) {
                slice.createFenceObstacle(i, 0, 0);
            }

            specialRunLeft--;
        }
        slice.makeExterior(false, true, true, true);
        slice.ComputeTraversability();
        return slice;
    }

    public static Slice CreateInterior(int index, bool[] previousTraversability) {
        GameObject clone = PrefabFactory.Instance.CreateSlice("pen");
        Pen slice = clone.GetComponent<Pen>();

        slice.index = index;
        slice.transform.position += Vector3.forward * index;

        slice.Color();
        slice.SetTraversability(previousTraversability);
        slice.makeFencing(FencingType.Interior, false, null, true, true);
        // Random.Range with ints excludes the upper bound, so this passes 0, 1 or 2.
        slice.makeInterior(Random.Range(0, 3), true, false);
        // Before index 50, raptors must be at least minStartRaptorSpacing slices apart; e.g. with
        // lastRaptor 12, index 16 is refused and 17 allowed. Even then, a free column and a coin
        // flip are needed.
        if (index >= 50 || index - lastRaptor >= minStartRaptorSpacing) {
            int raptorObstacle = slice.GetFreeIndex();
            if (raptorObstacle != -1 && Random.Range(0, 2) == 0) {
                Raptor.Create(slice, raptorObstacle);
                lastRaptor = index;
            }
        }

        slice.makeExterior(false, true, true, true);
        slice.ComputeTraversability();

        return slice;
    }

    /// <summary>
    /// Like CreateInterior, but with fencing only: no interior obstacles and no raptor.
    /// </summary>
    public static Slice CreateInteriorBlank(int index, bool[] previousTraversability)
    {
        GameObject clone = PrefabFactory.Instance.CreateSlice("pen");
        Pen slice = clone.GetComponent<Pen>();

        slice.index = index;
        slice.transform.position += Vector3.forward * index;
        
        slice.Color();
        slice.SetTraversability(previousTraversability);
        slice.makeFencing(FencingType.Interior, false, null, true, true);
        slice.makeExterior(false, true, true, true);
        slice.ComputeTraversability();
        
        return slice;

    }
}
