/*
 * Builds an endless track as a rolling window of twenty slices, made one at a time by a chain of
 * zones. StartMap resets the shared zone state, picks a clearing or the tutorial as the first zone
 * and fills the window. UpdateProgress then drops the oldest slice and appends a new one whenever
 * the progress value comes within ten of the newest slice's Index(). Each Zone queues slice types
 * in ChooseNextSlices and turns them into slices one by one in MakeNextSlice. Once its length and
 * queue are both used up, it hands off to a new zone through MakeNextZone. The last built slice is
 * held statically, so each new slice receives its predecessor's traversability, even across a zone
 * change.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour 
{
	static private MapGenerator _instance;
	static public MapGenerator Instance 
	{
		get 
		{
			// Looked up with FindObjectOfType and cached; if no MapGenerator exists in the scene
			// the result stays null and the search repeats on every access.
			if (_instance == null)
			{
				_instance = FindObjectOfType<MapGenerator>();
			}
			return _instance;
		}
	}
	
	public Object[] slicePrefabs;

	/// <summary>
	/// Live slices ordered oldest first: entry 0 is the next to be destroyed and the last entry is
	/// the newest. It is null until StartMap runs, so SliceAt and UpdateProgress must not be called
	/// before it.
	/// </summary>
	private Slice[] slices;
	public bool forceTutorial;
	
	/// <summary>
	/// Start generating the maze.
	/// </summary>
	/// <returns>amount of blank space to put at the start</returns>
	public int StartMap()
	{
		slices = new Slice[20];
		// StartZone resets shared static state and may switch to the tutorial, so it has to run
		// before any slice is made.
		currentZone = Zone.StartZone();
		// Coverage runs from -8 up to 11, one value per slice, and the eight negative values at
		// the front match the 8 returned below. When the map starts with the 12-slice clearing,
		// entries 0 to 11 are clearing slices and entries 12 to 19 come from the next zone.
		int coverage = -8;
		for (int i = 0; i < slices.Length; i++)
		{
			slices[i] = makeNextSlice(coverage++, i);
		}
		
		return 8;
	}
	
	public Slice SliceAt(float z)
	{
		// Rounds to the nearest whole index, so z = 3.6 looks for Index() 4. The result is null
		// when that slice has already been destroyed or not yet made.
		int z_ind = (int)Mathf.Round(z);
		foreach (Slice s in slices)
		{
			if (s.Index() == z_ind)
				return s;
		}
		return null;
	}
	
	public Slice SliceAtIndex(int ind)
	{
		// ind is a position in the window, not a slice Index(); after each shift in UpdateProgress
		// the same position holds a different slice.
		if (ind < 0 || ind >= slices.Length)
			return null;
		
		return slices[ind];
	}

	/// <summary>
	/// Static, and reset to None by Zone.ResetStaticState at each StartMap.
	/// </summary>
	public static SoundscapeType lastSoundscape = SoundscapeType.None;

	/// <summary>
	/// Update progress, delete behind and make forward as needed.
	/// </summary>
	/// <returns>-1 if a slice was deleted, 0 otherwise</returns>
	public int UpdateProgress (int progress)
	{
		int slices_count = slices.Length;
		int lastIndex = slices[slices_count-1].Index();
		// Generates only when fewer than ten slices remain ahead. For example, a last Index() of
		// 25 with progress 16 gives 9 and advances, while progress 15 gives 10 and does not. At
		// most one slice is added per call, so a large jump in progress needs repeated calls.
		if (lastIndex - progress < 10)
		{
			// Destroyed before the shift, because the shift overwrites the only reference to this
			// slice.
			Destroy (slices[0].gameObject);
			
			for (int i=0; i<slices_count-1; i++)
			{
				slices[i] = slices[i+1];
			}
			
			// The new slice gets the coverage one past the previous newest slice, which keeps
			// coverage values consecutive along the window.
			slices[slices_count-1] = makeNextSlice(lastIndex+1, slices_count-1);
			
			// Called after the shift, so the value passed is the Index() of the new oldest slice,
			// not of the one just destroyed.
			CameraFollow.IncreaseMinZ(slices[0].Index());
			return -1;
		}
		
		return 0;
	}
	
	Slice makeNextSlice(int coverage, int ind)
	{
		// A null slice means the current zone has used up both its length and its queue. The zone
		// is replaced and the first slice of the new zone fills this place, so no coverage value
		// is skipped.
		Slice slice = currentZone.MakeNextSlice(coverage);
		if (slice == null)
		{
			currentZone = currentZone.MakeNextZone(coverage);
			slice = currentZone.MakeNextSlice(coverage);
		}
		
		return slice;
	}
	
	/// <summary>
	/// Every member has a case in sliceTypeToSlice; the default there is reached only for values
	/// outside this list.
	/// </summary>
	private enum SliceType
	{
		Jungle_Start,
		Jungle_End,
		Jungle_Blank,
		Jungle_Plants,
		Jungle_Stream,
		Jungle_Herd,
		Jungle_Herd_Blank,

		Pen_Blank,
		Pen_Entrance,
		Pen_Exit,
		Pen_Interior_Blank,
		Pen_Interior,
		
		Field_Blank,
		Field_Foliage,
		Field_Foliage_NoLargeObjects,
		Field_Herd,
		
		Ride_Blank,
		Ride_Track,
		Ride_Hut_Master,
		Ride_Hut,
		
		Tutorial_CenterPath,
		Tutorial_SecondPath_Exit,
		Tutorial_SecondPath,
		Tutorial_SecondPath_Blockage,
		Tutorial_SecondPath_Zombie,
		Tutorial_FirstKink,
      Tutorial_FirstKink_Pre,
      Tutorial_FirstKink_Post,
      Tutorial_SecondKink,
      Tutorial_SecondKink_Pre,
		Tutorial_SecondKink_Post,
		Tutorial_FirstPath,
		Tutorial_FirstPath_Pistol,
		Tutorial_Sparse,
		Tutorial_Sparse_Zombies,
		Tutorial_Blank,
		
		Clearing
	}
	
	private Zone currentZone;
	private bool lastWaterDirection;
	private int lastRoadDir = 0;
	private int roads, waters;
	
	private enum ZoneType
	{
		Jungle,
		Pen,
		Field,
		Centre,
		Ride,
		Tutorial,
		
		Clearing = 6,
	}
	
	/// <summary>
	/// One stretch of the map of a single ZoneType. length counts the choices still to make and
	/// progress the choices made, while pendingSliceTypes is a first-in, first-out queue that a
	/// single choice may fill with several slice types.
	/// </summary>
	private class Zone
	{
		private const int minStreamSpacing = 3;
		private const int minHerdSpacing = 3, maxHerdSpacing = 8;
		/// <summary>
		/// The stream and field-herd spacing counters are per zone and start at 0 in each new zone;
		/// the triceratops counter is static, so its spacing carries over between zones.
		/// </summary>
		private const int minTriceratopsSpacing = 30;
		
		private ZoneType zoneType;
		private static SliceType lastChosenSliceType;
		/// <summary>
		/// Static so that the first slice of a new zone still receives the traversability of the
		/// last slice of the previous zone.
		/// </summary>
		private static Slice lastSlice;
		
		private int length;
		private int totalLength;
		private int progress;
		
		private static ZoneType lastZoneType;
		private static ZoneType lastFeatureZone = ZoneType.Clearing;
		private List<SliceType> pendingSliceTypes;
		private bool hasFeatureSlice;
		private int spacesSinceStream;
		private int spacesSinceHerd;
		/// <summary>
		/// Starts at 30 and the check in ChooseNextSlices is strictly greater than 30, so the first
		/// jungle herd needs at least one earlier jungle choice. ResetStaticState leaves it alone,
		/// so it carries over between maps.
		/// </summary>
		private static int spacesSinceTriceratops = 30;
		
		private static void ResetStaticState()
		{
			Rex.ResetRexState();
			Field.lastRaptor = 0;
			MapGenerator.lastSoundscape = SoundscapeType.None;
		}
		
		public static Zone StartZone()
		{
			// Clears state held by Rex, Field and lastSoundscape before a new map begins.
			ResetStaticState();
			if (GameData.hasDoneTutorial == 0 || MapGenerator.Instance.forceTutorial)
			{
				// Marked as done here, so the next StartMap begins with the clearing unless
				// forceTutorial is set.
				GameData.hasDoneTutorial = 1;
				return TutorialZone();
			}
			
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Clearing;
			
			// Each Clearing choice emits one slice, so this zone yields exactly 12 Clearing slices
			// before MakeNextZone moves on.
			zone.length = 12;
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();

			return zone;
		}
		
		public static Zone TutorialZone()
		{
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Tutorial;
			
			// The tutorial queues its whole fixed sequence of 25 slices in its first choice and
			// sets length to 0, so this 100 only lets MakeNextSlice reach that first choice.
			zone.length = 100;
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();
			
			return zone;
		}
		
		
		public static Zone JungleZone()
		{
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Jungle;
			
			// Random.Range with int arguments excludes the maximum, so lengths run from 10 to 16.
			zone.length = Random.Range(10, 17);
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();
			
			return zone;
		}

		public static Zone PenZone()
		{
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Pen;
			
			zone.length = Random.Range(10, 17);
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();
			
			return zone;
		}
		
		public static Zone FieldZone()
		{
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Field;
			
			zone.length = Random.Range(10, 17);
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();
			
			return zone;
		}
		
		public static Zone RideZone()
		{
			Zone zone = new Zone();
			zone.zoneType = ZoneType.Ride;
			
			zone.length = Random.Range(10, 17);
			zone.totalLength = zone.length;
			zone.progress = 0;
			
			zone.pendingSliceTypes = new List<SliceType>();
			
			return zone;
		}

		/// <summary>
		/// Called from MakeNextSlice only when the queue is empty and length is positive. One
		/// random draw serves every test in a call, so the jungle and field thresholds below
		/// overlap rather than being independent.
		/// </summary>
		public void ChooseNextSlices()
		{
			float normalProbability = Random.Range(0f, 1f);

			switch (zoneType)
			{
			case ZoneType.Jungle:
				if (progress == 0)
				{
					pendingSliceTypes.Add(SliceType.Jungle_Start);
					lastChosenSliceType = SliceType.Jungle_Start;
				}
				else if (length == 1)
				{
					pendingSliceTypes.Add(SliceType.Jungle_End);
					lastChosenSliceType = SliceType.Jungle_End;
				}
				else
				{
					// A stream takes a draw below 0.18 once at least three non-stream choices have
					// passed since the last one. Its width, 1 to 5, comes from GetWeightedChoice
					// with the paired weights 4, 6, 4, 3, 1.
					if (normalProbability < .18f && spacesSinceStream >= minStreamSpacing)
					{
						int width = Probability.GetWeightedChoice(new int[] { 1, 2, 3, 4, 5 }, new int[] { 4, 6, 4, 3, 1 });
						
						for (int i = 0; i < width; i++)
						{
							pendingSliceTypes.Add(SliceType.Jungle_Stream);
							lastChosenSliceType = SliceType.Jungle_Stream;
						}
						
						// Cancels the length and progress step at the end of the case, so a stream
						// of any width does not use up zone length.
						length++;
						progress--;
						
						spacesSinceStream = 0;
					}
					else
					{
						// When a stream was allowed, draws under 0.18 went to it, so a herd then
						// needs a draw from 0.18 to 0.25. While streams are still spaced out, any
						// draw under 0.25 qualifies. A herd queues two slices but counts as a
						// single choice.
						if (normalProbability < 0.25f && spacesSinceTriceratops > minTriceratopsSpacing)
						{
							pendingSliceTypes.Add(SliceType.Jungle_Herd);
							pendingSliceTypes.Add(SliceType.Jungle_Herd_Blank);
							
							lastChosenSliceType = SliceType.Jungle_Herd_Blank;
							
							spacesSinceTriceratops = 0;
						}
						else
						{
							pendingSliceTypes.Add(SliceType.Jungle_Plants);
							
							lastChosenSliceType = SliceType.Jungle_Plants;
						}
						
						spacesSinceStream++;
					}
				}
		
				// Counts every jungle choice, including the start and end, rather than every
				// slice.
				spacesSinceTriceratops++;
				length--;
				progress++;
				break;
			case ZoneType.Pen:
				// The order of these checks fixes the pen layout: for length 10 it yields Blank,
				// Entrance, Interior_Blank, four Interior, Interior_Blank, Exit, Blank.
				if (progress == 0 || length == 1)
				{
					pendingSliceTypes.Add(SliceType.Pen_Blank);
					lastChosenSliceType = SliceType.Pen_Blank;
				}
				else if (progress == 1)
				{
					pendingSliceTypes.Add(SliceType.Pen_Entrance);
					lastChosenSliceType = SliceType.Pen_Entrance;
				}
				else if (length == 2)
				{
					pendingSliceTypes.Add(SliceType.Pen_Exit);
					lastChosenSliceType = SliceType.Pen_Exit;
				}
				else if (progress == 2 || length == 3)
				{
					pendingSliceTypes.Add(SliceType.Pen_Interior_Blank);
					lastChosenSliceType = SliceType.Pen_Interior_Blank;
				}
				else
				{
					pendingSliceTypes.Add(SliceType.Pen_Interior);
					lastChosenSliceType = SliceType.Pen_Interior;
				}
				
				length--;
				progress++;
				
				break;
			case ZoneType.Field:
				// Blank slices sit at both ends of a field, with a NoLargeObjects slice just
				// before the final blank.
				if (progress == 0 || length == 1)
				{
					pendingSliceTypes.Add(SliceType.Field_Blank);
					lastChosenSliceType = SliceType.Field_Blank;
					spacesSinceHerd++;
				}
				else if (length == 2)
				{
					pendingSliceTypes.Add(SliceType.Field_Foliage_NoLargeObjects);
					lastChosenSliceType = SliceType.Field_Foliage_NoLargeObjects;
					spacesSinceHerd++;
				}
				else
				{
					// Foliage continues while fewer than three choices have passed since the last
					// herd. From three to seven, a draw of 0.8 or more starts a herd, and at eight
					// a herd is forced. Blank slices count toward this spacing too.
					if ((normalProbability < 0.8f || spacesSinceHerd < minHerdSpacing) && spacesSinceHerd < maxHerdSpacing)
					{
						pendingSliceTypes.Add(SliceType.Field_Foliage);
						lastChosenSliceType = SliceType.Field_Foliage;
						spacesSinceHerd++;
					}
					else
					{
						pendingSliceTypes.Add(SliceType.Field_Foliage_NoLargeObjects);
						lastChosenSliceType = SliceType.Field_Foliage_NoLargeObjects;
						
						int width = Probability.GetWeightedChoice(new int[] { 2, 3, 4, 5 }, new int[] { 3, 6, 4, 1 });
						
						// The direction is set at choice time, before any of the herd slices
						// queued below are built.
						Herd.SetDirection(Random.Range(0, 2) == 0);
						
						for (int j = 0; j < width; j++)
						{
							pendingSliceTypes.Add(SliceType.Field_Herd);
							lastChosenSliceType = SliceType.Field_Herd;
						}
						
						// The whole herd choice, including the NoLargeObjects slice before the
						// herd, leaves length and progress unchanged.
						length++;
						progress--;
						
						spacesSinceHerd = 0;
					}
				}
				
				length--;
				progress++;
				
				break;
			case ZoneType.Ride:
				// The whole ride is queued at once: Track, Hut_Master, Hut, and one time in four a
				// second Track, since Random.Range(0, 4) gives 0 to 3. Setting length to 0 ends
				// the zone once the queue is drained, whatever length RideZone drew.
				if (progress == 0)
				{
					pendingSliceTypes.Add(SliceType.Ride_Track);
					pendingSliceTypes.Add(SliceType.Ride_Hut_Master);
					pendingSliceTypes.Add(SliceType.Ride_Hut);
					
					if (Random.Range(0, 4) == 0)
						pendingSliceTypes.Add(SliceType.Ride_Track);
					
					length = 0;
				}
				break;
			case ZoneType.Tutorial:
				for (int i = 0; i < 10; i++)
				{
					pendingSliceTypes.Add(SliceType.Tutorial_CenterPath);
				}
				
				pendingSliceTypes.Add(SliceType.Tutorial_FirstKink_Pre);

				pendingSliceTypes.Add(SliceType.Tutorial_FirstKink);
				pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Pre);

				pendingSliceTypes.Add(SliceType.Tutorial_SecondKink);
				pendingSliceTypes.Add(SliceType.Tutorial_SecondKink_Post);
				
				pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Zombie);
				pendingSliceTypes.Add(SliceType.Tutorial_SecondPath_Exit);
				
				pendingSliceTypes.Add(SliceType.Tutorial_Blank);
				
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse);
				pendingSliceTypes.Add(SliceType.Tutorial_Sparse_Zombies);
				
				pendingSliceTypes.Add(SliceType.Jungle_Blank);
				
				// With length 0 the zone ends after these 25 slices, and MakeNextZone always
				// follows the tutorial with a jungle.
				length = 0;
				
				break;
			case ZoneType.Clearing:
				pendingSliceTypes.Add(SliceType.Clearing);
				lastChosenSliceType = SliceType.Clearing;
				
				length--;
				progress++;
				
				break;
			}
		}
		
		public Slice MakeNextSlice(int coverage)
		{
			// A finished zone returns null so that makeNextSlice in MapGenerator switches zones. A
			// zone with queued slices keeps emitting them even after length reaches 0.
			if (length <= 0 && pendingSliceTypes.Count == 0)
				return null;
			
			if (pendingSliceTypes.Count == 0)
				ChooseNextSlices();
			
			// Slice types are taken from the front of the queue, so they come out in the order
			// they were added.
			SliceType nextSliceType = pendingSliceTypes[0];
			pendingSliceTypes.RemoveAt(0);
			
			// The very first slice, made while lastSlice is still null, receives an empty
			// traversability array.
			Slice slice = sliceTypeToSlice(coverage, nextSliceType, lastSlice != null ? lastSlice.Traversability() : new bool[0]);
			lastSlice = slice;
			
			return slice;
		}
		
		private Slice sliceTypeToSlice(int coverage, SliceType sliceType, bool[] previousTraversability)
		{
			// The tutorial path, kink and pistol slices are built from coverage alone; every other
			// type also receives the previous slice's traversability.
			switch (sliceType)
			{
			case SliceType.Jungle_Blank:
				return Jungle.CreateBlank(coverage, previousTraversability);
			case SliceType.Jungle_Start:
				return Jungle.CreateStart(coverage, previousTraversability);
			case SliceType.Jungle_End:
				return Jungle.CreateEnd(coverage, previousTraversability);
			case SliceType.Jungle_Plants:
				return Jungle.CreatePlants(coverage, previousTraversability);
			case SliceType.Jungle_Stream:
				return Water.Create(coverage, previousTraversability);
			case SliceType.Jungle_Herd:
				return Herd.CreateJungle(coverage, previousTraversability, true);
			case SliceType.Jungle_Herd_Blank:
				return Herd.CreateJungle(coverage, previousTraversability, false);
			case SliceType.Pen_Blank:
				return Pen.CreateBlank(coverage, previousTraversability);
			case SliceType.Pen_Entrance:
				return Pen.CreateEntrance(coverage, previousTraversability);
			case SliceType.Pen_Exit:
				return Pen.CreateExit (coverage, previousTraversability);
			case SliceType.Pen_Interior:
				return Pen.CreateInterior(coverage, previousTraversability);
			case SliceType.Pen_Interior_Blank:
				return Pen.CreateInteriorBlank(coverage, previousTraversability);
			case SliceType.Field_Blank:
				return Field.CreateBlank(coverage, previousTraversability);
			case SliceType.Field_Foliage:
				return Field.CreateFilled(coverage, previousTraversability, true);
			case SliceType.Field_Foliage_NoLargeObjects:
				return Field.CreateFilled(coverage, previousTraversability, false);
			case SliceType.Field_Herd:
				return Herd.CreateField(coverage, previousTraversability);
			case SliceType.Ride_Blank:
				return Ride.CreateBlank(coverage, previousTraversability);
			case SliceType.Ride_Track:
				return Road.CreateTrackRoad(coverage, previousTraversability);
			case SliceType.Ride_Hut_Master:
				return Ride.CreateHut(coverage, previousTraversability, true);
			case SliceType.Ride_Hut:
				return Ride.CreateHut(coverage, previousTraversability, false);
			case SliceType.Tutorial_CenterPath:
				return Tutorial.CreateCenterPath(coverage);
			case SliceType.Tutorial_SecondPath:
				return Tutorial.CreateSecondPath(coverage);
			case SliceType.Tutorial_SecondPath_Exit:
				return Tutorial.CreateSecondPathExit(coverage);
			case SliceType.Tutorial_SecondPath_Blockage:
				return Tutorial.CreateSecondPathBlockage(coverage);
			case SliceType.Tutorial_SecondPath_Zombie:
				return Tutorial.CreateSecondPathZombie(coverage);
			case SliceType.Tutorial_FirstKink:
				return Tutorial.CreateFirstKink (coverage);
			case SliceType.Tutorial_FirstKink_Pre:
				return Tutorial.CreateFirstKinkPre (coverage);
			case SliceType.Tutorial_FirstKink_Post:
				return Tutorial.CreateFirstKinkPost (coverage);
			case SliceType.Tutorial_SecondKink:
				return Tutorial.CreateSecondKink (coverage);
			case SliceType.Tutorial_SecondKink_Pre:
				return Tutorial.CreateSecondKinkPre (coverage);
			case SliceType.Tutorial_SecondKink_Post:
				return Tutorial.CreateSecondKinkPost (coverage);
			case SliceType.Tutorial_FirstPath:
				return Tutorial.CreateFirstPath (coverage);
			case SliceType.Tutorial_FirstPath_Pistol:
				return Tutorial.CreateFirstPathPistol (coverage);
			case SliceType.Tutorial_Blank:
				return Tutorial.CreateBlank (coverage, previousTraversability);
			case SliceType.Tutorial_Sparse:
				return Tutorial.CreateSparse (coverage, previousTraversability);
			case SliceType.Tutorial_Sparse_Zombies:
				return Tutorial.CreateSparseZombies (coverage, previousTraversability);
				
			case SliceType.Clearing:
				return Clearing.CreateClearing(coverage, previousTraversability);
				
			default:
				return Jungle.CreateBlank(coverage, previousTraversability);
			}
		}

		public MapGenerator.Zone MakeNextZone(int coverage)
		{
			lastZoneType = zoneType;

			float r = Random.Range(0f, 1f);
			
			// Each regular zone picks one of the other three with equal odds, since
			// Random.Range(0, 3) gives 0, 1 or 2, so a regular zone never follows itself. The
			// tutorial always leads into a jungle, and the starting clearing, through the default
			// branch, leads into any of the four.
			switch (zoneType)
			{
			case ZoneType.Jungle:
				switch (Random.Range(0, 3))
				{
				case 0:
					return PenZone();
				case 1:
					return FieldZone();
				default:
					return RideZone();
				}
			case ZoneType.Pen:
				switch (Random.Range(0, 3))
				{
				case 0:
					return JungleZone();
				case 1:
					return FieldZone();
				default:
					return RideZone();
				}
			case ZoneType.Field:
				switch (Random.Range(0, 3))
				{
				case 0:
					return JungleZone();
				case 1:
					return PenZone();
				default:
					return RideZone();
				}
			case ZoneType.Ride:
				switch (Random.Range(0, 3))
				{
				case 0:
					return JungleZone();
				case 1:
					return PenZone();
				default:
					return FieldZone();
				}
			case ZoneType.Tutorial:
				return JungleZone();
			default:
				switch (Random.Range(0, 4))
				{
				case 0:
					return JungleZone();
				case 1:
					return PenZone();
				case 2:
					return FieldZone();
				default:
					return RideZone();
				}
			}
		}
	}
}
