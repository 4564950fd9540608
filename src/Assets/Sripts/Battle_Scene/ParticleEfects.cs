/*
 * Keeps ready-made pools of long-range and short-range cannonballs and a list of gold pickups. It
 * also exposes the explosion, splash and fire prefabs through static fields so other scripts can
 * reach them without holding a reference. Awake fills each ball pool with 50 instances parented
 * under Pool. The getters hand out the first inactive item and switch it on; the ball pools grow
 * when every ball is already in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleEfects : MonoBehaviour {

	public Transform Explosion;
	/// <summary>
	/// The static copies are assigned in Awake, so they stay unassigned until this component has
	/// awoken.
	/// </summary>
	public static Transform EXPLOSION;
	public Transform WaterSplash;
	public static Transform WATERSPLASH;
	public Transform Fire;
	public static Transform FIRE;
	public Transform Pool;

	public GameObject BallLongRange;
	public List<GameObject> LongRangeBalls;
	
	public GameObject BallShortRange;
	public List<GameObject> ShortRangeBalls;
	
	public List<GameObject> GoldsToGet;

	void Awake()
	{
		EXPLOSION = Explosion;
		WATERSPLASH = WaterSplash;
		FIRE = Fire;
		
		// Building fifty instances up front means the first fifty shots in flight at once need no
		// Instantiate call.
		LongRangeBalls = new List<GameObject>();
		for(int i=0;i<50;i++)
		{
			GameObject newBall = Instantiate(BallLongRange) as GameObject;
			newBall.transform.parent = Pool;
			LongRangeBalls.Add(newBall);
		}
		
		ShortRangeBalls = new List<GameObject>();
		for(int i=0;i<50;i++)
		{
			GameObject newBall = Instantiate(BallShortRange) as GameObject;
			newBall.transform.parent = Pool;
			ShortRangeBalls.Add(newBall);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// The ball is detached from Pool so it moves in world space. When every ball is active, a new
	/// instance is created, stored and returned, so the list only ever grows.
	/// </summary>
	public GameObject GetLongRangeBall()
	{
		foreach(GameObject go in LongRangeBalls)
		{
			if(!go.activeSelf)
			{
				go.SetActive(true);
				go.transform.parent = null;
				return go;
			}
		}
		GameObject newGo = Instantiate(BallLongRange) as GameObject;
		LongRangeBalls.Add(newGo);
		newGo.SetActive(true);
		return newGo;
	}
	
	public GameObject GetShortRangeBall()
	{
		foreach(GameObject go in ShortRangeBalls)
		{
			if(!go.activeSelf)
			{
				go.SetActive(true);
				go.transform.parent = null;
				return go;
			}
		}
		GameObject newGo = Instantiate(BallShortRange) as GameObject;
		ShortRangeBalls.Add(newGo);
		newGo.SetActive(true);
		return newGo;
	}
	
	/// <summary>
	/// Unlike the ball getters, this never creates anything: it returns null when every entry is
	/// active, and the returned object keeps its parent.
	/// </summary>
	public GameObject GetGoldToGet()
	{
		foreach(GameObject go in GoldsToGet)
		{
			if(!go.activeSelf)
			{
				go.SetActive(true);
				return go;
			}
		}
		return null;
	}
}
