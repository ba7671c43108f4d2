/*
 * Draws short-lived rain streaks as two-point line renderers scattered over a box around this
 * object, with a ring of splash particles where each streak lands, and scales audio volume with
 * the rain rate while it ramps. A static instance set in Start lets StartRaining and StopRaining
 * set a target rate. Update eases the live rate toward that target and spawns whole drops from a
 * fractional accumulator. It fades active drops and recycles faded ones through an inactive pool,
 * which is destroyed once rain has fully stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class RainEffect : MonoBehaviour
{
	/// <summary>
	/// Ramp in drops per second, per second, while rain starts; stopping uses a faster 150.
	/// </summary>
	private const float dpsChangeRate = 50.0f;
	
	public Vector3 range;
	public float dropsPerSecond;
	public float dropTTL;
	public Color dropColor;
	public Color splashColor;
	public GameObject dropPrefab;
	public LayerMask splashCollidesWith;
	
	protected class Raindrop
	{
		public GameObject go;
		public LineRenderer lr;
		public float alpha;
		
		public Raindrop(GameObject prefab)
		{
			this.go = GameObject.Instantiate(prefab) as GameObject;
			this.lr = go.GetComponent<LineRenderer>();
			this.lr.SetVertexCount(2);
		}
	}
	
	private List<Raindrop> activeDrops;
	private List<Raindrop> inactiveDrops;
	private float dps = 0.0f, dpsTarget;
	private bool isRaining = false;
	
	private float makeDrops = 0;
	private float dropFadeRate;
	private Color clearColor;
	
	private static RainEffect instance;
	void Start()
	{
		// Each halving applies on its own, so a low-quality run on that platform spawns a quarter:
		// 200 becomes 50.
		if(GameData.platform == Platform.AMAZON_TV)
		{
			dropsPerSecond /= 2.0f;
		}
		if(GameData.lowQualityMode == 1)
		{
			dropsPerSecond /= 2.0f;
		}
		instance = this;
		activeDrops = new List<Raindrop>();
		inactiveDrops = new List<Raindrop>();
		// Alpha falls by this much per second, so with dropTTL 0.5 a drop fades out in 0.5
		// seconds.
		dropFadeRate = 1.0f / dropTTL;
		clearColor = new Color(dropColor.r, dropColor.g, dropColor.b, 0.0f);
		// Must come after instance is set, because StopRaining reaches the component through it.
		StopRaining();
		this.audio.volume = 0;
	}
	
	void Update()
	{
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		
		dps = Mathf.MoveTowards(dps, dpsTarget, (dpsTarget == 0 ? 150 : dpsChangeRate) * Time.deltaTime);
		// Carries fractional drops between frames. At 30 drops per second and 0.016 s frames it
		// gains 0.48 a frame, so one drop spawns about every third frame; the spawn loop subtracts
		// one per drop and keeps the remainder.
		makeDrops += dps * Time.deltaTime;
		
		if(dps != dpsTarget)
		{
			this.audio.volume = (dps / dropsPerSecond);
		}
		if(dps == 0 && dpsTarget == 0)
		{
			foreach(Raindrop drop in inactiveDrops)
			{
				Destroy(drop.go);
			}
			inactiveDrops.Clear();
		}
		// Faded drops are collected here and moved after the loop, since changing activeDrops
		// inside its own foreach would throw.
		List<Raindrop> toMove = new List<Raindrop>();
		foreach(Raindrop drop in activeDrops)
		{
			drop.alpha -= dropFadeRate * Time.deltaTime;
			if(drop.alpha <= 0)
			{
				drop.go.SetActive(false);
				toMove.Add(drop);
			}
			else
			{
				Color color = Color.Lerp(dropColor, clearColor, 1.0f - drop.alpha);
				drop.lr.SetColors(color, color);
			}
		}
		foreach(Raindrop drop in toMove)
		{
			activeDrops.Remove(drop);
			inactiveDrops.Add(drop);
		}
		for(int i = 0; i < (int) makeDrops; ++i)
		{
			Raindrop drop = null;
			if(inactiveDrops.Count > 0)
			{
				drop = inactiveDrops[0];
				inactiveDrops.Remove(drop);
			}
			else
			{
				drop = new Raindrop(dropPrefab);
			}
			Vector3 start = transform.position + new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z)) + Vector3.up * 20.0f;
			Vector3 end = start + Vector3.down * 15.0f;
			// RaycastAll returns hits in no set order, so the nearest hit within 25 units is found
			// by hand; with no hit the streak ends 15 units below its start.
			float closestDistance = 25.0f;
			RaycastHit[] hits = Physics.RaycastAll(start, Vector3.down, 25.0f, splashCollidesWith);
			for(int j = 0; j < hits.Length; ++j)
			{
				if(hits[j].distance < closestDistance)
				{
					closestDistance = hits[j].distance;
					end = hits[j].point;
				}
			}
			drop.go.SetActive(true);
			drop.lr.SetColors(dropColor, dropColor);
			drop.lr.SetPosition(0, start);
			drop.lr.SetPosition(1, end);
			Vector3 splashMoveBase = 0.5f * Vector3.right + Vector3.up;
			// Six splashes at 60 degree steps, each velocity being (0.5, 1, 0) turned about the
			// vertical axis.
			for(int j = 0; j < 6; ++j)
			{
				particleSystem.Emit(end, Quaternion.Euler(0.0f, j * (1.0f / 6.0f) * 360.0f, 0.0f) * splashMoveBase, 0.1f, 0.7f, splashColor);
			}
			drop.alpha = 1;
			
			makeDrops--;
			
			activeDrops.Add(drop);
		}
	}
	
	public static void StartRaining()
	{
		instance.dps = 0;
		instance.dpsTarget = instance.dropsPerSecond;
	}
	
	public static void StopRaining()
	{
		instance.dpsTarget = 0;
	}
}
