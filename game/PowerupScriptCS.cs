/*
 * Hands a collectible to PowerupsMainControllerCS and then deactivates it. Collection happens on a
 * trigger from layer 17 or PlayerSidesCollider, or, for currency only, by attraction. While the
 * scooter is active and the item is within getScooterRadius, it moves toward the player at 600
 * units per second and is collected within 1 unit. RenderOffParticle stops and hides the peanut
 * particle objects it finds by scene path.
 */
using UnityEngine;

public class PowerupScriptCS : MonoBehaviour
{
	private static string[] sParticlePaths = {"Player/ParticlesGroup/PeanutParticle",
		"Player/PlayerRotation/PlayerMesh/Prisoner(MecAnim)/root_cjnt/spin01_sjnt/spin02_sjnt/chest_sjnt/PeanutParticle"};

	private PowerupsMainControllerCS hPowerupsMainControllerCS;
	private RotateCollectibles hRotateCollectibles;
	private Transform tPlayer;
	/// <summary>
	/// Once set, the item keeps homing even after the scooter ends or the player leaves the radius.
	/// </summary>
	private bool bAttracted;

	void Start ()
	{
		GameObject player = GameObject.Find("Player");
		tPlayer = player.transform;
		hPowerupsMainControllerCS = player.GetComponent<PowerupsMainControllerCS>();
		hRotateCollectibles = GetComponent<RotateCollectibles>();
	}

	void Update ()
	{
		if (hRotateCollectibles.powerupType != PowerupsMainControllerCS.PowerUps.Currency || (!bAttracted
			&& (!PowerupsMainControllerCS.ScooterAnimationActive || Vector3.Distance(tPlayer.position, transform.position) > hPowerupsMainControllerCS.getScooterRadius())))
			return;
		bAttracted = true;
		transform.position = Vector3.MoveTowards(transform.position, tPlayer.position, 600f * Time.deltaTime);
		if (Vector3.Distance(tPlayer.position, transform.position) < 1f)
			Collect();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == 17 || other.name == "PlayerSidesCollider")
			Collect();
	}

	void Collect ()
	{
		hPowerupsMainControllerCS.collectedPowerup((int)hRotateCollectibles.powerupType);
		if (hRotateCollectibles.powerupType == PowerupsMainControllerCS.PowerUps.Currency)
			PowerupsMainControllerCS.GeneratePeanutParticle();
		gameObject.SetActive(false);
	}

	public static void RenderOffParticle ()
	{
		foreach (string path in sParticlePaths)
		{
			GameObject g = GameObject.Find(path);
			if (g)
			{
				g.GetComponent<ParticleSystem>().Stop();
				g.renderer.enabled = false;
			}
		}
	}
}
