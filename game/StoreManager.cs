/*
 * Runs the store's four power-up upgrade tracks: 2x, wire to rubber, rubber shoes and scooter.
 * Each track has a level from 0 to 5 saved in PlayerPrefs, and its next cost is read from
 * nextPeanutsToUpgrade at that level. Start loads the levels and either shows each next cost in
 * its banner or hides the upgrade button when the track is maxed. GetTextureOfPowerup then caches
 * each track's indicator sprites and marks the bought ones. Each upgrade method checks the cap and
 * the peanut balance, raises the level, updates achievements, analytics and indicators, spends
 * peanuts and saves the level.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {

	//DOUBLE POINTS UPGRADES
	public static int TWOxUpgradePeanuts;
	/// <summary>
	/// Static level of the 2x track, mirrored in PlayerPrefs under "TwoxIndex".
	/// </summary>
	public static int TwoxIndex;
	exSpriteFont Two_Text;
	public Sprite twoXNormalSprite;
	public Sprite twoUpdateSprite;

	/// <summary>
	/// Indicator objects for this track, filled from the children of its scene group in
	/// GetTextureOfPowerup.
	/// </summary>
	GameObject[] TwoXTexture;

	//WIRE TO RUBBER POWERUP
	public static int WireTurnUpgradePeanuts;
	public static int WireIndex;
	exSpriteFont Wire_Text;
	public Sprite WireNormalSprite;
	public Sprite WireUpdateSprite;

	GameObject[] WireTexture;

	//RUBBER SHOES
	public static int RubberUpgradePeanuts;
	public static int RubberIndex;
	exSpriteFont Rubber_Text;
	public Sprite RubberNormalSprite;
	public Sprite RubberUpdateSprite;

	GameObject[] RubberTexture;

	//SCOOTER
	public static int ScooterUpgradePeanuts;
	public static int ScooterIndex;
	exSpriteFont Scooter_Text;
	public Sprite ScooterNormalSprite;
	public Sprite SCooterUpdateSprite;

	GameObject[] ScooterTexture;

	private HUDControllerCS hUdControllerCS;

	public ConfirmationDialogueBoxManager ConfirmationDialogueBoxManagerCS;

	/// <summary>
	/// Number of tracks. With five levels each, every upgrade is bought once the levels total 4 * 5
	/// = 20.
	/// </summary>
	int totalPowerUp;

	public StoreScreen StoreScreenCS;

	public GameObject PeanutBannerInCharacter2;

	string[] getGameName = new string[4];
	/// <summary>
	/// Cost of the next level, indexed by the current level: at level 0 the next upgrade costs 300,
	/// at level 4 it costs 2000. Level 5 has no entry, which marks the track as maxed.
	/// </summary>
	int[] nextPeanutsToUpgrade = new int[]{300,600,1000,1500,2000};
	void Start () {
		totalPowerUp = 4;

		TwoXTexture = new GameObject[5];
		WireTexture = new GameObject[5];
		RubberTexture = new GameObject[5];
		ScooterTexture = new GameObject[5];

		getGameName[0] = "GroupOf2x";
		getGameName[1] = "GroupOfWireTurnIntoRubber";
		getGameName[2] = "GroupOfRubber";
		getGameName[3] = "GroupOfScooter";

		// Only when all four keys are missing is this treated as a first run. All four are then
		// saved as 0, and the static levels are not read from PlayerPrefs.
		if (!PlayerPrefs.HasKey ("TwoxIndex") && !PlayerPrefs.HasKey ("WireIndex") && !PlayerPrefs.HasKey ("RubberIndex") && !PlayerPrefs.HasKey ("ScooterIndex")) {
			PlayerPrefs.SetInt ("TwoxIndex", 0);
			PlayerPrefs.SetInt ("WireIndex", 0);
			PlayerPrefs.SetInt ("RubberIndex", 0);
			PlayerPrefs.SetInt ("ScooterIndex", 0);

		} else {
			TwoxIndex = PlayerPrefs.GetInt ("TwoxIndex");
			WireIndex = PlayerPrefs.GetInt ("WireIndex");
			RubberIndex = PlayerPrefs.GetInt ("RubberIndex");
			ScooterIndex = PlayerPrefs.GetInt ("ScooterIndex");
		}

		// A level below 5 has a next cost to show. At 5 the button is hidden and the banner is
		// moved aside instead.
		if (TwoxIndex < nextPeanutsToUpgrade.Length) {
			TWOxUpgradePeanuts = nextPeanutsToUpgrade [TwoxIndex];
			// The text is found by its full scene path, so renaming anything in that hierarchy
			// breaks this lookup.
			Two_Text = GameObject.Find ("MenuGroup/Store/GetPeanuts/2xPeanutWhiteBanner/PeanutBanner/PeanutBanner/PeanutsCounter").GetComponent<exSpriteFont> ();
			Two_Text.text = TWOxUpgradePeanuts.ToString ();
		} else {
			DisableupgradeButton(0);
		}

		if (WireIndex < nextPeanutsToUpgrade.Length) {
			WireTurnUpgradePeanuts = nextPeanutsToUpgrade [WireIndex];
			Wire_Text = GameObject.Find ("MenuGroup/Store/GetPeanuts/WireTurnIntoRubberWhiteBanner/PeanutBanner/PeanutBanner/PeanutsCounter").GetComponent<exSpriteFont>();
			Wire_Text.text = WireTurnUpgradePeanuts.ToString ();
		} else {
			DisableupgradeButton(1);
		}

		if (RubberIndex < nextPeanutsToUpgrade.Length) {
			RubberUpgradePeanuts = nextPeanutsToUpgrade [RubberIndex];
			Rubber_Text = GameObject.Find ("MenuGroup/Store/GetPeanuts/RubberShoesWhiteBanner/PeanutBanner/PeanutBanner/PeanutsCounter").GetComponent<exSpriteFont>();
			Rubber_Text.text = RubberUpgradePeanuts.ToString ();
		} else {
			DisableupgradeButton(2);
		}

		if (ScooterIndex < nextPeanutsToUpgrade.Length) {
			ScooterUpgradePeanuts = nextPeanutsToUpgrade [ScooterIndex];
			Scooter_Text = GameObject.Find ("MenuGroup/Store/GetPeanuts/Kid'sScooterWhiteBanner/PeanutBanner/PeanutBanner/PeanutsCounter").GetComponent<exSpriteFont>();
			Scooter_Text.text = ScooterUpgradePeanuts.ToString ();
		} else {
			DisableupgradeButton(3);
		}

		GetTextureOfPowerup ();
	}

	/// <summary>
	/// Each group's children fill that track's array in child order, so child i marks level i + 1.
	/// The arrays hold five entries, so a group with more than five children would overflow.
	/// </summary>
	public void GetTextureOfPowerup(){
		int childCount = GameObject.Find ("GroupOf2x").transform.childCount;
		GameObject root = GameObject.Find ("GroupOf2x");

		for (int i =0; i < childCount; i ++) {
			TwoXTexture[i] = root.transform.GetChild(i).gameObject;
		}
		childCount = 0;
		root = null;

		//powerup turn wire into rubber
		childCount = GameObject.Find ("GroupOfWireTurnIntoRubber").transform.childCount;
		root = GameObject.Find ("GroupOfWireTurnIntoRubber");
		
		for (int i =0; i < childCount; i ++) {
			WireTexture[i] = root.transform.GetChild(i).gameObject;
		}
		childCount = 0;
		root = null;

		//powerup wear rubber shoes
		childCount = GameObject.Find ("GroupOfRubber").transform.childCount;
		root = GameObject.Find ("GroupOfRubber");
		
		for (int i =0; i < childCount; i ++) {
			RubberTexture[i] = root.transform.GetChild(i).gameObject;
		}
		childCount = 0;
		root = null;

		//powerup scooter
		childCount = GameObject.Find ("GroupOfScooter").transform.childCount;
		root = GameObject.Find ("GroupOfScooter");
		
		for (int i =0; i < childCount; i ++) {
			ScooterTexture[i] = root.transform.GetChild(i).gameObject;
		}
		childCount = 0;
		root = null;



		// The first level-count indicators of each track get the upgraded sprite; the rest keep
		// the sprite they already had.
		for (int i =0; i < TwoxIndex; i ++) {	
				TwoXTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = twoUpdateSprite;
		}

		for (int i =0; i < WireIndex; i ++) {		
				WireTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = WireUpdateSprite;		
		}

		for (int i =0; i < RubberIndex; i ++) {		
			RubberTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = RubberUpdateSprite;		
		}

		for (int i =0; i < ScooterIndex; i ++) {		
				ScooterTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = SCooterUpdateSprite;		
		}
	}

	public void TwoxUpgrade(){

				// The cap check comes first, so a maxed track never opens the shortage dialog.
				if (TwoxIndex == nextPeanutsToUpgrade.Length) {
						return;
				}

				// Example: with 250 peanuts and a cost of 300, 250 - 300 < 0, so the dialog opens
				// and nothing changes. With 300 peanuts the upgrade goes ahead and the balance
				// drops to 0.
				if((PeanutsManager.totalCollectedPeanuts - TWOxUpgradePeanuts) < 0) {
				ConfirmationDialogueBoxManagerCS.EnableScreen (new string[] {"You need more ", " Peanuts.!!"}, new int[]{2,3}, true);
						return;
				}

				// The level rises before allPowerUpgradeInGame runs, so the achievement check sees
				// the new total.
				TwoxIndex ++;
				Playerprefs_Achievement.allPowerUpdate(allPowerUpgradeInGame());
				GlobalManager.submitAnalyticsEvent ("LevelUnlock", new System.Collections.Generic.Dictionary<string, object> (){{"TwoX",TwoxIndex}});			

				for (int i =0; i < TwoxIndex; i ++) {			
					TwoXTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = twoUpdateSprite;
				}
				PeanutsManager.subPeanuts (TWOxUpgradePeanuts);

				// Refreshes the store's displayed balance after the spend.
				gameObject.GetComponent<StoreScreen>().exSprittext[0].text = PeanutsManager.totalCollectedPeanuts.ToString();

		// After the fifth purchase there is no next cost, so the button is hidden and the text
		// keeps showing the last cost paid.
		if (TwoxIndex == nextPeanutsToUpgrade.Length) {	
			DisableupgradeButton(0);
				}else{
			TWOxUpgradePeanuts = nextPeanutsToUpgrade [TwoxIndex];
				}

				Two_Text.text = TWOxUpgradePeanuts.ToString();
		
				PlayerPrefs.SetInt ("TwoxIndex", TwoxIndex);
				
		}
		
		

	/// <summary>
	/// Same flow as TwoxUpgrade for the wire track, with its level logged under MagicShield.
	/// </summary>
	public void WireUpgrade(){
				if (WireIndex == nextPeanutsToUpgrade.Length) {
						return;
				}

				if((PeanutsManager.totalCollectedPeanuts - WireTurnUpgradePeanuts) < 0) {
				ConfirmationDialogueBoxManagerCS.EnableScreen (new string[] {"You need more ", " Peanuts.!!"},new int[]{2,3}, true);
						return;
				}

				WireIndex ++;
				Playerprefs_Achievement.allPowerUpdate(allPowerUpgradeInGame());
				GlobalManager.submitAnalyticsEvent ("LevelUnlock", new System.Collections.Generic.Dictionary<string, object> (){{"MagicShield",WireIndex}});
				for(int i =0; i < WireIndex; i ++){				
				WireTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = WireUpdateSprite;
				}
				PeanutsManager.subPeanuts (WireTurnUpgradePeanuts);

		if (WireIndex == nextPeanutsToUpgrade.Length) {				
			DisableupgradeButton(1);
				}else{
			WireTurnUpgradePeanuts = nextPeanutsToUpgrade [WireIndex];
				}
				Wire_Text.text = WireTurnUpgradePeanuts.ToString();	
		
				PlayerPrefs.SetInt ("WireIndex", WireIndex);
		}
		

		/// <summary>
		/// Same flow for the rubber shoes track, with its level logged under MagicShoes.
		/// </summary>
		public void RubberUpgrade(){
				if (RubberIndex == nextPeanutsToUpgrade.Length) {
						return;
				}
				if((PeanutsManager.totalCollectedPeanuts - RubberUpgradePeanuts) < 0) {
						ConfirmationDialogueBoxManagerCS.EnableScreen (new string[] {"You need more ", " Peanuts.!!"},new int[]{2,3}, true);
						return;
				}

				RubberIndex ++;

				Playerprefs_Achievement.allPowerUpdate(allPowerUpgradeInGame());
				GlobalManager.submitAnalyticsEvent ("LevelUnlock", new System.Collections.Generic.Dictionary<string, object> (){{"MagicShoes",RubberIndex}});
				for(int i =0; i < RubberIndex; i ++){		
			
								RubberTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = RubberUpdateSprite;
				}
				PeanutsManager.subPeanuts (RubberUpgradePeanuts);
		if (RubberIndex == nextPeanutsToUpgrade.Length) {
			DisableupgradeButton(2);
				}else{
			RubberUpgradePeanuts = nextPeanutsToUpgrade [RubberIndex];
				}
				Rubber_Text.text = RubberUpgradePeanuts.ToString();	       
				PlayerPrefs.SetInt ("RubberIndex", RubberIndex);
		}
		
		/// <summary>
		/// Same flow for the scooter track.
		/// </summary>
		public void ScooterUpgrade(){
				if (ScooterIndex == nextPeanutsToUpgrade.Length) {
						return;
				}

				if((PeanutsManager.totalCollectedPeanuts - ScooterUpgradePeanuts) < 0) {
						ConfirmationDialogueBoxManagerCS.EnableScreen (new string[] {"You need more ", " Peanuts.!!"}, new int[]{2,3}, true);
						return;
				}

				ScooterIndex ++;

				Playerprefs_Achievement.allPowerUpdate(allPowerUpgradeInGame());

				GlobalManager.submitAnalyticsEvent ("LevelUnlock", new System.Collections.Generic.Dictionary<string, object> (){{"Scooter",ScooterIndex}});
				for(int i =0; i < ScooterIndex; i ++){		
						
					ScooterTexture[i].gameObject.GetComponent<SpriteRenderer>().sprite = SCooterUpdateSprite;
				}
				PeanutsManager.subPeanuts (ScooterUpgradePeanuts);
		if (ScooterIndex == nextPeanutsToUpgrade.Length) {

			DisableupgradeButton(3);
				}else{
			ScooterUpgradePeanuts = nextPeanutsToUpgrade [ScooterIndex];
				}

				Scooter_Text.text = ScooterUpgradePeanuts.ToString();	     
				PlayerPrefs.SetInt ("ScooterIndex", ScooterIndex);
		}
		
		/// <summary>
		/// True when the first character model is the one selected.
		/// </summary>
		public bool JacketPlayerSelected(){
		return Player_Manager.character == Player_Manager.playerSelEnum.charcter1Enum;
		}

		/// <summary>
		/// Index 0 is 2x, 1 wire, 2 rubber and 3 scooter. The banner moves to x -500 and keeps its
		/// y and z.
		/// </summary>
		private void DisableupgradeButton(int index){
			StoreScreenCS.powerupUpgrade [index].SetActive (false);	
			StoreScreenCS.peanutBanners [index].transform.position = new Vector3 (-500, StoreScreenCS.peanutBanners [index].transform.position.y, StoreScreenCS.peanutBanners [index].transform.position.z);				
		}

	/// <summary>
	/// Example: levels 5, 5, 5 and 4 sum to 19, below 4 * 5 = 20, so this returns false until the
	/// last upgrade is bought.
	/// </summary>
	private bool allPowerUpgradeInGame(){
		int totalPowerUpUpgrade = TwoxIndex + WireIndex + RubberIndex + ScooterIndex;

		return (totalPowerUpUpgrade >= (totalPowerUp * 5));
		}
}
