/*
 * Drives a floating platform that drifts along x, sinks to a loaded height when bumped and then
 * rises back. Every frame it shifts its bound player and enemies by its own movement so they ride
 * it. It pushes itself apart from `nextFloater` when they get closer than their combined
 * half-lengths plus one. Enemies reserve its slots through `Claim` and `Unclaim`, and it is
 * destroyed once it drifts beyond x 15 or below -5.
 */
using UnityEngine;
using System.Collections.Generic;

public class Floater : MonoBehaviour {
    
    /// <summary>
    /// One occupancy flag per slot, indexed from the floater's left end.
    /// </summary>
    protected bool[] claims = new bool[3];
    
	/// <summary>
	/// Set by `SetFloatHeights`; a bump moves the floater down to `loadedHeight`, and otherwise it
	/// rises back to `unloadedHeight`.
	/// </summary>
	protected float unloadedHeight, loadedHeight; // bumps on top of water
	
	protected int length;
	
	protected MainPlayer boundPlayer;
	
	protected float downSpeed, upSpeed;
    protected float speed;
	
    protected Floater nextFloater;

    protected Vector3 physicalScale;

    protected List<Enemy> boundEnemies;

    public AudioClip[] bumpSounds;
    private int bumpSoundIndex;

    private bool bumping;

    public FloaterDestroyDelegate DestroyDelegate;

	public Vector3 Force() {
        return Vector3.right * speed * 50.0f;
    }
    
    
	public void Bump() {
		bumping = true;
        if (audio != null && bumpSounds.Length > 0) {
            // Bump sounds cycle in order, starting from a random clip chosen in `Awake`.
            audio.PlayOneShot(bumpSounds[bumpSoundIndex]);
            bumpSoundIndex = (bumpSoundIndex + 1) % bumpSounds.Length;
        }
	}
    
    public void SetFloatHeights(float dy) {
        unloadedHeight = transform.position.y;
        loadedHeight = transform.position.y - dy;
    }

	public void BindPlayer(MainPlayer player) {
		boundPlayer = player;
	}
	
	public void UnbindPlayer() {
		boundPlayer = null;
	}

    public void BindEnemy(Enemy e) {
        if (!boundEnemies.Contains(e)) {
            boundEnemies.Add(e);   
        }
    }

    public void UnbindEnemy(Enemy e) {
        boundEnemies.Remove(e);
    }
    
    /// <summary>
    /// Fails for indices outside 0 to length - 1 and for slots already claimed, so only one enemy
    /// holds a slot.
    /// </summary>
    public bool Claim(int x) {
        if (!WalkableAt(x)) {
            return false;   
        }
        if (claims[x]) {
            return false;
        }
        claims[x] = true;
        return true;
    }
    
    public void Unclaim(int x) {
        if (!WalkableAt(x)) {
            return;  
        }
        claims[x] = false;
    }

    public virtual float SurfaceHeight() {
        return transform.position.y + physicalScale.y * 0.5f;
    }

    public bool WalkableAt(int x) {
        if (x < 0 || x >= length) {
            return false;   
        }
        return true;
    }
    
    public Vector3 PositionAt(int ind) {
        // Slot centres run from the left end: a length-3 floater centred at x 5 has slots at 4, 5
        // and 6.
        return new Vector3(transform.position.x - length * 0.5f + ind + 0.5f, SurfaceHeight(), transform.position.z);
    }
    
    /// <summary>
    /// Example: length 3 centred at x 5 has its left end at 3.5; x 4.2 gives offset 0.7 and slot 0,
    /// while x 5.9 gives 2.4 and slot 2. Offsets below 0 return 0 and offsets past the end return
    /// the last slot.
    /// </summary>
    public int IndexAt(float x) {
        float testOffset = x - (transform.position.x - length * 0.5f);
        for (int ind = 1; ind < length; ind++) {
            if (testOffset < ind) {
                return ind - 1;
            }
        }
        return length - 1;
    }
    
    public int Length() {
        return length;
    }
	
    private void OnDestroy() {
        if (DestroyDelegate != null) {
            DestroyDelegate(this);   
        }
        UnbindPlayer();
    }

    private void Awake() {
        // Picks a random starting clip for the bump cycle.
        bumpSoundIndex = Random.Range(0, bumpSounds.Length);
        physicalScale = transform.localScale;

        boundEnemies = new List<Enemy>();
    }

    protected virtual void Update() {
        if (GameData.gameState == GameState.PAUSED) {
            return;
        }

        // The movement is split into a vertical and a horizontal part, and riders are shifted by
        // each part separately.
        Vector3 oldPosition = transform.position;

        if (bumping) {
            Vector3 newPos = new Vector3(transform.position.x, loadedHeight, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * downSpeed);
            // The bump ends once the loaded height is reached; the next frame starts rising again
            // at `upSpeed`.
            if (transform.position == newPos) {
                bumping = false;
            }
        } else {
            Vector3 newPos = new Vector3(transform.position.x, unloadedHeight, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * upSpeed);
        }

        Vector3 verticalDelta = transform.position - oldPosition;

        if (boundPlayer != null) {
            boundPlayer.Shift(verticalDelta);   
        }

        foreach (Enemy e in boundEnemies) {
            if (e != null) {
                e.Shift(verticalDelta);
            }
        }

        // Stationary floaters still bob, but never drift or get destroyed here.
        if (speed == 0) {
            return;   
        }

        // Calculate speed multiplier to account for proximity to edge
        float sm = 1.0f;
        // Drift speeds up beyond the edges. At x -5, sm = 1 + 0.25 × 0.5 = 1.125; at x 10, sm =
        // 1.25; at x 15, sm = 1.125; between 0 and 10 it stays 1.
        if (transform.position.x < 0.0f) {
            sm = 1.0f + 0.25f * (1.0f + transform.position.x / 10.0f);
        } else if (transform.position.x >= 10.0f) {
            sm = 1.0f + 0.25f * (1.0f - (transform.position.x - 10.0f) / 10.0f);   
        }
        Vector3 horizontalDelta = Vector3.right * speed * Time.deltaTime * sm;

        if (nextFloater != null) {
            // Example: lengths 3 and 2 give a contact distance of 1.5 + 1 + 1 = 3.5. At a gap of
            // 3, this floater is pushed 0.5 away from the other.
            float contactDistance = this.length * 0.5f + nextFloater.Length() * 0.5f + 1.0f;
            float dx = nextFloater.transform.position.x - transform.position.x;
            if (Mathf.Abs(dx) < contactDistance) {
                float displacement = contactDistance - Mathf.Abs(dx);
                if (dx < 0) {
                    horizontalDelta += Vector3.right * displacement;
                } else {
                    horizontalDelta += Vector3.left * displacement;   
                }
            }
        }
                
        transform.position += horizontalDelta;
        

        if (boundPlayer != null) {
            boundPlayer.Shift(horizontalDelta);   
        }

        foreach (Enemy e in boundEnemies) {
            if (e != null) {
                e.Shift(horizontalDelta);
            }
        }

        // Floaters this far outside the lane are removed, which also runs `OnDestroy` and its
        // callback.
        if (transform.position.x > 15.0f || transform.position.x < -5.0f) {
            Destroy(gameObject);
        }
    }
    
    public virtual Vector3 Velocity() {
        return speed * Vector3.right;
    }
}
