/*
 * Builds jungle track slices, each placed along the forward axis at its index. CreateStart decides
 * whether the level is rainy, and CreateEnd adds a closing special obstacle. CreatePlants fills
 * ordinary slices: it sometimes hands off to a road, and it spaces poison plants and dinosaurs
 * using static counters shared by every call.
 */
using UnityEngine;

public class Jungle : Slice
{
    /// <summary>
    /// Set on each start slice with even odds; rain turns roads to mud and makes every spawned
    /// dinosaur a Dilophosaurus.
    /// </summary>
    public static bool rainy = false;
    const int minPoisonPlantSpacing = 2;

    const int minRoadSpacing = 6;
    const float roadProbability = .15f;

    const int minDinoSpacing = 2;

    /// <summary>
    /// Static, so the spacing carries across every slice created rather than being kept per
    /// instance.
    /// </summary>
    static int spacesSincePoisonPlant = 0;
    static int spacesSinceRoad = 0;
    static int spacesSinceDino = 0;

    public static Slice CreateBlank(int index, bool[] previousTraversability)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice("jungle");
        Jungle jungle = slice.GetComponent<Jungle>();

        jungle.index = index;
        jungle.transform.position += Vector3.forward * index;

        jungle.Color();
        jungle.makeExterior(false, true, true, true);
        jungle.SetFullyTraversable();
        return jungle;
    }

    public static Slice CreateStart(int index, bool[] previousTraversability)
    {
        Ride.inField = false;

        GameObject slice = PrefabFactory.Instance.CreateSlice("jungle");
        Jungle jungle = slice.GetComponent<Jungle>();

        jungle.index = index;
        jungle.transform.position += Vector3.forward * index;

        jungle.Color();
        jungle.makeExterior(false, true, true, true);
        if (Random.Range(0, 2) == 0)
        {
            jungle.createSpecialObstacle(0, 1, 0, false, true);
            rainy = true;
        }
        else
            rainy = false;

        jungle.SetFullyTraversable();

        return jungle;
    }
    public static Slice CreateEnd(int index, bool[] previousTraversability)
    {
        GameObject slice = PrefabFactory.Instance.CreateSlice("jungle");
        Jungle jungle = slice.GetComponent<Jungle>();

        jungle.index = index;
        jungle.transform.position += Vector3.forward * index;

        jungle.Color();
        jungle.makeExterior(false, true, true, true);
        jungle.createSpecialObstacle(0, 2, 0, false, true);

        jungle.SetFullyTraversable();

        return jungle;
    }

    public static Slice CreatePlants(int index, bool[] previousTraversability)
    {
        // Once six or more non-road slices have passed, each slice has a 15 percent chance to be
        // replaced entirely by a road; the other counters are left unchanged.
        if (spacesSinceRoad >= minRoadSpacing && Random.Range(0f, 1f) < roadProbability)
        {
            spacesSinceRoad = 0;
            if (rainy)
                return Road.CreateMudRoad(index, previousTraversability);
            return Road.CreateDustRoad(index, previousTraversability);
        }
        else
        {
            spacesSinceRoad++;
        }
        

        GameObject slice = PrefabFactory.Instance.CreateSlice("jungle");
        Jungle jungle = slice.GetComponent<Jungle>();

        jungle.index = index;
        jungle.transform.position += Vector3.forward * index;

        jungle.Color();
        jungle.makeExterior(false, true, true, true);
        jungle.makeInterior(Random.Range(0, 4), false, false);

        // create poison plant
        int freeInd = jungle.GetFreeIndex();
        // A plant needs two slices without one, so plants land at most every third slice. A
        // freeInd of -1 means there is no free spot, and then nothing spawns.
        if (spacesSincePoisonPlant >= minPoisonPlantSpacing && freeInd != -1)
        {
            jungle.createSpecialObstacle(freeInd, 0, Random.Range(0, 4), false, true);
            spacesSincePoisonPlant = 0;
            spacesSinceDino++;
        }
        else
        {
            // create dinos
            if (spacesSinceDino >= (index < 50 ? minDinoSpacing * 2 : minDinoSpacing) && freeInd != -1)
            {
                if (rainy || Random.Range(0, 3) == 0)
                    Dilophosaurus.Create(jungle, freeInd);
                else
                    Raptor.Create(jungle, freeInd);
                spacesSinceDino = 0;
            }
            else
            {
                spacesSinceDino++;
            }
            spacesSincePoisonPlant++;
        }
        // Runs after all placements and before Rex.TryCreate.
        jungle.ComputeTraversability();
        Rex.TryCreate(jungle);


        return jungle;
    }
}
