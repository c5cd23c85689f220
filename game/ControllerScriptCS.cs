/*
 * Moves the player each frame. While the game is started, not over, not paused and not falling, a
 * swipe picks a lane, a jump or a duck; x advances at fSpeed, z eases toward the lane, and y
 * follows the jump arc. The three player colliders are found by name in Start and moved every
 * frame to their starting offsets, with the front one halved and lowered while ducking. FallDown
 * is a coroutine that sinks the player for a second and then ends the game. Start resets the
 * statics fallD and gameTimeplay.
 */
using UnityEngine;
using System.Collections;

public class ControllerScriptCS : MonoBehaviour
{
	public static bool fallD;
	public static float gameTimeplay;

	public float fSpeed = 200f;
	public float fLaneWidth = 33f;
	public GameObject Scooter;
	public GameObject Shoes;
	public particleManager hParticleManager;
	[HideInInspector]
	public int iLanePosition;

	private InGameScriptCS hInGameScriptCS;
	private SwipeControlsCS hSwipeControlsCS;
	private LevelSelection levelselectionCS;
	private PlayerFallingFirstColliderCS hPlayerFallingFirstColliderCS;
	/// <summary>
	/// Index 0 is the front collider, the only one Duck resizes. Then come the sides and the
	/// falling-first collider, in that order.
	/// </summary>
	private Transform[] tColliders = new Transform[3];
	private Vector3[] vColliderOffsets = new Vector3[3];
	private Vector3 vFrontScale;
	private Vector3 vDuckOffset;
	private float fGroundY;
	private float fCenterZ;
	/// <summary>
	/// -1 means no jump is under way.
	/// </summary>
	private float fJumpTime = -1f;
	private float fDuckTime;
	private const float fJumpHeight = 35f;
	private const float fJumpDuration = 0.7f;

	void Awake ()
	{
		// Taken in Awake from the start position, before Start or Update moves anything.
		fGroundY = transform.position.y;
		fCenterZ = transform.position.z;
	}

	void Start ()
	{
		fallD = false;
		gameTimeplay = 0;
		hInGameScriptCS = GetComponent<InGameScriptCS>();
		hSwipeControlsCS = GetComponent<SwipeControlsCS>();
		levelselectionCS = GetComponent<LevelSelection>();
		string[] names = {"PlayerFrontCollider", "PlayerSidesCollider", "PlayerFallingFirstCollider"};
		for (int i = 0; i < 3; i++)
		{
			tColliders[i] = GameObject.Find(names[i]).transform;
			vColliderOffsets[i] = tColliders[i].position - transform.position;
		}
		hPlayerFallingFirstColliderCS = tColliders[2].GetComponent<PlayerFallingFirstColliderCS>();
		vFrontScale = tColliders[0].localScale;
		// With the front box 20 high at y scale 1, the offset is -5. The halved box then spans y 0
		// to 10 instead of 0 to 20.
		vDuckOffset = new Vector3(0, -tColliders[0].GetComponent<BoxCollider>().size.y * vFrontScale.y * 0.25f, 0);
		Scooter.SetActive(false);
		Shoes.SetActive(false);
	}

	void Update ()
	{
		SwipeControlsCS.SwipeDirection dir = hSwipeControlsCS.getSwipeDirection();
		bool bRun = hInGameScriptCS.IsGameStarted() && !hInGameScriptCS.IsGameOver() && !hInGameScriptCS.isGamePaused() && !fallD;
		if (isSplashTrack() && hParticleManager.activeParticle != bRun)
			hParticleManager.generateWaterSplash(bRun);
		if (bRun)
		{
			gameTimeplay += Time.deltaTime;
			if (dir == SwipeControlsCS.SwipeDirection.Right || dir == SwipeControlsCS.SwipeDirection.Left)
			{
				// Clamping keeps the lane within -1 to 1. A swipe past the edge lane changes
				// nothing and plays no sound.
				int iLane = Mathf.Clamp(iLanePosition + (dir == SwipeControlsCS.SwipeDirection.Right ? 1 : -1), -1, 1);
				if (iLane != iLanePosition)
				{
					iLanePosition = iLane;
					SoundController.Instance.SwipePlaySound();
				}
			}
			else if (dir == SwipeControlsCS.SwipeDirection.Jump && fJumpTime < 0)
			{
				if (isDucking())
					Duck(false);
				fJumpTime = 0;
				SoundController.Instance.PlayerJumpPlay();
			}
			else if (dir == SwipeControlsCS.SwipeDirection.Duck)
			{
				// Ducking drops any jump, so y returns to the ground on this same frame.
				fJumpTime = -1f;
				Duck(true);
				SoundController.Instance.PlayerDuckPlay();
			}
			Vector3 pos = transform.position;
			pos.x += fSpeed * Time.deltaTime;
			pos.y = fGroundY;
			// 33 times 8 is 264 units per second, so one lane change of 33 takes about 0.125 s.
			pos.z = Mathf.MoveTowards(pos.z, getLaneZ(iLanePosition), fLaneWidth * 8f * Time.deltaTime);
			if (fJumpTime >= 0)
			{
				fJumpTime += Time.deltaTime;
				float t = fJumpTime / fJumpDuration;
				if (t >= 1f)
					fJumpTime = -1f;
				else
					pos.y += 4f * fJumpHeight * t * (1f - t);
			}
			// A duck lasts 0.8 s unless a jump ends it sooner.
			if (isDucking() && (fDuckTime -= Time.deltaTime) <= 0)
				Duck(false);
			transform.position = pos;
		}
		// Runs even when the player isn't moving, so the colliders stay attached during pauses and
		// falls.
		for (int i = 0; i < 3; i++)
			tColliders[i].position = transform.position + vColliderOffsets[i] + (i == 0 && isDucking() ? vDuckOffset : Vector3.zero);
	}

	void Duck (bool b)
	{
		fDuckTime = b ? 0.8f : 0;
		tColliders[0].localScale = b ? new Vector3(vFrontScale.x, vFrontScale.y * 0.5f, vFrontScale.z) : vFrontScale;
		hPlayerFallingFirstColliderCS.DecreaseScale(b);
	}

	bool isSplashTrack ()
	{
		return hParticleManager && hParticleManager.currentLevel == levelselectionCS.levelSelected();
	}

	public bool isDucking ()
	{
		return fDuckTime > 0;
	}

	public float getLaneZ (int iLane)
	{
		// With centre z -23 and width 33, lane -1 is z 10, lane 0 is -23 and lane 1 is -56.
		return fCenterZ - iLane * fLaneWidth;
	}

	public IEnumerator FallDown ()
	{
		// fallD stops a second fall from starting while one runs. No fall starts once the game is
		// over.
		if (fallD || hInGameScriptCS.IsGameOver())
			yield break;
		fallD = true;
		SoundController.Instance.FallPlayerSound();
		if (isSplashTrack())
			hParticleManager.boomSplashMethod(true);
		// Moves down 100 units per second of frames for about one second.
		for (float t = 0; t < 1f; t += Time.deltaTime)
		{
			transform.position -= new Vector3(0, 100f * Time.deltaTime, 0);
			yield return null;
		}
		hInGameScriptCS.GameOver();
		// Cleared only after GameOver has been called.
		fallD = false;
	}

	public static string getCurrentPlayerName ()
	{
		return Player_Manager.character.ToString();
	}

	public void activateScooter_Animation ()
	{
		Scooter.SetActive(true);
	}

	public void deactiveScooter_Animation ()
	{
		Scooter.SetActive(false);
	}

	public void activateShoes_Animation ()
	{
		Shoes.SetActive(true);
		PowerupsMainControllerCS.RubberShoesPowerActive = true;
	}

	public void deactivateShoes_Animation ()
	{
		Shoes.SetActive(false);
		PowerupsMainControllerCS.RubberShoesPowerActive = false;
	}
}
