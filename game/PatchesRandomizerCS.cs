/*
 * Recycles a fixed set of patch objects into an endless road. Two patches are laid end to end as
 * current and next, and the rest are parked far off at (7000, -5000, 0). Once this object's x
 * passes the end of the current patch, Update parks that patch, promotes the next one and lays a
 * new patch after it. Laying a patch shows its mesh, resets its random parts, refills it through
 * ElementsGeneratorCS and sets the wire renderers from the rubber flag.
 */
using UnityEngine;

public class PatchesRandomizerCS : MonoBehaviour
{
	public GameObject[] patches;
	public float fPatchLength = 1000f;

	private ElementsGeneratorCS hElementsGeneratorCS;
	private GameObject goCurrentPatch;
	private GameObject goNextPatch;

	void Start ()
	{
		hElementsGeneratorCS = GetComponent<ElementsGeneratorCS>();
		goCurrentPatch = patches[0];
		// The position is read before parking, because the loop also moves patches[0] away.
		Vector3 pos = goCurrentPatch.transform.position;
		foreach (GameObject g in patches)
			ParkPatch(g);
		LayPatch(goCurrentPatch, pos, transform.position.x + 300f);
		LayNextPatch();
	}

	void Update ()
	{
		// With the current patch at x 0 and a length of 1000, the switch happens once this
		// object's x reaches 1000.
		if (transform.position.x < goCurrentPatch.transform.position.x + fPatchLength)
			return;
		ParkPatch(goCurrentPatch);
		goCurrentPatch = goNextPatch;
		LayNextPatch();
	}

	void ParkPatch (GameObject g)
	{
		g.transform.position = new Vector3(7000, -5000, 0);
		PatchMeshRender pm = g.GetComponent<PatchMeshRender>();
		if (pm)
			pm.DisableCurrentPatch(true);
	}

	void LayNextPatch ()
	{
		// An offset of 1 to Length − 1, taken modulo Length, skips the current index. With 4
		// patches, current index 2 and offset 3, the result is index 1.
		goNextPatch = patches[(System.Array.IndexOf(patches, goCurrentPatch) + Random.Range(1, patches.Length)) % patches.Length];
		LayPatch(goNextPatch, goCurrentPatch.transform.position + new Vector3(fPatchLength, 0, 0), float.MinValue);
	}

	void LayPatch (GameObject g, Vector3 pos, float fFromX)
	{
		// The patch is moved before generateElements, because element positions are computed from
		// the patch's position.
		g.transform.position = pos;
		PatchMeshRender pm = g.GetComponent<PatchMeshRender>();
		if (pm)
			pm.DisableCurrentPatch(false);
		ResetParts(g.transform);
		hElementsGeneratorCS.generateElements(g, fFromX);
		SetWiresAndElectricians(g.transform, false);
	}

	void ResetParts (Transform t)
	{
		WaterFall_Shader w = t.GetComponent<WaterFall_Shader>();
		if (w)
			w.WaterFallEffect();
		Random_set_Position r = t.GetComponent<Random_set_Position>();
		if (r)
			r.ChangeRandomPosition();
		foreach (Transform child in t)
			ResetParts(child);
	}

	/// <summary>
	/// A wire shows its first child's renderer only while Wireinto_RubberActive is set. An
	/// electrician animates only when bPlay is set, it is active and it has an Animator. The
	/// children of every node are searched too.
	/// </summary>
	void SetWiresAndElectricians (Transform t, bool bPlay)
	{
		Random_set_Position r = t.GetComponent<Random_set_Position>();
		if (r && r.Obstacle == Random_set_Position.Obstacles.Electric_Wire)
		{
			if (t.childCount > 0 && t.GetChild(0).renderer)
				t.GetChild(0).renderer.enabled = PowerupsMainControllerCS.Wireinto_RubberActive;
		}
		else if (r && bPlay && r.gameObject.activeInHierarchy && r.GetComponent<Animator>())
			r.PlayAnimOnElectrician();
		foreach (Transform child in t)
			SetWiresAndElectricians(child, bPlay);
	}

	public void activeAnimationOfElectricWire_Electrician (GameObject current, GameObject next, bool bPlay)
	{
		SetWiresAndElectricians(current.transform, bPlay);
		SetWiresAndElectricians(next.transform, bPlay);
	}

	public GameObject getCurrentPatch ()
	{
		return goCurrentPatch;
	}

	public GameObject getNextPatch ()
	{
		return goNextPatch;
	}
}
