using UnityEngine;

// Subclass of 'Floater' to denote log types of objects that float on the water.
// The logs are of three subtypes, 1, 2 and 3 in length.
public class Log : Floater {

	// Creates a log of the given length
	public static Log Create(Slice slice, float speed, int length, Floater nextFloater) {

        // Instantiate the correct type of log length
        GameObject newLog;
        // Lengths outside 1 to 3 are clamped, so 0 gives a 1-log and 7 gives a 3-log.
        int clampedLength = Mathf.Max(Mathf.Min(length, 3), 1);
        switch (clampedLength) {
            case 1:
                newLog = PrefabFactory.Instance.CreateLog(0);
                break;
            case 2:
                newLog = PrefabFactory.Instance.CreateLog(1);
                break;

            default:
                newLog = PrefabFactory.Instance.CreateLog(2);
                break;
        }

        // Retrieve the log component
        Log log = newLog.GetComponent<Log>();
        log.nextFloater = nextFloater;
		log.speed = speed;

		// The stored length is the clamped value, so Length() matches the prefab that was actually
		// created.
		log.length = clampedLength;
		log.downSpeed = 2f;
		log.upSpeed = 1f;
        
        // Random rotation left/right
        log.transform.Rotate(0f, Random.Range(0, 2)*180, 0f);

		// Correct placing
		log.transform.position += Vector3.up * slice.SurfaceHeight();

        // The lane index is used as the z coordinate, placing each log in its own lane's row.
        log.transform.position += Vector3.forward * slice.Index();

		// This is where we set floatHeights
        log.SetFloatHeights(.1f);
		
		return log;
	}
}
