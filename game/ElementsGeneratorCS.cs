/*
 * Fills a road patch with obstacles and collectibles laid out in 100-unit slots along x.
 * PatchesRandomizerCS calls generateElements whenever it lays a patch, and placedElements
 * remembers what was spawned for each patch, so the next call for that patch destroys the old
 * objects first. An obstacle drawn by frequency goes in an odd slot whose half-index is among the
 * random numbers. Every other slot gets a power-up, a gift or a row of five peanuts in a random
 * lane.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementsGeneratorCS : MonoBehaviour
{
	public enum ElementType
	{
		SingleLaneObstacle,
		MultiLaneObstacle
	}

	public GameObject[] obstacles;
	public GameObject peanut;
	public GameObject gift;
	public GameObject[] powerups;

	/// <summary>
	/// Slot width along x. With fPatchLength at 1000, a patch holds (int)(1000 / 100) = 10 slots,
	/// centred at patch x + 50, + 150, up to + 950.
	/// </summary>
	private const float fSlotLength = 100f;
	private ControllerScriptCS hControllerScriptCS;
	private PatchesRandomizerCS hPatchesRandomizerCS;
	/// <summary>
	/// Keyed by patch object; an entry is replaced on each refill and never removed.
	/// </summary>
	private Dictionary<GameObject, List<GameObject>> placedElements = new Dictionary<GameObject, List<GameObject>>();

	void Awake ()
	{
		hControllerScriptCS = GetComponent<ControllerScriptCS>();
		hPatchesRandomizerCS = GetComponent<PatchesRandomizerCS>();
	}

	public void generateElements (GameObject patch, float fFromX)
	{
		List<GameObject> list;
		// A broken crate is destroyed rather than deactivated, so the null check skips objects
		// that are already gone.
		if (placedElements.TryGetValue(patch, out list))
			foreach (GameObject g in list)
				if (g)
					Destroy(g);
		placedElements[patch] = new List<GameObject>();

		int iSlots = (int)(hPatchesRandomizerCS.fPatchLength / fSlotLength);
		int[] obstacleSlots = CommonFunction.getRandomNumberFromRange(iSlots / 2, iSlots / 3);
		for (int i = 0; i < iSlots; i++)
		{
			float x = patch.transform.position.x + (i + 0.5f) * fSlotLength;
			// A slot whose centre lies behind fFromX stays empty. The first patch passes a point
			// 300 units ahead of the player, and later patches pass float.MinValue, which fills
			// every slot.
			if (x < fFromX)
				continue;
			// Only odd slots can hold obstacles. Slot 7 gets one when 3 is in obstacleSlots, and
			// that slot then gets no collectible.
			if (i % 2 == 1 && System.Array.IndexOf(obstacleSlots, i / 2) >= 0)
			{
				ObstacleScriptCS obstacle = Place(PickObstacle(), patch, x, getLaneZ(0)).GetComponent<ObstacleScriptCS>();
				if (obstacle.obstacleAreaType == ElementType.SingleLaneObstacle)
					obstacle.transform.position += new Vector3(0, 0, obstacle.getDisplacement(hControllerScriptCS.fLaneWidth));
				obstacle.transform.position += obstacle.getVector3();
				obstacle.transform.eulerAngles = obstacle.getRotation();
				obstacle.InitObstacle();
				continue;
			}
			// The integer Random.Range excludes its top value. iKind 0 (1 in 12) gives a random
			// power-up, 1 gives the gift, and 2 to 11 give peanuts at x − 40 to x + 40. The lane
			// is −1, 0 or 1.
			int iKind = Random.Range(0, 12);
			float z = getLaneZ(Random.Range(-1, 2));
			if (iKind < 2)
				PlaceCollectible(iKind == 0 ? powerups[Random.Range(0, powerups.Length)] : gift, patch, x, z);
			else
				for (int k = -2; k <= 2; k++)
					PlaceCollectible(peanut, patch, x + k * 20f, z);
		}
	}

	float getLaneZ (int iLane)
	{
		return hControllerScriptCS.getLaneZ(iLane);
	}

	/// <summary>
	/// This is a weighted pick. With frequencies 3 and 1, r of 0 to 2 picks the first and r of 3
	/// picks the second. If every frequency is zero, r stays 0, the loop returns nothing, and the
	/// uniform pick at the end is used.
	/// </summary>
	GameObject PickObstacle ()
	{
		int iTotal = 0;
		foreach (GameObject g in obstacles)
			iTotal += g.GetComponent<ObstacleScriptCS>().frequency;
		int r = Random.Range(0, iTotal);
		foreach (GameObject g in obstacles)
			if ((r -= g.GetComponent<ObstacleScriptCS>().frequency) < 0)
				return g;
		return obstacles[Random.Range(0, obstacles.Length)];
	}

	void PlaceCollectible (GameObject template, GameObject patch, float x, float z)
	{
		Place(template, patch, x, z).GetComponent<RotateCollectibles>().SetRotateAnimationEnable(true);
	}

	/// <summary>
	/// The copy's y keeps the template's own height above the patch. The list for the patch must
	/// already exist, and generateElements creates it before any Place call.
	/// </summary>
	GameObject Place (GameObject template, GameObject patch, float x, float z)
	{
		GameObject g = Instantiate(template) as GameObject;
		g.SetActive(true);
		g.transform.parent = patch.transform;
		g.transform.position = new Vector3(x, patch.transform.position.y + template.transform.position.y, z);
		placedElements[patch].Add(g);
		return g;
	}
}
