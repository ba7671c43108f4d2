/*
 * Blocks or absorbs hits, loses health and can break, and on breaking frees its column in the
 * parent slice. Hit counts damage only when the obstacle is breakable and the impact is strong
 * enough. Break plays the break sound, starts child gibs, marks the space walkable and destroys
 * the object.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public Piercing piercing;
    public bool breakable;
    public ImpactStrength minimumImpact;
    public AudioClip blockAudio;
    public AudioClip damageAudio;
    public AudioClip breakAudio;
    public int health;

    [SerializeField]
    public bool clearSpaceOnBreak = true;

    public bool CanPierce(Piercing p)
    {
        // Levels rank None < Flesh < Wood < Metal, and a hit pierces when p is at least the
        // obstacle's level. For example, a Wood obstacle lets Wood or Metal through but not Flesh.
        switch (piercing)
        {
            case Piercing.None:
                return true;
            case Piercing.Flesh:
                if (p == Piercing.None)
                {
                    return false;
                }
                return true;
            case Piercing.Wood:
                if (p == Piercing.None || p == Piercing.Flesh)
                {
                    return false;
                }
                return true;
            case Piercing.Metal:
                if (p == Piercing.None || p == Piercing.Flesh || p == Piercing.Wood)
                {
                    return false;
                }
                return true;
        }
        return false;
    }

    public bool DoesImpactDamage(ImpactStrength strength)
    {
        // strength must reach minimumImpact on the scale Low < Medium < High; an obstacle whose
        // minimumImpact is All is damaged only by All.
        switch (strength)
        {
            case ImpactStrength.Low:
                if (minimumImpact == ImpactStrength.Low)
                {
                    return true;
                }
                break;
            case ImpactStrength.Medium:
                if (minimumImpact == ImpactStrength.Low || minimumImpact == ImpactStrength.Medium)
                {
                    return true;
                }
                break;
            case ImpactStrength.High:
                if (minimumImpact == ImpactStrength.Low || minimumImpact == ImpactStrength.Medium || minimumImpact == ImpactStrength.High)
                {
                    return true;
                }
                break;
            case ImpactStrength.All:
                return true;
        }
        return false;
    }

    public virtual void Hit(int damage, ImpactStrength impactStrength)
    {
        // Once health is 0 or less, further hits are ignored, so Break runs at most once.
        if (health > 0)
        {
            if (breakable && DoesImpactDamage(impactStrength))
            {
                health -= damage;
                if (health <= 0)
                {
                    Break();
                }
                else if (damageAudio != null)
		        {
		    	    audio.PlayOneShot(damageAudio);
		        }
            }
            else if (blockAudio != null)
            {
                audio.PlayOneShot(blockAudio);
            }
        }
    }

    protected virtual void Break()
    {
        if (breakAudio != null)
        {
            // Played at the position rather than through this object's own source, since the
            // object is destroyed just below.
            AudioSource.PlayClipAtPoint(breakAudio, transform.position);
        }
        
        foreach (Gibs g in GetComponentsInChildren<Gibs>())
        {
            g.StartGibbing();
        }

        MakeSpaceWalkable();

        Destroy(gameObject);
    }

    protected void MakeSpaceWalkable()
    {
    	if (!clearSpaceOnBreak)
    		return;

	    Slice slice = GetComponentInParent<Slice>();
	    if (slice == null)
	        return;
	    
	    // The column is the rounded x position, so x = 2.6 frees column 3.
	    slice.SetWalkability((int)Mathf.Round(transform.position.x), true);
    }
}
