/*
 * Each frame, writes the run score from InGameScriptCS and the currency count from
 * PowerupsMainControllerCS into two sprite-font labels; both components are found on the object
 * named Player at Start.
 */
using UnityEngine;

public class HUDControllerCS : MonoBehaviour
{
	public exSpriteFont ScoreText;
	public exSpriteFont PeanutsText;

	private InGameScriptCS hInGameScriptCS;
	private PowerupsMainControllerCS hPowerupsMainControllerCS;

	void Start ()
	{
		GameObject player = GameObject.Find("Player");
		hInGameScriptCS = player.GetComponent<InGameScriptCS>();
		hPowerupsMainControllerCS = player.GetComponent<PowerupsMainControllerCS>();
	}

	void Update ()
	{
		ScoreText.text = hInGameScriptCS.getLevelScore().ToString();
		PeanutsText.text = hPowerupsMainControllerCS.getCurrencyUnits().ToString();
	}
}
