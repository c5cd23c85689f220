/*
 * Keeps CollideWithSideCollider true from enter through stay until exit of contact with a
 * FallDownObject-tagged object. On entering that contact it can start ControllerScriptCS.FallDown,
 * after hiding particles through PowerupScriptCS.RenderOffParticle. This needs no shield and the
 * Cartoon_Track level.
 */
using UnityEngine;

public class PlayerSidesColliderScriptCS : MonoBehaviour
{
	public bool CollideWithSideCollider;

	private ControllerScriptCS hControllerScriptCS;
	private PlayerFallingFirstColliderCS hPlayerFallingFirstColliderCS;
	private LevelSelection levelselectionCS;

	void Start ()
	{
		hControllerScriptCS = GameObject.Find("Player").GetComponent<ControllerScriptCS>();
		levelselectionCS = GameObject.Find("Player").GetComponent<LevelSelection>();
		hPlayerFallingFirstColliderCS = GameObject.Find("PlayerFallingFirstCollider").GetComponent<PlayerFallingFirstColliderCS>();
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag != "FallDownObject")
			return;
		CollideWithSideCollider = true;
		// The falling-first collider must already report contact when the side contact begins. If
		// that contact starts later, this method triggers no fall.
		if (hPlayerFallingFirstColliderCS.CollideWithFallingFirstObject && !PowerupsMainControllerCS.ShieldEnable
			&& levelselectionCS.levelSelected() == LevelSelection.levelName.Cartoon_Track)
		{
			PowerupScriptCS.RenderOffParticle();
			StartCoroutine(hControllerScriptCS.FallDown());
		}
	}

	void OnCollisionStay (Collision collision)
	{
		if (collision.gameObject.tag == "FallDownObject")
			CollideWithSideCollider = true;
	}

	void OnCollisionExit (Collision collision)
	{
		if (collision.gameObject.tag == "FallDownObject")
			CollideWithSideCollider = false;
	}
}
