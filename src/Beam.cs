using UnityEngine;

/// <summary>
/// Draws line renderers between two points that fade out; the object is destroyed when the longest
/// fade ends.
/// </summary>
public class Beam : MonoBehaviour
{
	[System.Serializable]
	public class BeamLine
	{
		public bool startSkinny = true;
		
		public int minLevel; //the min "level" this beam corresponds to
		public int maxLevel; //max "level" this beam corresponds to
		
		public LineRenderer lineRenderer; //the line renderer corresponding to this beam
		public int numPoints; //the number of points in this linerender, including source and dest
		public BeamType beamType; //the type of beam
		public float beamParameter; //a number used for different beam types
		public float beamPeriod; //for periodic beams, the "period" of the beam
		public float beamMagnitude; //the magnitude of the beam
		public float beamChangeRate; //how the beamParameter changes when we update points
		public float beamUpdateFrequency; //how often to update points in seconds
		public Color startColor; //the start color for this linerender
		public Color endColor; //the end color for this linerender
		public float startWidth; //the start width for this linerender
		public float endWidth; //the end width for this linerender
		public float fadeDuration; //how long to fade
		private float fadeSpeed; //how fast we should lose alpha
		private float nextUpdate; //next time we should update points
		private bool skip; //whethee or not to skip this linerender
		
		public void SetFadeSpeed(float fs) {fadeSpeed = fs;}
		public float FadeSpeed() {return fadeSpeed;}
		public void SetNextUpdate(float nu) {nextUpdate = nu;}
		public float NextUpdate() {return nextUpdate;}
		public void SetSkip(bool val) {skip = val;}
		public bool Skip() {return skip;}
	}
	
	public enum BeamType{
		STRAIGHT, VSIN, HSIN, NOISE, SPIRAL
	}
	
	public BeamLine[] beamLines;
	public bool followPlayer;
	
	private Vector3 startPos, endPos;
	private float offset; //a random offset so not all the beams match up if they are at different points in time
	
	//basis vectors with respect to start pos and dest pos
	private Vector3 horizontalBasis; //perpendicular to straight ahead
	
	//if we are following the player
	private Vector3 startOffset;
	private Vector3 startP0, startP1;
	
	/// <summary>
	/// Values under 2 become 2, because a line needs both of its ends.
	/// </summary>
	public void SetNumPoints(int numPoints)
	{
		for(int i = 0; i < beamLines.Length; i++)
		{
			beamLines[i].numPoints = numPoints < 2 ? 2 : numPoints;
		}
	}
	
	public void MulNumPoints(float mul)
	{
		for(int i = 0; i < beamLines.Length; i++)
		{
			// Truncates toward zero, so 10 points times 2.5 gives 25.
			int numPoints = (int) (beamLines[i].numPoints * mul);
			beamLines[i].numPoints = numPoints < 2 ? 2 : numPoints;
		}
	}
	
	/// <summary>
	/// Lines whose level range excludes level lose their renderer and are skipped from then on.
	/// </summary>
	public void Init(Vector3 p0, Vector3 p1, int level = 0)
	{
		Debug.Log("init beam");
		startPos = p0;
		endPos = p1;
		
		if(followPlayer)
		{
			MainPlayer player = MainPlayer.Instance;
			if(player != null)
			{
				// The player's position is recorded here so that later movement shifts only the
				// start point.
				startOffset = player.transform.position;
				startP0 = p0;
				startP1 = p1;
			}
			else
			{
				followPlayer = false;
			}
		}
		
		float maxFadeTime = 0;
		// A phase offset in 0..1, so beams created together do not wave in step.
		offset = Random.Range(0, 1.0f);
		// The sideways axis is zero for a vertical beam, so horizontal waves vanish on it.
		horizontalBasis = Vector3.Cross(Vector3.up, p1 - p0).normalized;
		
		//init line renderers
		for(int i = 0; i < beamLines.Length; i++)
		{
			BeamLine bl = beamLines[i];
			if(bl.minLevel > level || bl.maxLevel < level)
			{
				bl.SetSkip(true);
				Destroy(bl.lineRenderer);
				continue;
			}
			bl.SetSkip(false);
			
			// Chosen so the brighter end reaches zero alpha after fadeDuration; an alpha of 1 over
			// 0.5 s loses 2 per second.
			bl.SetFadeSpeed(Mathf.Max(bl.startColor.a, bl.endColor.a) / bl.fadeDuration);
			maxFadeTime = Mathf.Max(maxFadeTime, bl.fadeDuration);
			
			LineRenderer lr = bl.lineRenderer;
			lr.SetColors(bl.startColor, bl.endColor);
			lr.SetWidth(bl.startWidth, bl.endWidth);
			int numPoints = Mathf.Max(2, bl.numPoints);
			lr.SetVertexCount(numPoints);
			bl.numPoints = numPoints;
			
			bl.SetNextUpdate(Time.time + bl.beamUpdateFrequency);
			
			//set points
			SetPoints(bl);
		}
		
		//set destroy
		Destroy(gameObject, maxFadeTime);
	}
	
	//set the points at the current beamParameter
	private void SetPoints(BeamLine bl)
	{
		if(bl.Skip())
		{
			return;
		}
		
		LineRenderer lr = bl.lineRenderer;
		int numPoints = bl.numPoints;
		for(int i = 0; i < numPoints; i++)
		{
			// t runs from 0 to 1 along the line; with 5 points it is 0, 0.25, 0.5, 0.75, 1.
			float t = ((float) i) / (numPoints - 1);
			Vector3 v = Vector3.Lerp(startPos, endPos, t);
			switch(bl.beamType)
			{
			case BeamType.HSIN:
				// startSkinny ramps the amplitude over the first fifth of the beam, so the wave
				// leaves the source point with zero width.
				v += (bl.beamMagnitude * (bl.startSkinny ? Mathf.Min(1, t * 5) : 1)) * Mathf.Sin((t + offset + bl.beamParameter) * bl.beamPeriod * 2 * Mathf.PI) * horizontalBasis;
				break;
			case BeamType.VSIN:
				v += (bl.beamMagnitude * (bl.startSkinny ? Mathf.Min(1, t * 5) : 1)) * Mathf.Sin((t + offset + bl.beamParameter) * bl.beamPeriod * 2 * Mathf.PI) * Vector3.up;
				break;
			case BeamType.NOISE:
				// Noise is redrawn at random on every point update.
				v += Random.Range(-bl.beamMagnitude, bl.beamMagnitude) * (bl.startSkinny ? t : 1) * horizontalBasis;
				break;
			case BeamType.SPIRAL:
				// Sine upward plus cosine sideways traces a circle of radius beamMagnitude.
				v += (bl.beamMagnitude * (bl.startSkinny ? Mathf.Min(1, t * 5) : 1)) * Mathf.Sin((t + offset + bl.beamParameter) * bl.beamPeriod * 2 * Mathf.PI) * Vector3.up;
				v += (bl.beamMagnitude * (bl.startSkinny ? Mathf.Min(1, t * 5) : 1)) * Mathf.Cos((t + offset + bl.beamParameter) * bl.beamPeriod * 2 * Mathf.PI) * horizontalBasis;
				break;
			}
			lr.SetPosition(i, v);
		}
	}
	
	void Update ()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		if(followPlayer)
		{
			MainPlayer player = MainPlayer.Instance;
			if(player != null)
			{
				// Only the start point follows the player, and it shows only on the next point
				// update.
				Vector3 diff = player.transform.position - startOffset;
				startPos = startP0 + diff;
			}
		}
		for(int i = 0; i < beamLines.Length; i++)
		{
			BeamLine bl = beamLines[i];
			if(bl.Skip())
			{
				continue;
			}
			
			//fade
			LineRenderer lr = bl.lineRenderer;
			// Alpha is taken from the stored colors, so the fade builds up across frames.
			Color c1 = new Color(bl.startColor.r, bl.startColor.g, bl.startColor.b, bl.startColor.a - Time.deltaTime * bl.FadeSpeed());
			Color c2 = new Color(bl.endColor.r, bl.endColor.g, bl.endColor.b, bl.endColor.a - Time.deltaTime * bl.FadeSpeed());
			lr.SetColors(c1, c2);
			bl.startColor = c1;
			bl.endColor = c2;
			
			//beam change
			if(bl.beamType != BeamType.STRAIGHT && bl.beamChangeRate != 0 && Time.time >= bl.NextUpdate())
			{
				// Advances beamChangeRate per second of update interval.
				bl.beamParameter += bl.beamUpdateFrequency * bl.beamChangeRate;
				SetPoints(bl);
				bl.SetNextUpdate(Time.time + bl.beamUpdateFrequency);
			}
		}
	}
}
