/*
 * Debris that switches all child rigidbodies and colliders between a frozen state and live
 * physics, then destroys itself after ttl seconds. Awake freezes it when startAsleep is set and
 * otherwise starts it at once; StartGibbing wakes a frozen one later. Force, torque and gravity
 * calls apply to every child rigidbody, but only once gibbing has begun.
 */
using UnityEngine;

public class Gibs : MonoBehaviour
{
	public float	ttl = 3.0f;
	public bool		startAsleep;
	public bool		keepParent;
	
	bool gibbing = false;
    float timeOfLastSound = 0f;
    const float minTimeBetweenSounds = 0.5f;

    protected virtual void Awake()
	{
		if (startAsleep)
		{
			Sleep();
		}
		else
		{
			StartGibbing();
		}
	}
	
	public bool IsGibbing()
	{
		return gibbing;
	}
	
	public void StartGibbing()
	{
		if (gibbing)
		{
			return;			
		}
		
		// Detaching copies the world scale into localScale, so the pieces keep their apparent size
		// once the parent's scaling no longer applies.
		if (!keepParent)
		{
            // Store original scale
            Vector3 scale = transform.lossyScale;
			
			// If this is a sub object it's not affected until it's removes itself from the parent
            transform.parent = null;

            // Reapply the scale
            transform.localScale = scale;
		}
		
		WakeUp();
		gibbing = true;
		
		// Destroy ourselves in a little while
		if (ttl > 0)
		{
			// A ttl of 0 or less leaves the debris in place indefinitely.
			Destroy(gameObject, ttl);
		}
	}
	
	public void Sleep()
	{
		// Sleep the rigid bodies
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigids)
		{
			r.isKinematic = true;
			r.detectCollisions = false;
			r.Sleep();
		}
		
		// Disable colliders
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider c in colliders)
		{
			c.enabled = false;
		}
	}
	
	public void WakeUp()
	{
		// Wake the rigid bodies
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigids)
		{
			r.WakeUp();
			r.detectCollisions = true;
            r.isKinematic = false;
		}
		
		// Enable colliders
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider c in colliders)
		{
			c.enabled = true;
		}
		
		// Setup particles
		ParticleFix[] fx = GetComponentsInChildren<ParticleFix>();
		foreach (ParticleFix pfx in fx)
		{
			pfx.Play(true);
		}
	}
	
	public void AddForce(Vector3 force, ForceMode forceMode=ForceMode.Force)
	{
		if (!gibbing)
		{
			return;
		}

        float magReplacement = force.magnitude;
        // In Force mode each rigidbody also gets a random upward push up to the force's magnitude:
        // a force of (10, 0, 0) adds between 0 and 10 upward. Other modes add nothing.
        if (forceMode != ForceMode.Force)
        {
            magReplacement = 0f;
        }
		
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigids)			
		{
            r.AddForce(force + Vector3.up * Random.Range(0f, magReplacement), forceMode);
		}		
	}
	
	public void AddTorque(Vector3 torque)
	{
		if (!gibbing)
		{
			return;
		}
		
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigids)			
		{
			r.AddTorque(torque);
		}		
	}
	
	public void ZeroGravity()
	{
		if (!gibbing)
		{
			return;
		}
		
		Rigidbody[] rigids = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigids)			
		{
			r.useGravity = false;
		}		
	}

    void OnCollisionEnter()
    {
        if (audio != null)
        {
            // Collision sounds are limited to one every half second.
            if (Time.time - timeOfLastSound < minTimeBetweenSounds) { return; }

            audio.Play();
            timeOfLastSound = Time.time;
        }
    }
}
