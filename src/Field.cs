/*
 * Builds field slices for the map: both factories place a field prefab at z equal to its index and
 * copy traversability from the previous slice. The filled variant also adds interior obstacles,
 * sometimes a raptor, and possibly a rex before finalizing traversability.
 */
using UnityEngine;

public class Field : Slice {
    /// <summary>
    /// Index of the last slice given a raptor, shared by all fields.
    /// </summary>
    public static int lastRaptor = 0;
    private const int minRaptorSpacing = 4;

    public static Slice CreateBlank(int index, bool[] previousTraversability) {
        Ride.inField = true;
        GameObject slice = PrefabFactory.Instance.CreateSlice("field");
        Field f = slice.GetComponent<Field>();
        f.index = index;
        f.transform.position += Vector3.forward * index;
        
        f.Color();
        f.makeExterior(false, true, true, true);
        f.SetTraversability(previousTraversability);
        f.ComputeTraversability();
        
        return f;
    }

    public static Slice CreateFilled(int index, bool[] previousTraversability, bool useLargeObstacles = false) {
        Ride.inField = true;
        GameObject slice = PrefabFactory.Instance.CreateSlice("field");
        Field f = slice.GetComponent<Field>();
        f.index = index;
        f.transform.position += Vector3.forward * index;

        f.Color();
        f.makeExterior(false, true, true, true);
        f.SetTraversability(previousTraversability);
        
        // `Random.Range(1, 3)` on ints yields 1 or 2.
        f.makeInterior(Random.Range(1, 3), false, true);

        int emptyIndex = f.GetFreeIndex();
        // A raptor needs a free cell, a 2-in-3 roll, and at least 4 slices since the last one; a
        // raptor on slice 10 allows the next one no earlier than slice 14.
        if (emptyIndex != -1 && Random.Range(0, 3) != 0 && index - lastRaptor >= minRaptorSpacing) {
            Raptor.Create(f, emptyIndex);
            lastRaptor = index;
        }
        
        f.ComputeTraversability();
        
        Rex.TryCreate(f);
        
        return f;
    }
}
