/*
 * Models one row of a level as a fixed number of lanes (PlayerController.laneWidth), each with a
 * walkable flag, a traversable flag, a death flag and a claim flag, all allocated in Awake before
 * any other member may use them. The protected helpers build the row: they pick lanes that are
 * walkable but not yet traversable, create obstacles, fences, special pieces, pickups and zombies
 * there, and clear or set the per-lane flags as they go. Traversability flows between rows:
 * SetTraversability or CopyTraversability seeds it from another row's result, and
 * ComputeTraversability spreads it sideways across connected walkable lanes. Once Drop is called,
 * Update slides the row and its enemies away each frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One weighted candidate for createObstacle; its chance is weight divided by the summed weights of
/// the other eligible candidates, and unique limits an inner entry to one use per row.
/// </summary>
[System.Serializable]
public class ProbabilisticPrefab {
  public Object prefab;
  public int weight;
  public bool unique = false;
}

public class Slice : MonoBehaviour {
	public Transform[] alternateMaterialParts;
	public Material[] alternateMaterials;

  // This constant configures how many safe spots we want to guarantee for each level.
  private const int minimumTraversability = 3;

  /// <summary>
  /// makeFencing reads entries 0 to 4: entry 0 is placed between ends, 1 and 2 at entrance ends, 3
  /// and 4 at exit ends, and with fewer than five entries only entry 0 is used.
  /// </summary>
  public Object[] fencePrefabs;
  public ProbabilisticPrefab[] outerPrefabs;
  public ProbabilisticPrefab[] innerPrefabs;
  public Object[] specialPrefabs;
  public Color backgroundColor;

  /// <summary>
  /// Row position along the forward axis; objects are offset by it in z, and its parity decides
  /// whether Color() swaps materials.
  /// </summary>
  protected int index;
  private bool allowBacktracking = true;
  /// <summary>
  /// True where a lane is free to stand on; placing an obstacle, fence or special piece clears it.
  /// </summary>
  protected bool[] walkability;
  /// <summary>
  /// True for lanes reserved as part of a reachable path; the placement helpers skip these lanes so
  /// the path is never blocked.
  /// </summary>
  public bool[] traversability;
  public bool[] previousTraversability;
  /// <summary>
  /// Zero while the row is static, and Update does nothing in that state.
  /// </summary>
  private Vector3 dropRate = Vector3.zero;

  public virtual Vector3 Force() {
    return Vector3.zero;
  }
  
  /// <summary>
  /// Only even-indexed rows are recolored; a part with no matching material reuses the last one, so
  /// 3 parts and 2 materials give part 2 material 1.
  /// </summary>
  public virtual void Color() {
	  if(index % 2 == 0) {
		  for(int i = 0; i < alternateMaterialParts.Length; i++) {
			  if(i < alternateMaterials.Length) {
				  alternateMaterialParts[i].renderer.material = alternateMaterials[i];
			  }
			  else {
				  alternateMaterialParts[i].renderer.material = alternateMaterials[alternateMaterials.Length-1];
			  }
		  }
	  }
  }

  public void SetIndex(int ind) {
    index = ind;
  }

  public int Index() {
    return index;
  }

  /// <summary>
  /// Assumes the pivot is at the vertical centre of the scaled block, so y 0 with scale y 1 gives a
  /// top face at 0.5; the scale is the one captured in Awake.
  /// </summary>
  public float SurfaceHeight() {
    return this.transform.position.y + physicalScale.y * 0.5f;
  }

  /// <summary>
  /// Returns a copy, so callers cannot change this row's lanes through the result.
  /// </summary>
  public bool[] Walkability() {
    bool[] walkabilityTemp = new bool[PlayerController.laneWidth];
    for (int i = 0; i < PlayerController.laneWidth; i++) {
      walkabilityTemp[i] = walkability[i];
    }
    return walkabilityTemp;
  }

  protected bool[] death;
	protected bool[] claims;
  protected List<Enemy> enemies;
  protected Vector3 physicalScale;
  protected List<int> usedUniqueIndices;

  /// <summary>
  /// Writes element by element into both existing arrays, stopping at the shorter length, so the
  /// array references themselves stay the same.
  /// </summary>
  public void CopyTraversability(bool[] t) {
    for (int i = 0; i < traversability.Length && i < t.Length; i++) {
      traversability[i] = t[i];
      previousTraversability[i] = t[i];
    }
  }

  /// <summary>
  /// An inclusive run of lanes, start through end, found by SetTraversability.
  /// </summary>
  public class ContiguousRegion {
    public int start;
    public int end;

    public ContiguousRegion(int start, int end) {
      this.start = start;
      this.end = end;
    }

    /// <summary>
    /// Draws up to numIndices distinct lanes without replacement; a region of 2 lanes asked for 3
    /// returns only 2, and zero or a negative count returns an empty list.
    /// </summary>
    public List<int> RandomIndices(int numIndices) {
      List<int> remainingIndices = new List<int>();
      List<int> selectedIndices = new List<int>();
      for (int i = start; i < end + 1; i++) {
        remainingIndices.Add(i);
      }
      for (; remainingIndices.Count > 0 && numIndices > 0; numIndices--) {
        int randomRemainingIndex = remainingIndices[Random.Range(0, remainingIndices.Count)];
        selectedIndices.Add(randomRemainingIndex);
        remainingIndices.Remove(randomRemainingIndex);
      }
      return selectedIndices;
    }
  }

  /// <summary>
  /// Guarantees reachable lanes in this row from the given row's result t: it splits t into runs of
  /// true lanes, then visits the runs in random order and marks randomly chosen lanes of each as
  /// traversable here. Lanes are only set, never cleared.
  /// </summary>
  public void SetTraversability(bool[] t) {
    if (t.Length == previousTraversability.Length) {
      // When lengths match, this stores the caller's array itself, not a copy.
      previousTraversability = t;
    }
    List<ContiguousRegion> traversableRegions = new List<ContiguousRegion>();
    ContiguousRegion cr = null;
    for (int i = 0; i < t.Length; i++) {
      if (t[i]) {
        if (cr == null) {
          cr = new ContiguousRegion(i, i);
        }
        cr.end = i;
        // A run reaching the last lane is closed here because no false lane follows to close it.
        if (i == t.Length - 1) {
          traversableRegions.Add(cr);
          cr = null;
        }
      }
      else if (cr != null) {
        traversableRegions.Add(cr);
        cr = null;
      }
    }

    int remainingNumTraversable = minimumTraversability;
    while (traversableRegions.Count > 0) {
      // Each run gets at least one lane, and while runs are fewer than the lanes still owed, the
      // current run takes the surplus. With the minimum of 3 and two runs, the first run asks for
      // 3 - 2 + 1 = 2 lanes and the second for 1, giving 3; four runs each give 1, giving 4. A run
      // shorter than its share yields fewer lanes.
      int maxIndices = (traversableRegions.Count < remainingNumTraversable ?
          remainingNumTraversable - traversableRegions.Count + 1 : 1);
      cr = traversableRegions[Random.Range(0, traversableRegions.Count)];
      List<int> indices = cr.RandomIndices(maxIndices);
      foreach (int i in indices) {
        traversability[i] = true;
        // Can go negative once the minimum is met, after which every remaining run gets one lane.
        remainingNumTraversable--;
      }
      traversableRegions.Remove(cr);
    }
  }

  public void SetFullyTraversable() {
    for (int i = 0; i < traversability.Length; i++) {
      traversability[i] = true;
    }
  }

  /// <summary>
  /// Returns a copy of the first laneWidth entries.
  /// </summary>
  public bool[] Traversability() {
    bool[] traversabilityCopy = new bool[PlayerController.laneWidth];
    for (int i = 0; i < PlayerController.laneWidth; i++) {
      traversabilityCopy[i] = traversability[i];
    }
    return traversabilityCopy;
  }

  public void DisallowBacktracking() {
    allowBacktracking = false;
  }

  public bool AllowBacktrack() {
    return allowBacktracking;
  }

  /// <summary>
  /// First keeps any lane that was traversable in the previous row and is walkable here, then
  /// spreads every traversable lane left and right through adjacent walkable lanes, stopping at the
  /// first blocked lane. Walkability T,T,F,T with traversability F,T,F,F gives T,T,F,F.
  /// </summary>
  public void ComputeTraversability() {
    for (int i = 0; i < traversability.Length; i++) {
      traversability[i] |= walkability[i] && previousTraversability[i];
    }

    bool[] newTraversability = new bool[traversability.Length];
    for (int i = 0; i < traversability.Length; i++) {
      newTraversability[i] = false;
    }

    for (int i = 0; i < traversability.Length; i++) {
      if (traversability[i]) {
        // The seed lane itself is kept even if it is not walkable; only its neighbours need to be
        // walkable.
        newTraversability[i] = true;

        for (int j = i - 1; j >= 0; j--) {
          if (walkability[j]) {
            newTraversability[j] = true;
          }
          else {
            break;
          }
        }

        for (int j = i + 1; j < newTraversability.Length; j++) {
          if (walkability[j]) {
            newTraversability[j] = true;
          }
          else {
            break;
          }
        }
      }
    }

    // Replaces the array reference, so any other holder of the old array keeps the old values.
    traversability = newTraversability;
  }

  /// <summary>
  /// Lanes outside the row count as not walkable rather than throwing.
  /// </summary>
  public virtual bool WalkableAt(int x) {
    if (x < 0 || x >= walkability.Length) {
      return false;
    }

    return walkability[x];
  }

  /// <summary>
  /// Out-of-range lanes are ignored.
  /// </summary>
  public virtual void SetWalkability(int x, bool val) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    walkability[x] = val;
  }

  /// <summary>
  /// Bounds are checked against walkability, which Awake sizes the same as death.
  /// </summary>
  public bool DeathAt(int x) {
    if (x < 0 || x >= walkability.Length) {
      return false;
    }

    return death[x];
  }

  /// <summary>
  /// The base row has no floaters and returns null for any position.
  /// </summary>
  public virtual Floater FloaterAt(float x, float atTime = 0) {
    return null;
  }

  /// <summary>
  /// Returns the first enemy in list order whose x lies within half a unit of x, so a lane position
  /// maps to the enemy standing in that lane.
  /// </summary>
  public Enemy EnemyAt(float x) {
    foreach (Enemy e in enemies) {
      if (Mathf.Abs(x - e.transform.position.x) < 0.5f) {
        return e;
      }
    }

    return null;
  }
	/// <summary>
	/// Reserves a lane for one occupant; it fails for out-of-range, already claimed or unwalkable
	/// lanes, so true means this call made the claim.
	/// </summary>
	public virtual bool Claim(int x) {
    if (x < 0 || x >= claims.Length) {
      return false;
    }
    
    if (claims[x] || !walkability[x]) {
      return false;
    }
    
    claims[x] = true;
    return true;
	}
	/// <summary>
	/// Clears the claim without checking who made it.
	/// </summary>
	public virtual void Unclaim(int x) {
    if (x < 0 || x >= claims.Length) {
      return;
    }
    
    claims[x] = false;
	}
  
  /// <summary>
  /// Duplicate adds are ignored, so an enemy is moved and destroyed once per row.
  /// </summary>
  public void AddEnemy(Enemy e) {
    if (!enemies.Contains(e)) {
      enemies.Add(e);
    }
  }
  
  public void RemoveEnemy(Enemy e) {
    enemies.Remove(e);
  }

  /// <summary>
  /// Sizes every per-lane array to laneWidth with all lanes walkable and nothing traversable, dead
  /// or claimed. The scale is captured once here, so later scale changes do not affect
  /// SurfaceHeight.
  /// </summary>
  void Awake() {
    physicalScale = transform.localScale;
    walkability = new bool[PlayerController.laneWidth];
    traversability = new bool[PlayerController.laneWidth];
    previousTraversability = new bool[PlayerController.laneWidth];
    death = new bool[PlayerController.laneWidth];
    claims = new bool[PlayerController.laneWidth];
    for (int i = 0; i < walkability.Length; i++) {
      walkability[i] = true;
      traversability[i] = false;
      death[i] = false;
      claims[i] = false;
    }
    enemies = new List<Enemy>();
  }

  /// <summary>
  /// The speed is one unit down and one back per second, or one down and eleven back when
  /// verticalOnly is false.
  /// </summary>
  public void Drop(bool verticalOnly) {
    dropRate = Vector3.down + Vector3.back;
    if (!verticalOnly) {
      dropRate += 10f * Vector3.back;
    }
    SendToBackgroundLayer();
  }

  public void SendToBackgroundLayer() {
    // Moves this object and every active descendant to layer 27, then has each enemy do the same.
    foreach (Transform t in GetComponentsInChildren<Transform>()) {
      t.gameObject.layer = 27;
    }

    foreach (Enemy e in enemies) {
      e.SendToBackgroundLayer();
    }
  }

  void Update() {
    if (dropRate == Vector3.zero) {
      return;
    }
    // Moves enemies by the same delta so they stay on the row; destroyed enemies compare equal to
    // null and are skipped.
    transform.position += dropRate * Time.deltaTime;
    foreach (Enemy e in enemies) {
      if (e != null) {
        e.Shift(dropRate * Time.deltaTime);
      }
    }
  }

  /// <summary>
  /// Enemies registered with the row are destroyed along with it.
  /// </summary>
  protected virtual void OnDestroy() {
    foreach (Enemy e in enemies) {
      if (e != null) {
        Destroy(e.gameObject);
      }
    }
  }

  /// <summary>
  /// Chooses any walkable lane, even one already traversable, offsets the pickup from its created
  /// position by lane and row, and marks the lane traversable so later obstacles leave it open.
  /// </summary>
  protected void addPickup(bool forceWeapon) {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i]) {
        traversableIndices.Add(i);
      }
    }
    if (traversableIndices.Count > 0) {
      int traversableIndex = traversableIndices[Random.Range(0, traversableIndices.Count)];
      Pickup pickup = forceWeapon ? Pickup.CreateWeapon() : Pickup.CreateRandom();
      pickup.transform.position += Vector3.right * traversableIndex;
      pickup.transform.position += Vector3.forward * index;
      traversability[traversableIndex] = true;
    }
  }

  /// <summary>
  /// Places at most numZombies zombies on distinct walkable lanes; fewer if fewer lanes are
  /// walkable.
  /// </summary>
  protected void makeZombies(int numZombies) {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i]) {
        traversableIndices.Add(i);
      }
    }
    for (; traversableIndices.Count > 0 && numZombies > 0; numZombies--) {
      int zombieX = traversableIndices[Random.Range(0, traversableIndices.Count)];
      Zombie.Create(this, zombieX, null);
      traversableIndices.Remove(zombieX);
    }
  }

  /// <summary>
  /// Creates random outer obstacles on the five positions left of the row and the five right of it,
  /// with no rotation and the given depth offset; skipBorder drops the position next to each edge,
  /// so left covers -5 to -2 instead of -5 to -1.
  /// </summary>
  protected void makeFakeExterior(bool skipBorder, bool left = true, bool right = true, int zOffset = 0) {
    int rightStart = PlayerController.laneWidth;
    int leftEnd = 0;
    if (skipBorder) {
      rightStart++;
      leftEnd--;
    }
    if (left) {
      for (int i = -5; i < leftEnd; i++) {
        createObstacle(i, 0, zOffset, -1);
      }
    }
    if (right) {
      for (int i = rightStart; i < PlayerController.laneWidth + 5; i++) {
        if (!skipBorder || (i != 0 && i != walkability.Length - 1)) {
          createObstacle(i, 0, zOffset, -1);
        }
      }
    }
  }

  /// <summary>
  /// Same layout as makeFakeExterior at depth zero, with an optional random rotation of 0 to 3
  /// quarter turns per obstacle.
  /// </summary>
  protected void makeExterior(bool skipBorder, bool left = true, bool right = true, bool rotate = true) {
    int rightStart = PlayerController.laneWidth;
    int leftEnd = 0;
    if (skipBorder) {
      rightStart++;
      leftEnd--;
    }
    if (left) {
      for (int i = -5; i < leftEnd; i++) {
        createObstacle(i, rotate ? Random.Range(0, 4) : 0);
      }
    }
    if (right) {
      for (int i = rightStart; i < PlayerController.laneWidth + 5; i++) {
        if (!skipBorder || (i != 0 && i != walkability.Length - 1)) {
          createObstacle(i, rotate ? Random.Range(0, 4) : 0);
        }
      }
    }
  }

  /// <summary>
  /// Looks for runs of lanes that are walkable and not traversable. It picks a random run at least
  /// preferredLength long and a random start inside it, else a whole random shorter run, else start
  /// -1 with width 0. A run of lanes 1 to 5 with preferredLength 2 draws spanStart 0 to 2 and
  /// returns start 1 to 3, width 2.
  /// </summary>
  protected IndexSpan GetFreeIndexSpan(int preferredLength) {
    List<List<int>> contiguousNonTraversabilitySpans = new List<List<int>>();
    List<List<int>> potentiallyLongEnoughSpans = new List<List<int>>();

    bool needNewSpan = true;
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i] && !traversability[i]) {
        if (needNewSpan) {
          contiguousNonTraversabilitySpans.Add(new List<int>());
          needNewSpan = false;
        }
        contiguousNonTraversabilitySpans[contiguousNonTraversabilitySpans.Count - 1].Add(i);
      }
      else {
        needNewSpan = true;
      }
    }

    foreach (List<int> span in contiguousNonTraversabilitySpans) {
      if (span.Count >= preferredLength) {
        potentiallyLongEnoughSpans.Add(span);
      }
    }

    IndexSpan isp;
    if (potentiallyLongEnoughSpans.Count > 0) {
      List<int> occupationSpan = potentiallyLongEnoughSpans[Random.Range(0, potentiallyLongEnoughSpans.Count)];
      int spanStart = Random.Range(0, occupationSpan.Count - preferredLength);
      isp.startIndex = occupationSpan[spanStart];
      isp.width = preferredLength;
      return isp;
    }
    else if (contiguousNonTraversabilitySpans.Count > 0) {
      List<int> occupationSpan = contiguousNonTraversabilitySpans[Random.Range(0, contiguousNonTraversabilitySpans.Count)];
      isp.startIndex = occupationSpan[0];
      isp.width = occupationSpan.Count;
      return isp;
    }
    isp.startIndex = -1;
    isp.width = 0;
    return isp;
  }

  /// <summary>
  /// Returns a random lane that is walkable and not traversable, or -1 when none is.
  /// </summary>
  public int GetFreeIndex() {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i] && !traversability[i]) {
        traversableIndices.Add(i);
      }
    }
    if (traversableIndices.Count > 0) {
      return traversableIndices[Random.Range(0, traversableIndices.Count)];
    }
    return -1;
  }

  /// <summary>
  /// Returns a random lane marked as death, or -1 when none is.
  /// </summary>
  public int GetRandomDeathIndex() {
    List<int> deathIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (death[i]) {
        deathIndices.Add(i);
      }
    }
    if (deathIndices.Count > 0) {
      return deathIndices[Random.Range(0, deathIndices.Count)];
    }
    return -1;
  }

  /// <summary>
  /// Places up to numObstacles inner obstacles on distinct lanes, each picked once.
  /// </summary>
  protected void makeFakeInterior(int numObstacles, bool skipBorder, bool rotate = false, int zOffset = 0) {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      // A nonzero zOffset makes every lane a candidate, since offset obstacles do not block the
      // row.
      if (((!skipBorder || (i != 0 && i != walkability.Length - 1)) && walkability[i] && !traversability[i]) || zOffset != 0) {
        traversableIndices.Add(i);
      }
    }
    for (; traversableIndices.Count > 0 && numObstacles > 0; numObstacles--) {
      int obstacleX = traversableIndices[Random.Range(0, traversableIndices.Count)];
      createObstacle(obstacleX, rotate ? Random.Range(0, 4) : 0, zOffset);
      traversableIndices.Remove(obstacleX);
    }
  }

  /// <summary>
  /// Like makeFakeInterior but at depth zero, so only free lanes, minus the two edges when
  /// skipBorder is set, are candidates.
  /// </summary>
  protected void makeInterior(int numObstacles, bool skipBorder, bool rotate = false) {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (!skipBorder || (i != 0 && i != walkability.Length - 1)) {
        if (walkability[i] && !traversability[i])
          traversableIndices.Add(i);
      }
    }
    
    for (; traversableIndices.Count > 0 && numObstacles > 0; numObstacles--) {
      int obstacleX = traversableIndices[Random.Range(0, traversableIndices.Count)];
      createObstacle(obstacleX, rotate ? Random.Range(0, 4) : 0);
      traversableIndices.Remove(obstacleX);
    }
  }

  /// <summary>
  /// Places special prefab ind, unrotated and unmirrored, on a random free lane, or nothing if no
  /// lane is free.
  /// </summary>
  protected void createSpecialObstacleAnywhere(int ind) {
    List<int> traversableIndices = new List<int>();
    for (int i = 0; i < walkability.Length; i++) {
      if (walkability[i] && !traversability[i])
        traversableIndices.Add(i);
    }
    if (traversableIndices.Count > 0) {
      int chosenX = traversableIndices[Random.Range(0, traversableIndices.Count)];
      createSpecialObstacle(chosenX, ind, 0, false, false);
    }
  }

  /// <summary>
  /// Builds a fence across the row, widened by one position per side when exterior is set, leaving
  /// gap lanes open and marked traversable. Lanes where mask is false are skipped untouched.
  /// </summary>
  protected void makeFencing(FencingType fencingType, bool exterior, bool[] mask = null, bool left = true, bool right = true) {
    if (fencePrefabs.Length == 0) {
      return;
    }
    int fenceLeft = 0;
    int fenceRight = walkability.Length;
    if (exterior) {
      fenceLeft--;
      fenceRight++;
    }
    switch (fencingType) {
    // The gap is the two middle lanes, lanes 3 and 4 in an 8-lane row; with five or more prefabs
    // the ends use entries 1 and 2 and the middle pieces are turned 180 degrees.
    case FencingType.Entrance:
      if (fencePrefabs.Length >= 5) {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x])
              continue;
          if (x == fenceLeft)
            createFenceObstacle(x, 1, 0);
          else if (x == fenceRight - 1)
            createFenceObstacle(x, 2, 0);
          else if (x != walkability.Length / 2 - 1 && x != walkability.Length / 2)
            createFenceObstacle(x, 0, 2);
          else
            traversability[x] = true;
        }
      } else {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x])
              continue;
          if (x != walkability.Length / 2 - 1 && x != walkability.Length / 2)
            createFenceObstacle(x, 0, 0);
          else
            traversability[x] = true;
        }
      }
      break;
    // The gaps are lanes 2 and 3 and their mirror lanes Length-4 and Length-3, so a 10-lane row
    // opens 2, 3, 6 and 7.
    case FencingType.DoubleEntrance:
      if (fencePrefabs.Length >= 5) {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x])
              continue;
          if (x == fenceLeft)
            createFenceObstacle(x, 1, 0);
          else if (x == fenceRight - 1)
            createFenceObstacle(x, 2, 0);
          else if (x != 2 && x != 3 && x != walkability.Length - 4 && x != walkability.Length - 3)
            createFenceObstacle(x, 0, 2);
          else
            traversability[x] = true;
        }
      } else {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x])
              continue;
          if (x != 2 && x != 3 && x != walkability.Length - 4 && x != walkability.Length - 3)
            createFenceObstacle(x, 0, 0);
          else
            traversability[x] = true;
        }
      }
      break;
    // Same middle gap as Entrance, but the ends use entries 3 and 4 and the middle pieces stay
    // unrotated.
    case FencingType.Exit:
      if (fencePrefabs.Length >= 5) {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x]) {
            continue;
          }
          if (x == fenceLeft) {
            createFenceObstacle(x, 3, 0);
          }
          else if (x == fenceRight - 1) {
            createFenceObstacle(x, 4, 0);
          }
          else if (x != walkability.Length / 2 - 1 && x != walkability.Length / 2) {
            createFenceObstacle(x, 0, 0);
          }
          else {
            traversability[x] = true;
          }
        }
      }
      else {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x]) {
            continue;
          }
          if (x != walkability.Length / 2 - 1 && x != walkability.Length / 2) {
            createFenceObstacle(x, 0, 0);
          }
          else {
            traversability[x] = true;
          }
        }
      }
      break;
    case FencingType.DoubleExit:
      if (fencePrefabs.Length >= 5) {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x]) {
            continue;
          }
          if (x == fenceLeft) {
            createFenceObstacle(x, 3, 0);
          }
          else if (x == fenceRight - 1) {
            createFenceObstacle(x, 4, 0);
          }
          else if (x != 2 && x != 3 && x != walkability.Length - 4 && x != walkability.Length - 3) {
            createFenceObstacle(x, 0, 0);
          }
          else {
            traversability[x] = true;
          }
        }
      }
      else {
        for (int x = fenceLeft; x < fenceRight; x++) {
          if (mask != null && !mask[x]) {
            continue;
          }
          if (x != 2 && x != 3 && x != walkability.Length - 4 && x != walkability.Length - 3) {
            createFenceObstacle(x, 0, 0);
          }
          else {
            traversability[x] = true;
          }
        }
      }
      break;
    // Only the two outermost positions get a fence, turned opposite ways, each gated by its left
    // or right flag.
    case FencingType.Interior:
      if ((mask == null || mask[fenceLeft]) && left) {
        createFenceObstacle(fenceLeft, 0, -1);
      }
      if ((mask == null || mask[fenceRight - 1]) && right) {
        createFenceObstacle(fenceRight - 1, 0, 1);
      }
      break;
    }
  }

  /// <summary>
  /// Missing prefab entries and blocked in-row lanes are skipped, so fences never stack on an
  /// obstacle. An in-row fence blocks its lane and removes it from the path, while positions
  /// outside the row change no lane state.
  /// </summary>
  protected void createFenceObstacle(int x, int ind, int rot) {
    if (ind >= fencePrefabs.Length) {
      return;
    }
    if (x >= 0 && x < walkability.Length && !walkability[x]) {
      return;
    }

    GameObject fenceObject = Instantiate(fencePrefabs[ind]) as GameObject;
    fenceObject.transform.Rotate(0, rot * 90, 0);
    fenceObject.transform.position += new Vector3(x, SurfaceHeight(), index);
    fenceObject.transform.parent = transform;
    
    if (x >= 0 && x < walkability.Length) {
      walkability[x] = false;
      traversability[x] = false;
    }
  }

  /// <summary>
  /// An in-row lane must be walkable and not traversable unless ignoreWalkability is set; failures
  /// are logged and return null. Mirroring negates the x scale before the piece is rotated and
  /// placed.
  /// </summary>
  protected GameObject createSpecialObstacle(int x, int ind, int rot, bool mirrored = false, bool ignoreWalkability = false) {
    if (ind >= specialPrefabs.Length) {
      Debug.Log("special obstacle index out of range");
      return null;
    }
    
    if (x >= 0 && x < walkability.Length && !ignoreWalkability) {
      if (!walkability[x] || traversability[x]) {
        Debug.Log("walkability[" + x + "]=" + walkability[x] + ", traversability[" + x + "]=" + traversability[x]);
        return null;
      }
    }

    GameObject specialObject = Instantiate(specialPrefabs[ind]) as GameObject;
    if (mirrored) {
      specialObject.transform.localScale = new Vector3(-specialObject.transform.localScale.x, specialObject.transform.localScale.y, specialObject.transform.localScale.z);
    }
    specialObject.transform.Rotate(0, rot * 90, 0);
    specialObject.transform.position += new Vector3(x, SurfaceHeight(), index);
    specialObject.transform.parent = transform;
    
    if (x >= 0 && x < walkability.Length && !ignoreWalkability) {
      walkability[x] = false;
      traversability[x] = false;
    }

    return specialObject;
  }
  
  /// <summary>
  /// In-row lanes draw from innerPrefabs and outside positions from outerPrefabs. A value r in [0,
  /// total weight) is drawn, then weights are added in order until r falls below the running sum:
  /// weights 3 and 1 give entry 0 for r 0 to 2 and entry 1 for r 3. Used unique inner entries are
  /// left out of both passes.
  /// </summary>
  protected void createObstacle(int x, int rot = 0, int zOffset = 0, int obstacleInd = -1) {
    if (usedUniqueIndices == null) {
      usedUniqueIndices = new List<int>();
    }
    ProbabilisticPrefab[] prefabs;
    if (x >= 0 && x < walkability.Length) {
      prefabs = innerPrefabs;
    }
    else {
      prefabs = outerPrefabs;
    }
    if (prefabs.Length == 0) {
      return;
    }

    // An unwalkable or reserved lane takes no obstacle unless it is offset in depth.
    if (x >= 0 && x < walkability.Length) {
      if (!walkability[x] || traversability[x]) {
        if (zOffset == 0)
          return;
      }
    }

    int randomMaxWeight = 0;
    for (int i = 0; i < prefabs.Length; i++) {
      if (usedUniqueIndices.Contains(i) && prefabs == innerPrefabs) {
        continue;
      }
      randomMaxWeight += prefabs[i].weight;
    }
    int randomWeightedValue = Random.Range(0, randomMaxWeight);
    
    int ind = -1;
    randomMaxWeight = 0;
    // A valid obstacleInd overrides the weighted pick, though the draw above has already happened.
    if (obstacleInd != -1 && obstacleInd < prefabs.Length) {
      ind = obstacleInd;
    }
    else {
      for (int i = 0; i < prefabs.Length; i++) {
        if (usedUniqueIndices.Contains(i) && prefabs == innerPrefabs) {
          continue;
        }
        randomMaxWeight += prefabs[i].weight;
        if (randomWeightedValue < randomMaxWeight) {
          ind = i;
          break;
        }
      }
    }
    // Reached when every eligible weight is zero, since r then never falls below the running sum.
    if (ind == -1) {
      return;
    }

    GameObject obstacle = Instantiate(prefabs[ind].prefab) as GameObject;
    obstacle.transform.position += new Vector3(x, SurfaceHeight(), index + zOffset);
    obstacle.transform.Rotate(0, 90 * rot, 0);
    obstacle.transform.parent = transform;

    Colorable colorable = obstacle.GetComponent<Colorable>();
    if (colorable != null && alternateMaterialParts.Length > 0) {
      // Passes the material currently on the first alternate part, which Color() may already have
      // swapped for even rows.
      colorable.Color(alternateMaterialParts[0].renderer.material);
    }

    if (prefabs[ind].unique && prefabs == innerPrefabs) {
      usedUniqueIndices.Add(ind);
    }

    // Only in-row obstacles at depth zero block a lane; offset ones leave the row layout
    // unchanged.
    if (x >= 0 && x < walkability.Length && zOffset == 0) {
      walkability[x] = false;
    }
  }

  /// <summary>
  /// Only an in-row walkable lane gets the pistol, and that lane is then reserved as traversable.
  /// </summary>
  protected void AddPistol(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Pickup pickup = Pickup.CreatePistol();
      pickup.transform.position += Vector3.right * x;
      pickup.transform.position += Vector3.forward * index;
      traversability[x] = true;
    }
  }

  protected void AddRPG(int x) {
    if (x < 0 || x >= walkability.Length) {
      return;
    }
    if (walkability[x]) {
      Pickup pickup = Pickup.CreateRPG();
      pickup.transform.position += Vector3.right * x;
      pickup.transform.position += Vector3.forward * index;
      traversability[x] = true;
    }
  }

  /// <summary>
  /// Returns the created zombie, or null for an out-of-range or unwalkable lane.
  /// </summary>
  protected Enemy AddZombie(int x) {
    if (x < 0 || x >= walkability.Length) {
      return null;
    }
    if (walkability[x]) {
      return Zombie.Create(this, x, null);
    }
    return null;
  }
  
  protected void AddScoreZombie(int x, GameServiceManager.TopScore ts) {
  }
}
