using UnityEngine;
using System.Collections.Generic;

// A slice of liquid subject to constant 'flow'
public class Liquid : Slice {

    // The floaters that this liquid contains
    protected List<Floater> floaters;

    // The speed of this liquid
    protected float speed;

    // The direction that the liquid flows, to right?
    protected bool direction;

    // The timer checking how long since a floater spawned
    protected float timeSinceLastFloater;

    // The time until next floater spawn
    protected float timeUntilNextFloater;

    // The length indicator of the last floater  
    protected int lastFloaterLength;

    // returns the flow force associated with this liquid.
    public override Vector3 Force() {
        // The force scales the signed flow by a fixed factor of 40.
        return (direction ? Vector3.right : Vector3.left) * speed * 40f;
    }

    // Returns the liquid flow speed
    public float Speed() {
        // Negative when flowing left, so callers can add it straight to a position.
        return speed * (direction ? 1 : -1);
    }

    // Returns the floater at the given 'x' coordinate, at time 'atTime'
    public override Floater FloaterAt(float x, float atTime = 0) {
        // For each floater, return it if within the floaters hitbox range.
        foreach (Floater floater in floaters) {
            // A log covers half its length each side of its centre plus a 0.25 margin; atTime
            // projects the centre forward along its own velocity before testing.
            if (x >= floater.transform.position.x + floater.Velocity().x * atTime - floater.Length() * 0.5f - 0.25f && x <= floater.transform.position.x + floater.Velocity().x * atTime + floater.Length() * 0.5f + 0.25f) {
                return floater;
            }
        }

        return null;
    }

    // Removes the given floater from the floaters list
    public void RemoveFloater(Floater df) {
        floaters.Remove(df);
    }

    // Use this for initialization
    protected virtual void Start () {
        
        // First floater at 0
        timeSinceLastFloater = 0f;

        timeUntilNextFloater = Random.Range(0f, 5f);

        floaters = new List<Floater>();

        lastFloaterLength = 0;

        // death is not declared in this class, so it is assumed to hold at least ten entries.
        for (int i = 0; i < 10; i++) {
            death[i] = true;
        }

        preSimulate(10);
    }
	
	// Update is called once per frame
	protected virtual void Update () {

        if (GameData.gameState == GameState.PAUSED) {
            return;
        }

		// We update the measurement of time as it becomes relevant to spawning new 'Floater's
        timeSinceLastFloater += Time.deltaTime;

        // We need to spawn a floater/floaters
        if (timeSinceLastFloater > timeUntilNextFloater) {

            // Create length from 1 to 3 inclusive
            int length = Random.Range(1, 4);

            Floater floater;
            Floater lastFloater = null;
            // The previous floater is passed so each new one knows which log it follows; on an
            // empty list it is null.
            if (floaters.Count > 0) {
                lastFloater = floaters[floaters.Count - 1];
            }
            if (direction) {
                floater = MakeNewFloater(speed, length, lastFloater);

                // Seeing as floater will fade in we must set him far back enough to make room
                floater.transform.position -= Vector3.right * 5f;
                floaters.Add(floater);
                // The log removes itself from this list through the delegate when destroyed,
                // keeping FloaterAt from touching dead logs.
                floater.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
            }
            else {
                floater = MakeNewFloater(-speed, length, lastFloater);

                // Seeing as floater will fade in we must set him far back enough to make room
                floater.transform.position += Vector3.right * 15f;
                floaters.Add(floater);
                floater.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
            }

			// We want some space between different floaters.
            float combinedSpaceWanted = (lastFloaterLength * 0.5f) + (floater.Length() * 0.5f) + 1;
            // The upper bound is never below combinedSpaceWanted and never above four times it, so
            // the range stays non-empty.
            float maxSpaceWanted = Mathf.Min(combinedSpaceWanted * 4f, Mathf.Max(combinedSpaceWanted, 4f));

            // Reset for next timeUntilNextFloater calculation
            timeSinceLastFloater = 0f;
            // Spacing is measured centre to centre, so half of each log plus one unit of gap;
            // dividing by speed turns distance into time. For a 3-log after a 1-log the gap is 3
            // units: maxSpaceWanted is min(12, max(3, 4)) = 4, so at speed 2 the wait is between
            // 1.75 and 2 seconds.
            timeUntilNextFloater = Random.Range((combinedSpaceWanted + 0.5f) / speed, maxSpaceWanted / speed);
            
            lastFloaterLength = floater.Length();
        }
    }

    // Presimulates numFloaters spawns of floaters
    protected virtual void preSimulate (int numFloaters) {
        for (int i=0; i<numFloaters; i++) {
            for( int j = 0; j < floaters.Count; j++ ) {
                Vector3 dir = Vector3.right;
                if (!direction) {
                    dir = Vector3.left;
                }
                // Advances every existing floater by the distance it would travel before the next
                // spawn, so the lane starts already filled as if it had been running.
                floaters[j].transform.position += dir * speed * timeUntilNextFloater;
            }
            // Create length from 1 to 3 inclusive
            int length = Random.Range(1, 4);

            Floater floater;
            Floater lastFloater = null;
            if (floaters.Count > 0) {
                lastFloater = floaters[floaters.Count - 1];
            }
            if (direction) {
                floater = MakeNewFloater(speed, length, lastFloater);

                // Seeing as floater will fade in we must set him far back enough to make room
                floater.transform.position -= Vector3.right * 5f;
                floaters.Add(floater);
                floater.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
            }
            else {
                floater = MakeNewFloater(-speed, length, lastFloater);

                // Seeing as floater will fade in we must set him far back enough to make room
                floater.transform.position += Vector3.right * 15f;
                floaters.Add(floater);
                floater.DestroyDelegate = new FloaterDestroyDelegate(RemoveFloater);
            }
            
            // We want some space between different floaters
            float combinedSpaceWanted = (lastFloaterLength * 0.5f) + (floater.Length() * 0.5f) + 1;
            float maxSpaceWanted = Mathf.Min(combinedSpaceWanted * 4f, Mathf.Max(combinedSpaceWanted, 4f));

            // Calculate next timeUntilNextFloater
            timeUntilNextFloater = Random.Range((combinedSpaceWanted + 0.5f) / speed, maxSpaceWanted / speed);
            lastFloaterLength = floater.Length();
        }
        
        // Cleared so Update counts the first real spawn from zero against the last presimulated
        // wait.
        timeSinceLastFloater = 0f;

    }

    // Empty spawn function overridden in subclasses
    protected virtual Floater MakeNewFloater(float speed, int length, Floater lastFloater) {
        Debug.Log("WARNING: Empty MakeFloater implementation should NOT be called!");
        return null;
    }

    // NOT TO BE USED, only need for adding tracks...
    public bool Direction() {
        return direction;
    }

    // NOT TO BE USED, only need for adding tracks...
    public void SetDirection(bool dir) {
        direction = dir;
    }

    // Frees memory
    protected override void OnDestroy() {
        base.OnDestroy();
        // floaters may be null if the object is destroyed before Start has run.
        if (floaters != null) {
            // Destroy each floater in list
            foreach (Floater floater in floaters) {
                if (floater != null) {
                    Destroy(floater.gameObject);
                }
            }
        }
    }
}
