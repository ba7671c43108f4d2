/*
 * Drives one hopping enemy through a grid of slices: each frame it ticks its cooldowns, then
 * either turns toward a new heading, hops toward `groundTarget`, or, when idle, attacks or picks a
 * new cell. Movement is reserved with claims: a cell on a `Slice` or a slot on a `Floater` is
 * claimed before the hop and the previous one is released on landing or in `OnDestroy`.
 * `Floater.Update` carries enemies riding a floater by calling `Shift`. Damage from projectile
 * triggers, explosions and death tiles all goes through `Damage`, which picks a death reaction
 * once health reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {
    /// <summary>
    /// When true, hops skip all slice claiming and releasing, and leaving the lane's x bounds does
    /// not destroy the enemy.
    /// </summary>
    public bool ignoreClaims;
    public AudioClip[] moveSoundClips;
    /// <summary>
    /// Per-hop chance of also playing a random clip from `moveSoundClips`; for example 0.25 plays
    /// one roughly every fourth hop.
    /// </summary>
    public float moveSoundProbability = 1f;
    public AudioClip hopSound;
    public AudioClip landingSound;
    public AudioClip regularDeathSound;
    public Object splashEffectPrefab;
    public AudioClip splashSound;
    public AudioClip carHitSound;
    /// <summary>
    /// An empty string means no idle animation is played, both at start and at the beginning of
    /// each hop.
    /// </summary>
    public string idlePose = string.Empty;
    public int health;
    /// <summary>
    /// `pickTarget` does nothing while this enemy's slice index is more than this many slices past
    /// the player's; with the player on slice 20 and range 6, an enemy on 27 waits and one on 26
    /// may move.
    /// </summary>
    public float activationRange;
    public float hopSpeed;
    public float turnSpeed;
    /// <summary>
    /// After each landing, the next hop waits a random time between these two values.
    /// </summary>
    public float minHopPeriod;
    public float maxHopPeriod;
    public float minPreferredDistance;
    public float maxPreferredDistance;
    public int primaryAttackDamage;
    public float primaryAttackDuration;
    public string primaryAttackPose = string.Empty;
    public string primaryAttackAnimation = string.Empty;
    public float minPrimaryAttackPeriod;
    public float maxPrimaryAttackPeriod;
    public float minPrimaryAttackRange;
    public float maxPrimaryAttackRange;
    public float primaryAttackWarningPeriod;
    public bool hasSecondaryAttack;
    public int secondaryAttackDamage;
    public float secondaryAttackDuration;
    public string secondaryAttackPose = string.Empty;
    public string secondaryAttackAnimation = string.Empty;
    public float minSecondaryAttackPeriod;
    public float maxSecondaryAttackPeriod;
    public float minSecondaryAttackRange;
    public float maxSecondaryAttackRange;
    public float secondaryAttackWarningPeriod;
    
    /// <summary>
    /// Scales the hop arc before it is clamped to a height of 1.
    /// </summary>
    public float hopHeightMultiplier = 1;
    
    protected MainPlayer player;
    
    /// <summary>
    /// Where the enemy stands, without the hop offset; the rendered position is this plus
    /// `hopHeight`, applied at the end of `Update`.
    /// </summary>
    protected Vector3 groundPosition;
    /// <summary>
    /// Cell the current hop is heading to; when it equals `groundPosition` the enemy is idle and
    /// may attack or pick a new target.
    /// </summary>
    protected Vector3 groundTarget;
    
    /// <summary>
    /// `slice` is the slice the enemy is registered on; `targetSlice` is the slice of the current
    /// target and becomes `slice` on landing.
    /// </summary>
    protected Slice slice;
    protected Slice targetSlice;
    
    protected bool isTurning;
    protected Vector3 turnDirection;
    
    /// <summary>
    /// X cells claimed on `slice` (`curClaim`) and `targetSlice` (`nextClaim`); landing releases
    /// `curClaim` and promotes `nextClaim`.
    /// </summary>
    protected int curClaim;
    protected int nextClaim;
    
    protected bool movementCoolingDown;
    protected float movementCoolDownRemaining;
    
    protected bool primaryAttackCoolingDown;
    protected float primaryAttackCoolDownRemaining;
    
    protected bool secondaryAttackCoolingDown;
    protected float secondaryAttackCoolDownRemaining;
    
    protected bool isAttacking;
    
    /// <summary>
    /// Directions already returned by `ChooseDirection` during the current search, so each later
    /// call falls back to the next choice; cleared when a target is accepted or all attempts are
    /// used.
    /// </summary>
    protected List<Direction> failedDirections;
    
    private bool isBouncing;
    /// <summary>
    /// Squash shape applied on landing; `Start` multiplies it by the prefab's own scale.
    /// </summary>
    private Vector3 bounceScale = new Vector3(1.1f, 0.8f, 1.1f);
    private Vector3 restScale = new Vector3(1.0f, 1.0f, 1.0f);
    private float unbounceSpeed = 2.0f;
    
    private bool isTutorialEnemy;
    
    public void MakeTutorialEnemy() {
        isTutorialEnemy = true;
    }

    public int Health() {
        return health;
    }

    // Direct hits
    void OnTriggerEnter(Collider other) {
        Projectile projectile = other.gameObject.GetComponent<Projectile>();
        if (projectile != null) {
            // Force is the projectile's forward direction times 100 times its multiplier.
            // Explosive projectiles use the Explosion effect, which makes `explode` randomize each
            // gib's push direction. A kill is recorded only when this hit is the one that brings
            // health to zero.
            bool isDying = Damage(projectile.Damage(), other.transform.position, projectile.transform.forward * 100 * projectile.ForceMultiplier(), projectile.IsExplosive() ? DestructionEffect.Explosion : DestructionEffect.None, true);
            if (isDying) {
                GameServiceManager.Instance.RecordKill();
            }
        }
    }

    // Returns true if dying
    public virtual bool Damage(int damage, Vector3 position, Vector3 force, DestructionEffect effect, bool isWeapon = false) {
        // Already dead: report no new death and reapply no effects, so a second hit in the same
        // frame cannot trigger or count a second death.
        if (health <= 0) {
            return false;
        }
        // Example: health 3 hit for 5 gives -2, so this call reports the death; a later hit then
        // takes the early return above.
        health -= damage;
        if (health <= 0) {
            switch(effect) {
            case DestructionEffect.Electricity:
                Electrify();
                break;
            case DestructionEffect.Fire:
                Burn();
                break;
            case DestructionEffect.Laser:
                Melt();
                break;
            default:
                // Any other effect, including None and Explosion, blows the enemy into gibs pushed
                // by `force`.
                explode(force, effect, false);
                break;
            }
                
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overridable death reactions for electricity, fire and laser; empty in this class.
    /// </summary>
    protected virtual void Electrify() {}
    protected virtual void Burn() {}
    protected virtual void Melt() {}

    // Use this for initialization
    protected virtual void Start() {
        player = MainPlayer.Instance;
        
        // The cooldown starts at zero but is flagged as active, so the first unpaused `Update`
        // clears it and the enemy may move at once.
        movementCoolDownRemaining = 0;
        movementCoolingDown = true;
        
        // Each enemy waits a random time from its own attack range before its first attack.
        primaryAttackCoolDownRemaining = Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
        primaryAttackCoolingDown = true;

        secondaryAttackCoolDownRemaining = Random.Range(minSecondaryAttackPeriod, maxSecondaryAttackPeriod);
        secondaryAttackCoolingDown = true;

        failedDirections = new List<Direction>();
        
        // Example: with a prefab scale of 2, the squash becomes (2.2, 1.6, 2.2) and the rest scale
        // becomes (2, 2, 2).
        bounceScale = Vector3.Scale(transform.localScale, bounceScale);
        restScale = Vector3.Scale(transform.localScale, restScale);
        if (idlePose != string.Empty) {
            animation.Play(idlePose);
        }
    }

    /// <summary>
    /// Called by a carrying `Floater` each frame. While jumping off a floater the target lies on a
    /// fixed slice, so only the current position moves with the floater.
    /// </summary>
    public void Shift(Vector3 delta) {
        groundPosition += delta;
        if (!jumpOffLog) {
            groundTarget += delta;
        }
        transform.position += delta;
    }
   
    // Update is called once per frame
    protected virtual void Update() {
        // Tutorial enemies are frozen entirely, and this check comes before the slice check, so
        // they are not destroyed for lacking slices.
        if (isTutorialEnemy) {
            return;
        }
        // Both slices must be assigned before the first `Update`; otherwise the enemy removes
        // itself.
        if (slice == null || targetSlice == null) {
            Destroy(gameObject);
            return;
        }
        if (GameData.gameState == GameState.PAUSED) {
            return;
        }

        // Stays zero unless a hop is in progress this frame.
        float hopHeight = 0.0f;

        // Cool down attack
        if (primaryAttackCoolingDown) {
            primaryAttackCoolDownRemaining -= Time.deltaTime;
            if (primaryAttackCoolDownRemaining <= 0) {
                primaryAttackCoolingDown = false;
            }
        }
        if (hasSecondaryAttack && secondaryAttackCoolingDown) {
            secondaryAttackCoolDownRemaining -= Time.deltaTime;
            if (secondaryAttackCoolDownRemaining <= 0) {
                secondaryAttackCoolingDown = false;
            }
        }   
        if (movementCoolingDown) {
            movementCoolDownRemaining -= Time.deltaTime;
            if (movementCoolDownRemaining <= 0) {
                movementCoolingDown = false;
            }
        }
        
        // Turning takes priority over hopping and idle decisions. Once within 1 degree, the
        // heading snaps exactly to `turnDirection`.
        if (isTurning) {
            Vector3 newDirection = Vector3.RotateTowards(transform.forward, turnDirection, turnSpeed * Time.deltaTime, 0);
            transform.rotation = Quaternion.LookRotation(newDirection);
            if (Vector3.Angle(transform.forward, turnDirection) < 1) {
                transform.forward = turnDirection;
                isTurning = false;
            }
        }
        else if (groundPosition != groundTarget) {
            // Runs once per hop, on the first frame the enemy actually moves toward a new target.
            if (firstMoveToTarget) {
                PlayMoveSound();
                firstMoveToTarget = false;
                if (idlePose != string.Empty) {
                    animation.Play(idlePose);
                }
            }
            // Claims the floater slot under the target x and retargets to that slot's centre. The
            // floater becomes current only on landing, and the flag is cleared whether or not the
            // claim succeeded.
            if (jumpToLog) {
                Floater f = targetSlice.FloaterAt(groundTarget.x, 0);
                if (f != null) {
                    int ind = f.IndexAt(groundTarget.x);
                    if (f.Claim(ind)) {
                        if (curFloater != null) {
                            curFloater.UnbindEnemy(this);
                        }
                        groundTarget = f.PositionAt(ind);
                        nextFloater = f;
                        nextFloater.BindEnemy(this);
                        nextFloaterClaim = ind;
                    }
                }
                jumpToLog = false;
            }
            bool cancel = false;
            if (jumpOffLog) {
                // The landing cell is the slice cell under the enemy's current x. If it is taken,
                // movement pauses this frame and the flag stays set, so the claim is retried every
                // frame.
                int x = (int)Mathf.Round(groundPosition.x);
                if (targetSlice.Claim(x)) {
                    nextClaim = x;
                    groundTarget = new Vector3(x, targetSlice.SurfaceHeight(), targetSlice.Index());
                    if (curFloater != null) {
                        curFloater.UnbindEnemy(this);
                    }
                    jumpOffLog = false;
                } else {
                    cancel = true;
                }
            }
            if (!cancel) {
                // Moves at `hopSpeed` units per second; `MoveTowards` never overshoots, so arrival
                // is an exact equality.
                groundPosition = Vector3.MoveTowards(groundPosition, groundTarget, Time.deltaTime * hopSpeed);
                if (groundPosition == groundTarget) {
                    movementCoolingDown = true;
                    movementCoolDownRemaining = Random.Range(minHopPeriod, maxHopPeriod);
                    // Releases the cell or slot being left; slice claims are skipped when
                    // `ignoreClaims` is set.
                    if (curFloater != null) {
                        curFloater.Unclaim(curFloaterClaim);
                        curFloater = null;
                    }
                    else if (!ignoreClaims) {
                        slice.Unclaim(curClaim);
                    }
                    // The reservation taken for this hop becomes the current one.
                    if (nextFloater != null) {
                        curFloater = nextFloater;
                        curFloater.Bump();
                        curFloaterClaim = nextFloaterClaim;
                        nextFloater = null;
                    }
                    else if (!ignoreClaims) {
                        curClaim = nextClaim;
                    }
                    // Moves the enemy's registration to the new slice's enemy list.
                    if (targetSlice != slice) {
                        slice.RemoveEnemy(this);
                        targetSlice.AddEnemy(this);
                        slice = targetSlice;
                    }
                    
                    transform.localScale = bounceScale;
                    isBouncing = true;
                    
                    // Landing on a death tile kills the enemy unless it is standing on a floater;
                    // the splash sound plays only together with the splash effect.
                    if (slice.DeathAt((int)groundPosition.x) && curFloater == null) {
                        // Passing the whole remaining health brings it to exactly zero, so
                        // `Damage` always takes the death path here.
                        Damage(health, transform.position, Vector3.down * 50 + slice.Force(), DestructionEffect.None);
                        if (splashEffectPrefab != null) {
                            Instantiate(splashEffectPrefab, groundPosition, Quaternion.identity);
                            if (splashSound != null) {
                                AudioSource.PlayClipAtPoint(splashSound, transform.position + 0.5f * Vector3.up);
                            }
                        }
                    } else if (landingSound != null) {
                        audio.PlayOneShot(landingSound);
                    }
                }
                else
                {
                    // Mid-hop: the arc height for the remaining distance.
                    hopHeight = getHopHeight();
                }
            }
        }
        else if (!isAttacking) {
            if (!primaryAttackCoolingDown || (!secondaryAttackCoolingDown && hasSecondaryAttack)) {
                // `Random.Range(0, 9)` returns 0 to 8, so with a ready attack the enemy tries it 8
                // times in 9, provided the player is playing and alive; otherwise it moves if
                // allowed.
                if (Random.Range(0, 9) != 0 && player.HasStartedPlaying() && !player.IsDead()) {
                    // `Attack` returns true in this class, so no move follows; an override
                    // returning false lets the enemy move instead.
                    if (!Attack()) {
                        if (!movementCoolingDown) {
                            pickTarget();
                        }
                    }
                }
                else if (!movementCoolingDown) {
                    pickTarget();
                }
            }
            else if (!movementCoolingDown) {
                pickTarget();
            }
        }
        if (isBouncing) {
            // Example: at unit scale the squash differs from rest by about 0.245 in length, so at
            // 2 per second it recovers in roughly 0.12 s.
            transform.localScale = Vector3.MoveTowards(transform.localScale, restScale, Time.deltaTime * unbounceSpeed);
            if (transform.localScale == restScale) {
                isBouncing = false;
            }
        }
        transform.position = groundPosition + Vector3.up * hopHeight;
        // Leaving the lane on either side destroys the enemy, unless claims are ignored.
        if(transform.position.x < -1.0f || transform.position.x >= PlayerController.laneWidth) {
            if (!ignoreClaims) {
                explode(Vector3.zero, DestructionEffect.None);
                return;
            }
                
        }
    }

    public void SendToBackgroundLayer() {
        foreach(Transform t in GetComponentsInChildren<Transform>()) {
            t.gameObject.layer = 27;
        }
    }

    
    
    /// <summary>
    /// The primary attack takes precedence when both are ready. Each attack blocks movement for its
    /// duration plus a normal hop wait. For example, duration 1 with a period of 2–4 re-arms the
    /// attack after 3–5 s.
    /// </summary>
    protected virtual bool Attack() {
        if (!primaryAttackCoolingDown) {
            if (primaryAttackAnimation != string.Empty) {
                animation.Play(primaryAttackAnimation);
            }
            else if (primaryAttackPose != string.Empty) {
                animation.Play(primaryAttackPose);
            }
            
            primaryAttackCoolingDown = true;
            primaryAttackCoolDownRemaining = primaryAttackDuration + Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
            
            movementCoolingDown = true;
            movementCoolDownRemaining = primaryAttackDuration + Random.Range(minHopPeriod, maxHopPeriod);
        }
        else if (!secondaryAttackCoolingDown && hasSecondaryAttack) {
            if (secondaryAttackAnimation != string.Empty) {
                animation.Play(secondaryAttackAnimation);
            }
            else if (secondaryAttackPose != string.Empty) {
                animation.Play(secondaryAttackPose);
            }
            
            secondaryAttackCoolingDown = true;
            secondaryAttackCoolDownRemaining = secondaryAttackDuration + Random.Range(minSecondaryAttackPeriod, maxSecondaryAttackPeriod);
            
            movementCoolingDown = true;
            movementCoolDownRemaining = secondaryAttackDuration + Random.Range(minHopPeriod, maxHopPeriod);
        }
        
        return true;
    }
    
    /// <summary>
    /// Searches for a reachable neighbouring cell, asking `ChooseDirection` for a new direction
    /// after each rejected one. It reserves the cell (unless claims are ignored) and starts a turn
    /// toward it when the heading changes.
    /// </summary>
    protected void pickTarget() {
        if (!player.HasStartedPlaying()) {
            return;
        }
        if (slice.Index() > player.SliceIndex() + activationRange) {
            return;
        }
        
        // `maxAttempts-- >= 0` passes for 4, 3, 2, 1 and 0, giving five tries.
        int maxAttempts = 4;
        Vector3 targetDirection = ChooseDirection();
        while (maxAttempts-- >= 0) {
            // A zero vector means `ChooseDirection` had no direction left; the loop just asks
            // again.
            if (targetDirection != Vector3.zero) {
                Vector3 targetPosition = groundPosition + targetDirection;
                // Slices sit at z equal to their index, so the target's z selects the slice; no
                // slice there means another direction is tried.
                Slice ts = MapGenerator.Instance.SliceAt(targetPosition.z);
                if (ts != null) {
                    Water w = ts.GetComponent<Water>();
                    if (w != null || ts.DeathAt((int)Mathf.Round(targetPosition.x))) {
                        targetDirection = ChooseDirection();
                        // `continue` skips the `ChooseDirection` call at the bottom of the loop,
                        // since a new direction was already chosen.
                        continue; // ignore water and death cliffs
                    }
                    // When riding a floater, any acceptable target starts a jump-off; the actual
                    // landing cell is claimed later in `Update`.
                    if (curFloater != null) {
                        jumpOffLog = true;
                        failedDirections.Clear();
                        targetSlice = ts;
                        groundTarget = new Vector3((int)Mathf.Round(targetPosition.x), targetPosition.y, (int)Mathf.Round(targetPosition.z));
                        turnDirection = Vector3.back;
                        isTurning = true;
                        break;
                    }
                    else if (ignoreClaims || ts.Claim((int)Mathf.Round(targetPosition.x))) {
                        failedDirections.Clear();
                        if (!ignoreClaims) {
                            nextClaim = (int)Mathf.Round(targetPosition.x);
                        }
                        targetPosition.y = ts.SurfaceHeight();
                        targetSlice = ts;
                        groundTarget = new Vector3((int)Mathf.Round(targetPosition.x), targetPosition.y, (int)Mathf.Round(targetPosition.z));
                        if (targetDirection != turnDirection) {
                            turnDirection = targetDirection.normalized; 
                            isTurning = true;
                        }
                        break;
                    }
                }
            }
            targetDirection = ChooseDirection();
        }
        // The counter only ends below zero once the fifth try has run, so the remembered
        // directions reset for the next search.
        if (maxAttempts < 0) {
            failedDirections.Clear();
        }
        // Set even when no target was found; the move sound only plays once the enemy actually
        // moves.
        hasPickedTarget = true;
        firstMoveToTarget = true;
    }
    
    /// <summary>
    /// Returns one unit step and appends the matching `Direction` to `failedDirections`, so
    /// repeated calls walk down the fallback order. When every option has been tried, it returns
    /// zero and appends None.
    /// </summary>
    protected virtual Vector3 ChooseDirection() {
        Vector3 preferredDirection = Vector3.zero;
        Direction failed = Direction.None;
        // On a floater the answer is always back, regardless of earlier tries.
        if (curFloater != null) { // override normal behavior and only jump back on floater
            preferredDirection = Vector3.back;
            failed = Direction.Back;
        }
        else if (slice.Index() == player.SliceIndex() && !player.IsDead()) {
            // Get some space first
            if (!(failedDirections.Contains(Direction.Back))) {
                preferredDirection = Vector3.back;
                failed = Direction.Back;
            }
        }
        else if (slice.Index() < player.SliceIndex()) {
            if (!failedDirections.Contains(Direction.Back)) {
                preferredDirection = Vector3.back;
                failed = Direction.Back;
            }
            else if (!failedDirections.Contains(Direction.Left)) {
                preferredDirection = Vector3.left;
                failed = Direction.Left;
            }
            else if (!failedDirections.Contains(Direction.Right)) {
                preferredDirection = Vector3.right;
                failed = Direction.Right;
            }
        }
        else {
            // One time in four, the enemy sidesteps toward the player's x when it is more than
            // half a cell away; otherwise it falls back to back.
            if (Random.Range(0, 4) == 0) {
                float dx = player.transform.position.x - groundPosition.x;
                if (dx < -0.5f && !failedDirections.Contains(Direction.Left)) {
                    preferredDirection = Vector3.left;
                    failed = Direction.Left;
                }
                else if (dx > 0.5f && !failedDirections.Contains(Direction.Right)) {
                    preferredDirection = Vector3.right;
                    failed = Direction.Right;
                }
                else if (!failedDirections.Contains(Direction.Back)) {
                    preferredDirection = Vector3.back;
                    failed = Direction.Back;
                }
            }
            else {
                if (!failedDirections.Contains(Direction.Back)) {
                    preferredDirection = Vector3.back;
                    failed = Direction.Back;
                }
                else if (!failedDirections.Contains(Direction.Left)) {
                    preferredDirection = Vector3.left;
                    failed = Direction.Left;
                }
                else if (!failedDirections.Contains(Direction.Right)) {
                    preferredDirection = Vector3.right;
                    failed = Direction.Right;
                }
            }
        }
        // Records the direction being returned, even when it is None.
        failedDirections.Add(failed);
        return preferredDirection;
    }
    
    private float getHopHeight() {
        // Remaining horizontal distance to the target; a hop starts at 1 and ends at 0.
        float dz = new Vector3(groundPosition.x - groundTarget.x, 0, groundPosition.z - groundTarget.z).magnitude;
        // The parabola is zero at distances 0 and 1 and peaks at 0.5. For example, distance 0.25
        // gives 1 - 0.25 = 0.75 times the multiplier, clamped to the range 0 to 1.
        return Mathf.Min(1.0f, Mathf.Max(0.0f, (1.0f-Mathf.Pow(2 * dz - 1, 2)) * hopHeightMultiplier));
    }
    
    /// <summary>
    /// Releases every claim and floater binding the enemy may still hold, so destroyed enemies
    /// never keep cells reserved.
    /// </summary>
    protected virtual void OnDestroy() {
        if (slice != null && !ignoreClaims) {
            slice.Unclaim(curClaim);
        }
        if (targetSlice != null && !ignoreClaims) {
            targetSlice.Unclaim(nextClaim);
        }
        if (curFloater != null) {
            curFloater.Unclaim(curFloaterClaim);
            curFloater.UnbindEnemy(this);
        }
        if (nextFloater != null) {
            nextFloater.Unclaim(nextFloaterClaim);
            nextFloater.UnbindEnemy(this);
        }
    }

    protected virtual void explode(Vector3 force, DestructionEffect effect, bool isWeapon = false) {
        PlayRegularDeathSound();
        foreach (Gibs g in GetComponentsInChildren<Gibs>()) {
            Quaternion rotation = Quaternion.identity;
            // Only Explosion randomizes each gib's push direction; other effects push every gib
            // along `force`.
            if (effect == DestructionEffect.Explosion) {
                rotation = Random.rotation;
            }
            g.StartGibbing();
            g.AddForce(rotation * force, ForceMode.Force);
        }
        Destroy (gameObject);
    }

    private bool jumpToLog, jumpOffLog, hasPickedTarget;
    
    /// <summary>
    /// `nextFloater` and `nextFloaterClaim` hold the slot reserved for the current hop; they become
    /// the `cur` pair on landing.
    /// </summary>
    public Floater curFloater, nextFloater;
    public int nextFloaterClaim, curFloaterClaim;

    private bool firstMoveToTarget = false;

    /// <summary>
    /// Silent unless the game is in the playing state. The hop sound plays every hop, and one extra
    /// random move clip plays by chance.
    /// </summary>
    protected virtual void PlayMoveSound() {
        if (GameData.gameState != GameState.PLAYING) {
            return;
        }
        if (audio != null && hopSound != null) {
            audio.PlayOneShot(hopSound);
        }
        if (Random.Range(0.0f, 1.0f) < moveSoundProbability && audio != null && moveSoundClips.Length > 0) {
            audio.PlayOneShot(moveSoundClips[Random.Range(0, moveSoundClips.Length)]);
        }
    }

    protected virtual void PlayRegularDeathSound() {
        if (regularDeathSound != null) {
            // Played at a point slightly above the enemy, so it can finish after the object is
            // destroyed.
            AudioSource.PlayClipAtPoint(regularDeathSound, transform.position + Vector3.up * 0.5f);
        }
    }
}
