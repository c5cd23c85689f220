using UnityEngine;
using System.Collections.Generic;

public class PowerupsMainControllerCS : MonoBehaviour
{
	/// <summary>
	/// Values are array slots, not declaration order: 0 to 3 are timed power-ups, 4 and 5 are
	/// instant pickups.
	/// </summary>
	public enum PowerUps
	{
		Scooter = 0,
		Gift_Peanut = 4,
		Two_x = 1,
		Rubber_Shoes = 2,
		Wire_Into_RubberWire = 3,
		Currency = 5


	}


	
	
	public static bool RubberShoesPowerActive = false;
	public static bool Wireinto_RubberActive = false;
	public static bool ScooterAnimationActive = false;
	public static bool ShieldEnable = false;

	public MeshRenderer ShieldCover;
	
	private List<GameObject> GeneratedPowerUpList = new List<GameObject>();
	public GameObject GiftStatus_Notifer;
	
	
	private static ParticleSystem PeanutPlayerParticleGenerator;

	private Transform tPlayer;
	private int iCurrencyUnits;
	int CurrancyCounterMultiply= 1;

	private float fScooterRadius;
	private float fScooterDefaultRadius;

	private static int iPowerupCount;
	private static bool[] bPowerupStatus;
	private float[] fPowerupStartTime;
	private static float[] fPowerupTotalDuration;

	private GameObject[] electricWire;
	private GameObject[] PollCurrent;
	private InGameScriptCS hInGameScriptCS;
	private SoundController hSoundControllerCS;
	private ControllerScriptCS hControllerScriptCS;
	private PlayerFrontColliderScriptCS hPlayerFrontColliderScriptCS;
	private PlayerSidesColliderScriptCS hPlayerSidesColliderScriptCS;
	private StoreManager hStoreManagerCS;
	private PatchesRandomizerCS hPatchesRandomizerCS;
	private LevelSelection levelselectionCS;
	private Transform tHUDPUMeterTwox;
	private Transform tHUDPUMeterWire_Rubber;
	private Transform tHUDPUMeterShoes;
	private Transform tHUDPUMeterScooter;
	private Transform tHUDPUMeterBarTwox;
	private Transform tHUDPUMeterBarWire_Rubber;
	private Transform tHUDPUMeterBarShoes;
	private Transform tHUDPUMeterBarScooter;
	private SpriteRenderer HUDMeterSprite;
	private static Vector3[] WheretoGenerateHUDMeter;
	private static int indexofHUDMeter;
	private float fBarLengthTwox;
	private float fBarLengthWire_Rubber;
	private float fBarLengthShoes;
	private float fBarLengthScooter;

	
	public static List<Vector3> placesListOfPowerup = new List<Vector3>();
		
	private List<GameObject> powerupList = new List<GameObject>();

	
	// Use this for initialization
	void Awake()
	{
		levelselectionCS = GameObject.Find("Player").GetComponent<LevelSelection>();
		if (PeanutPlayerParticleGenerator == null)
		{
			if (levelselectionCS.level == LevelSelection.levelName.Cartoon_Track || levelselectionCS.levelSelected() == LevelSelection.levelName.Forest_Track)
			{
				PeanutPlayerParticleGenerator = (ParticleSystem)GameObject.Find("Player/ParticlesGroup/PeanutParticle").GetComponent(typeof(ParticleSystem));
			}
			if (levelselectionCS.level == LevelSelection.levelName.HighWay_Track)
			{
				PeanutPlayerParticleGenerator = (ParticleSystem)GameObject.Find("Player/PlayerRotation/PlayerMesh/Prisoner(MecAnim)/root_cjnt/spin01_sjnt/spin02_sjnt/chest_sjnt/PeanutParticle").GetComponent(typeof(ParticleSystem));
			}
		}	
	}
	
	void Start () 
	{
		hInGameScriptCS = (InGameScriptCS)GetComponent(typeof(InGameScriptCS));
		hControllerScriptCS = (ControllerScriptCS)GetComponent(typeof(ControllerScriptCS));
		hPlayerFrontColliderScriptCS = (PlayerFrontColliderScriptCS) GameObject.Find("PlayerFrontCollider").GetComponent(typeof(PlayerFrontColliderScriptCS));
		hPlayerSidesColliderScriptCS = (PlayerSidesColliderScriptCS) GameObject.Find("PlayerSidesCollider").GetComponent(typeof(PlayerSidesColliderScriptCS));
		hPatchesRandomizerCS = GameObject.Find("Player").GetComponent<PatchesRandomizerCS>();
		tPlayer = this.transform;
		indexofHUDMeter = 0;

		WheretoGenerateHUDMeter = new Vector3[4];
		
		// Six enum values minus one gives 5 slots, so indexes 0 to 4 are valid; only 0 to 3 ever
		// get a timer.
		iPowerupCount = System.Enum.GetValues(typeof(PowerUps)).Length - 1;
		
		// bPowerupStatus and fPowerupTotalDuration are static, so a new instance's Start replaces
		// the arrays every other instance shares.
		bPowerupStatus =  new bool[iPowerupCount];
		fPowerupStartTime =  new float[iPowerupCount];
		fPowerupTotalDuration =  new float[iPowerupCount];


		if(hInGameScriptCS.isCustomMenuEnabled())
		{
			tHUDPUMeterTwox = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterTwox").GetComponent(typeof(Transform));
			tHUDPUMeterBarTwox = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterTwox/HUD_PU_Meter_Bar_Parent").GetComponent(typeof(Transform));
			// Each meter starts 100 units below its scene position; addedPowerup later moves it
			// into a slot from placesListOfPowerup.
			tHUDPUMeterTwox.transform.position -= new Vector3 (0.0f, 100.0f, 0.0f);
			
			tHUDPUMeterWire_Rubber = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterWire_Rubber").GetComponent(typeof(Transform));
			tHUDPUMeterBarWire_Rubber = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterWire_Rubber/HUD_PU_Meter_Bar_Parent").GetComponent(typeof(Transform));
			tHUDPUMeterWire_Rubber.transform.position -= new Vector3 (0.0f, 100.0f, 0.0f);
			
			tHUDPUMeterShoes = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterShoes").GetComponent(typeof(Transform));
			tHUDPUMeterBarShoes = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterShoes/HUD_PU_Meter_Bar_Parent").GetComponent(typeof(Transform));
			tHUDPUMeterShoes.transform.position -= new Vector3 (0.0f, 100.0f, 0.0f);
			
			
			tHUDPUMeterScooter = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterScooter").GetComponent(typeof(Transform));
			tHUDPUMeterBarScooter = (Transform) GameObject.Find("HUDMainGroup/HUDPUMeterScooter/HUD_PU_Meter_Bar_Parent").GetComponent(typeof(Transform));
			tHUDPUMeterScooter.transform.position -= new Vector3 (0.0f, 100.0f, 0.0f);

			// List order must match the enum slots (Scooter 0, Two_x 1, Shoes 2, Wire 3), because
			// activatePowerUp looks meters up by index.
			powerupList.Insert((int)PowerUps.Scooter, tHUDPUMeterScooter.gameObject);
			powerupList.Insert((int)PowerUps.Two_x, tHUDPUMeterTwox.gameObject);
			powerupList.Insert((int)PowerUps.Rubber_Shoes, tHUDPUMeterShoes.gameObject);
			powerupList.Insert((int)PowerUps.Wire_Into_RubberWire, tHUDPUMeterWire_Rubber.gameObject);

		}

		RubberShoesPowerActive = false;
		Wireinto_RubberActive = false;
		ScooterAnimationActive = false;
		ShieldEnable= false;

		// The scooter radius is set here and never changed by any shown code.
		fScooterDefaultRadius = 100.0f;
		fScooterRadius = 100.0f;
		iCurrencyUnits = 0;
		
		for (int i = 0; i < iPowerupCount; i++)
		{
			bPowerupStatus[i] = false;
			fPowerupTotalDuration[i] = 10.0f;

		}

		// Runs after the 10-second default loop, so the PlayerPrefs-based durations replace those
		// defaults.
		setPowerUpTimer();

	}

	
	/// <summary>
	/// Timers run on Time.time, which keeps advancing during a pause, so each active start time is
	/// moved forward by the pause length.
	/// </summary>
	void FixedUpdate()
	{
#if UNITY_EDITOR
		if (Input.GetKeyDown(KeyCode.H))
		{
			activatePowerUp((int)PowerUps.Wire_Into_RubberWire);
			fPowerupStartTime[(int)PowerUps.Wire_Into_RubberWire] = Time.time;
		}
#endif
		
		if(hInGameScriptCS.isGamePaused()){
			for(int i = 0 ; i <iPowerupCount ; i++)
			{
				if (bPowerupStatus[i])
				{
					fPowerupStartTime[i] += Time.deltaTime;
				}
			}
			return;
		}
		
		// Every pass of this loop checks all four fixed slots, so one FixedUpdate checks each
		// timer iPowerupCount times.
		for (int i = 0; i < iPowerupCount; i++)
		{
			
			if(bPowerupStatus[(int)PowerUps.Scooter])//Scooter is powerup that is active
			{

				PowerupHUDVisualScooter(Time.time - fPowerupStartTime[(int)PowerUps.Scooter], fPowerupTotalDuration[(int)PowerUps.Scooter]);
				if(Time.time - fPowerupStartTime[(int)PowerUps.Scooter] >= fPowerupTotalDuration[(int)PowerUps.Scooter])
				{
					deactivatePowerup((int)PowerUps.Scooter);
				}
			}
			if(bPowerupStatus[(int)PowerUps.Two_x])//TWoX is powerup that is active
			{

				
				PowerupHUDVisualTwox(Time.time - fPowerupStartTime[(int)PowerUps.Two_x], fPowerupTotalDuration[(int)PowerUps.Two_x]);
				if((Time.time - fPowerupStartTime[(int)PowerUps.Two_x]) >= fPowerupTotalDuration[(int)PowerUps.Two_x])
				{
						deactivatePowerup((int)PowerUps.Two_x);
				}
			}
			if(bPowerupStatus[(int)PowerUps.Rubber_Shoes])//Rubber powerup is active 
			{

				
				PowerupHUDVisualShoes(Time.time - fPowerupStartTime[(int)PowerUps.Rubber_Shoes], fPowerupTotalDuration[(int)PowerUps.Rubber_Shoes]);
				if(Time.time - fPowerupStartTime[(int)PowerUps.Rubber_Shoes] >= fPowerupTotalDuration[(int)PowerUps.Rubber_Shoes])
				{

						deactivatePowerup((int)PowerUps.Rubber_Shoes);
					
				}
			}
			if(bPowerupStatus[(int)PowerUps.Wire_Into_RubberWire])
			{

				
				PowerupHUDVisualWire_Rubber(Time.time - fPowerupStartTime[(int)PowerUps.Wire_Into_RubberWire], fPowerupTotalDuration[(int)PowerUps.Wire_Into_RubberWire]);
				if(Time.time - fPowerupStartTime[(int)PowerUps.Wire_Into_RubberWire] >= fPowerupTotalDuration[(int)PowerUps.Wire_Into_RubberWire])
				{
						deactivatePowerup((int)PowerUps.Wire_Into_RubberWire);


					
				}
			}
		}
	}

	public void collectedPowerup(int index)
	{
		// With Two_x active each coin adds 2 instead of 1.
		if(index == (int)PowerUps.Currency){
			iCurrencyUnits+= CurrancyCounterMultiply;
			SoundController.Instance.PeanutCollectPlay();
		}  
		else if(index == (int)PowerUps.Gift_Peanut){
			// The int overload of Random.Range excludes the max, so a gift adds 50 to 99.
			int iTempScore = Random.Range(50,100);
			iCurrencyUnits += iTempScore; 
			if(GiftStatus_Notifer!=null){
				GiftStatus_Notifer.SendMessage("FadeIn_FadeOut",iTempScore);
			}
			SoundController.Instance.PeanutCollectPlay();
		}
		else{
			
			SoundController.Instance.PowerupCollectPlay();
			// Start time is set on every pickup, so collecting an active power-up restarts its
			// full duration.
			fPowerupStartTime[index] = Time.time;
			
			activatePowerUp(index);
		}
	}
	
	private void activatePowerUp(int index)
	{

		// Already active: only the meter moves to the front; side effects are not applied twice.
		if (bPowerupStatus[index])
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(powerupList[index],false);
			return;
		}

		bPowerupStatus[index] = true;

		if (index == (int)PowerUps.Scooter )
		{


			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterScooter.gameObject,false);
			ScooterAnimationActive =true;
			hControllerScriptCS.activateScooter_Animation();

		}
		else if (index == (int)PowerUps.Two_x)
		{

			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterTwox.gameObject,false);

			TWOXPowerUpActive(2);

		}
		else if (index == (int)PowerUps.Rubber_Shoes)
		{

			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterShoes.gameObject,false);
			hControllerScriptCS.activateShoes_Animation();
		}		
		else if (index == (int)PowerUps.Wire_Into_RubberWire) 
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterWire_Rubber.gameObject,false);
			shieldOrWireintoRubber(true);
		}
		
	}
	
	public void deactivatePowerup(int index)
	{

		// The flag is cleared before the effects are undone, so isPowerupActive already reports
		// false during the teardown calls.
		bPowerupStatus[index] = false;
		if (index == (int)PowerUps.Scooter )
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterScooter.gameObject,true);
			ScooterAnimationActive = false;
			hControllerScriptCS.deactiveScooter_Animation();
		}
		else if (index == (int)PowerUps.Two_x)
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterTwox.gameObject,true);

			TWOXPowerUpActive(1);
		}
		else if (index == (int)PowerUps.Rubber_Shoes)
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterShoes.gameObject,true);
			hControllerScriptCS.deactivateShoes_Animation();
		}		
		else if (index == (int)PowerUps.Wire_Into_RubberWire)
		{
			if(hInGameScriptCS.isCustomMenuEnabled()) addedPowerup(tHUDPUMeterWire_Rubber.gameObject,true);
			shieldOrWireintoRubber(false);

		}
			
	}

	public void deactivateAllPowerups()
	{
		for (int i = 0; i < iPowerupCount; i++)
		{
			if(bPowerupStatus[i])
			{
				deactivatePowerup(i);
			}
			else
			{
				bPowerupStatus[i] = false;
			}
		}
	}

	/// <summary>
	/// The bar x-scale shrinks from 1 to 0; with 15 s total and 6 s elapsed it is (15 - 6) / 15 =
	/// 0.6.
	/// </summary>
	private void PowerupHUDVisualTwox(float fCurrentTime, float fTotalTime)
	{

		if(hInGameScriptCS.isCustomMenuEnabled()){
			fBarLengthTwox = tHUDPUMeterBarTwox.transform.localScale.x;
		}
		
		// A zero or negative elapsed time keeps the previous scale and avoids a full-width jump.
		if(fCurrentTime <= 0)
		{
			return;
		}
		
		fBarLengthTwox = (fTotalTime - fCurrentTime)/(fTotalTime);
		if(hInGameScriptCS.isCustomMenuEnabled()){
			tHUDPUMeterBarTwox.transform.localScale = new Vector3(fBarLengthTwox,tHUDPUMeterBarTwox.transform.localScale.y,tHUDPUMeterBarTwox.transform.localScale.z);
		}
	}

	private void PowerupHUDVisualWire_Rubber(float fCurrentTime, float fTotalTime)
	{

		if(hInGameScriptCS.isCustomMenuEnabled()){
			fBarLengthWire_Rubber = tHUDPUMeterBarWire_Rubber.transform.localScale.x;
		}
		
		if(fCurrentTime <= 0)
		{
			return;
		}
		
		fBarLengthWire_Rubber = (fTotalTime - fCurrentTime)/(fTotalTime);

		if(hInGameScriptCS.isCustomMenuEnabled()){
			tHUDPUMeterBarWire_Rubber.transform.localScale = new Vector3(fBarLengthWire_Rubber,
			                                                             tHUDPUMeterBarWire_Rubber.transform.localScale.y,
			                                                             tHUDPUMeterBarWire_Rubber.transform.localScale.z);
		}
	}
	private void PowerupHUDVisualShoes(float fCurrentTime, float fTotalTime)
	{


		if(hInGameScriptCS.isCustomMenuEnabled()){
			fBarLengthShoes = tHUDPUMeterBarShoes.transform.localScale.x;
		}
		
		if(fCurrentTime <= 0)
		{
			return;
		}
		
		fBarLengthShoes  = (fTotalTime - fCurrentTime)/(fTotalTime);
		if(hInGameScriptCS.isCustomMenuEnabled()){
			tHUDPUMeterBarShoes.transform.localScale = new Vector3(fBarLengthShoes,tHUDPUMeterBarShoes.transform.localScale.y,
			                                                       tHUDPUMeterBarShoes.transform.localScale.z);
		}
	}
	private void PowerupHUDVisualScooter(float fCurrentTime, float fTotalTime)
	{

		if(hInGameScriptCS.isCustomMenuEnabled()){
			fBarLengthScooter = tHUDPUMeterBarScooter.transform.localScale.x;
		}
		
		if(fCurrentTime <= 0)
		{
			return;
		}
		
		fBarLengthScooter = (fTotalTime - fCurrentTime)/(fTotalTime);

		if(hInGameScriptCS.isCustomMenuEnabled()){
			tHUDPUMeterBarScooter.transform.localScale = new Vector3(fBarLengthScooter,
			                                                         tHUDPUMeterBarScooter.transform.localScale.y,
			                                                         tHUDPUMeterBarScooter.transform.localScale.z);
		}
	}


	public float getScooterRadius()
	{
		return fScooterRadius;
	}
	
	public int getCurrencyUnits()
	{
		return iCurrencyUnits;
	}
	
	public bool isPowerupActive()
	{
		for (int i = 0; i < iPowerupCount; i++)
		{
			if (bPowerupStatus[i])
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool isPowerupActive(PowerUps ePUType)
	{
		return bPowerupStatus[(int)ePUType];
	}

	/// <summary>
	/// Each upgrade adds 3 seconds to the chosen power-up's duration.
	/// </summary>
	public void upgradePowerup(PowerUps powerupIndex)
	{
		fPowerupTotalDuration[(int)powerupIndex] += 3;
	}


	/// <summary>
	/// The value becomes the number of units added per coin; 2 while Two_x is on, 1 otherwise.
	/// </summary>
	public void TWOXPowerUpActive(int iMultiplier)
	{
		CurrancyCounterMultiply = iMultiplier;
	}

	void shieldOrWireintoRubber(bool b){

		// Only Cartoon_Track switches wire hazards to their rubber state; the other two
		// levels only get the shield.
		if( levelselectionCS.levelSelected()== LevelSelection.levelName.Cartoon_Track)
		{
			Wireinto_RubberActive = b;
			// The last argument is always true, even when the power-up is being turned off.
			hPatchesRandomizerCS.activeAnimationOfElectricWire_Electrician(hPatchesRandomizerCS.getCurrentPatch(),
			                                                               hPatchesRandomizerCS.getNextPatch(),
			                                                               true);
			ShieldEnable =b;
			ShieldCover.renderer.enabled=b;
		}	
		else if(levelselectionCS.levelSelected()== LevelSelection.levelName.HighWay_Track || levelselectionCS.levelSelected()== LevelSelection.levelName.Forest_Track){
			ShieldEnable =b;
			ShieldCover.renderer.enabled=b;
		}

	}   
	
	
	/// <summary>
	/// Duration is 10 seconds plus 5 per upgrade level stored in PlayerPrefs; level 2 gives 10 + 2
	/// * 5 = 20 s.
	/// </summary>
	public static void setPowerUpTimer(){
		
		bPowerupStatus[(int)PowerUps.Scooter] = false;
		fPowerupTotalDuration[(int)PowerUps.Scooter] = 10+( PlayerPrefs.GetInt("ScooterIndex"))*5;
		
		bPowerupStatus[(int)PowerUps.Two_x] = false;
		fPowerupTotalDuration[(int)PowerUps.Two_x] = 10.0f+(PlayerPrefs.GetInt("TwoxIndex"))*5.0f;

		bPowerupStatus[(int)PowerUps.Rubber_Shoes] = false;
		fPowerupTotalDuration[(int)PowerUps.Rubber_Shoes] =10+ ((PlayerPrefs.GetInt("RubberIndex"))*5);
			
		bPowerupStatus[(int)PowerUps.Wire_Into_RubberWire] = false;
		fPowerupTotalDuration[(int)PowerUps.Wire_Into_RubberWire] = 10+((PlayerPrefs.GetInt("WireIndex"))*5);
	}
	
	/// <summary>
	/// The particle system is static and is found only in Awake for the known levels; on any other
	/// level it stays null.
	/// </summary>
	public static void GeneratePeanutParticle(){
		
		PeanutPlayerParticleGenerator.renderer.enabled = true;
		PeanutPlayerParticleGenerator.Play();
	
	}

	/// <summary>
	/// Despite its name, this starts the Rubber_Shoes slot (2), not the scooter.
	/// </summary>
	public void TempScooterAnimation(){

		if(!hInGameScriptCS.IsGameStarted())
			return;

		activatePowerUp((int)PowerUps.Rubber_Shoes);
		fPowerupStartTime[(int)PowerUps.Rubber_Shoes] = Time.time;
	}

	/// <summary>
	/// The list works as a most-recent-first stack: new or repeated meters go to slot 0, removed
	/// ones are dropped 200 units down.
	/// </summary>
	void addedPowerup(GameObject g ,bool deletePowerup){
		
		if(deletePowerup){
			g.transform.position = new Vector3(g.transform.position.x,-200,transform.position.z);
			GeneratedPowerUpList.Remove(g);

		}else{
			
			if(g != null) {
				if(!GeneratedPowerUpList.Contains(g)){
					GeneratedPowerUpList.Insert(0,g);
				}
				else {
					GeneratedPowerUpList.Remove(g);
					GeneratedPowerUpList.Insert(0,g);
				}
			}
		}
		// placesListOfPowerup must hold at least as many positions as there are visible meters, or
		// indexing throws.
		for (int i = 0; i < GeneratedPowerUpList.Count; i++) {
			GeneratedPowerUpList[i].gameObject.transform.localPosition = placesListOfPowerup[i];
		}
	}	

}
