/*
 * Ends the run when the front collider hits an object carrying Random_set_Position or
 * ObstacleScriptCS. Nothing happens for FallDownObject tags, under a shield, before start or after
 * game over. A BreakableObject is smashed instead while ducking or on the scooter. An electric
 * wire is harmless while rubber shoes are active.
 */
using UnityEngine;

public class PlayerFrontColliderScriptCS : MonoBehaviour
{
	public static bool testCollider = true;
	/// <summary>
	/// This field is static and survives a reload, so Start clears it.
	/// </summary>
	public static bool CollisionWithObstacle;

	private InGameScriptCS hInGameScriptCS;
	private ControllerScriptCS hControllerScriptCS;

	void Start ()
	{
		CollisionWithObstacle = false;
		GameObject player = GameObject.Find("Player");
		hInGameScriptCS = player.GetComponent<InGameScriptCS>();
		hControllerScriptCS = player.GetComponent<ControllerScriptCS>();
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject g = collision.gameObject;
		Random_set_Position wire = g.GetComponent<Random_set_Position>();
		if (g.tag == "FallDownObject" || (!wire && !g.GetComponent<ObstacleScriptCS>()) || PowerupsMainControllerCS.ShieldEnable
			|| !hInGameScriptCS.IsGameStarted() || hInGameScriptCS.IsGameOver())
			return;
		if (g.tag == "BreakableObject" && (hControllerScriptCS.isDucking() || PowerupsMainControllerCS.ScooterAnimationActive))
		{
			SoundController.Instance.CrateBreakSoundPlay();
			Destroy(g);
		}
		else if (!(wire && wire.Obstacle == Random_set_Position.Obstacles.Electric_Wire && PowerupsMainControllerCS.RubberShoesPowerActive))
		{
			SoundController.Instance.ObstacleCollisionPlay();
			CollisionWithObstacle = true;
			hInGameScriptCS.GameOver();
		}
	}
}
