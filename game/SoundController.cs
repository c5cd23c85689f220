/*
 * Plays the game's music and sound effects through five AudioSource objects found by scene path:
 * one channel for looping background music and four effect channels, each taken only when idle.
 * Public play methods check that their clip is assigned, then send it to the background or effect
 * channel at a fixed volume. A shared on/off flag, loaded from PlayerPrefs in Awake and saved
 * again when toggled, is checked before any new clip is assigned, and the same toggle updates the
 * sound label and icon in the menus. Other scripts reach it through the static Instance set in
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;
public class SoundController : MonoBehaviour {
	/// <summary>
	/// Background music channel; the four fields below are the effect channels, tried in order 1 to
	/// 4.
	/// </summary>
	private GameObject BackGroundSound; 
	private GameObject Sfx1; 
	private GameObject Sfx2; 
	private GameObject Sfx3; 
	private GameObject Sfx4; 

	public AudioClip MenuBackgroudSoundClip;
	public AudioClip PlayerEntrySoundClip;
	public AudioClip playerJumpSoundClip;
	public AudioClip playerDuckSoundClip;
	public AudioClip crateBreakSoundClip;
	public AudioClip GameOverSoundClip;
	public AudioClip WaterRunSoundClip;

	public AudioClip PopInSoundClip;
	public AudioClip PopOutSoundClip;
	public AudioClip FallPlayerSoundClip;
	public AudioClip ButtonClickSoundClip;
	
	/// <summary>
	/// Each list holds variants; one entry is picked at random per play, and an empty list plays
	/// nothing.
	/// </summary>
	public List<AudioClip> PeanutCollectSoundClips;
	public List<AudioClip> PowerupCollectSoundClips;
	public List<AudioClip> ObstacleCollisionClips;

	public static SoundController Instance;   
	/// <summary>
	/// Mirrors the PlayerPrefs "Sound" value and is shared by every instance.
	/// </summary>
	public static bool soundEnable;

	exSpriteFont soundDescription;
	
	/// <summary>
	/// Index 0 is shown when sound is on and index 1 when it is off; the swap is skipped while the
	/// array is empty.
	/// </summary>
	public Sprite[] soundSprites ;
	SpriteRenderer soundImage ;
	bool cd;

	void Awake()
	{
		Instance = GetComponent<SoundController>();
		BackGroundSound = GameObject.Find ("SoundManager/BackGroundSound");
		Sfx1 = GameObject.Find ("SoundManager/SFX1");
		Sfx2 = GameObject.Find ("SoundManager/SFX2");
		Sfx3 = GameObject.Find ("SoundManager/SFX3");

		Sfx4 = GameObject.Find ("SoundManager/SFX4");
		// Menu objects are optional; when a path is missing the field stays null and
		// ChangeUIofSound skips it.
		if(GameObject.Find("MenuGroup/MainMenu/Sound_button/sound")!=null)
		{
			soundImage = GameObject.Find("MenuGroup/MainMenu/Sound_button/sound").gameObject.GetComponent<SpriteRenderer>();

		}

		if(GameObject.Find("MenuGroup/PauseMenu/Buttons/Button_Sound/SpriteFontObject")){
			soundDescription = GameObject.Find("MenuGroup/PauseMenu/Buttons/Button_Sound/SpriteFontObject").GetComponent<exSpriteFont>();
		}
		// On first run the preference is created as "on"; afterwards any stored string other than
		// "on" reads as disabled.
		if(!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetString("Sound","on");
			soundEnable = PlayerPrefs.GetString("Sound")=="on" ? true : false;
		}
		else
		{
			soundEnable = PlayerPrefs.GetString("Sound")=="on" ? true : false;
		}
		// Brings the label and icon in line with the loaded setting before any toggle happens.
		ChangeUIofSound(soundEnable);
	}
	
	/// <summary>
	/// Replaces whatever the background channel was playing; the volume is applied right after
	/// Play.
	/// </summary>
	void playBackGroundSfX(AudioClip Clip,bool loop,float volume = 1)
	{
		if(soundEnable)
		{
			BackGroundSound.GetComponent<AudioSource>().loop = loop;
			BackGroundSound.GetComponent<AudioSource>().clip = Clip;
			BackGroundSound.GetComponent<AudioSource>().audio.Play();
			BackGroundSound.GetComponent<AudioSource>().volume = volume;
		}

	}

	/// <summary>
	/// Uses the first effect channel that is not playing; when all four are busy the clip is
	/// dropped, so at most four effects overlap. Example: with SFX1 and SFX2 still sounding, a jump
	/// plays on SFX3.
	/// </summary>
	void PlayMusicSfx(AudioClip Clip, bool loop,float volume = 1f) {
		if(soundEnable) {
			if(Sfx1.GetComponent<AudioSource>().audio.isPlaying == false) {
				Sfx1.GetComponent<AudioSource>().loop = loop;
				Sfx1.GetComponent<AudioSource>().clip = Clip;
				Sfx1.GetComponent<AudioSource>().audio.Play();
				Sfx1.GetComponent<AudioSource>().volume = volume;
			}else if(Sfx2.GetComponent<AudioSource>().audio.isPlaying == false) {
				Sfx2.GetComponent<AudioSource>().loop = loop;
				Sfx2.GetComponent<AudioSource>().clip = Clip;
				Sfx2.GetComponent<AudioSource>().audio.Play();
				Sfx2.GetComponent<AudioSource>().volume = volume;
			}else if(Sfx3.GetComponent<AudioSource>().audio.isPlaying == false) {
				Sfx3.GetComponent<AudioSource>().loop = loop;
				Sfx3.GetComponent<AudioSource>().clip = Clip;
				Sfx3.GetComponent<AudioSource>().audio.Play();
				Sfx3.GetComponent<AudioSource>().volume = volume;
			}else if(Sfx4.GetComponent<AudioSource>().audio.isPlaying == false) {
				Sfx4.GetComponent<AudioSource>().loop = loop;
				Sfx4.GetComponent<AudioSource>().clip = Clip;
				Sfx4.GetComponent<AudioSource>().audio.Play();
				Sfx4.GetComponent<AudioSource>().volume = volume;
			}
		}
	}

	#region Game Sounds

	public void MainMenuSoundPlay() {
		if(MenuBackgroudSoundClip) {
			playBackGroundSfX(MenuBackgroudSoundClip,true,1f);
		}
		
	}
	
	public void ButtonClickPlay() {
		if(ButtonClickSoundClip) {
			PlayMusicSfx(ButtonClickSoundClip,false,1f);
		}
	}

	public void ButtonClickPlay(AudioClip Clip) {
		PlayMusicSfx(Clip,false,1f);
	}
	
	public void PlayerEntrySound() {
		if(PlayerEntrySoundClip) {
			PlayMusicSfx(PlayerEntrySoundClip,false,1f);
		}
	}
	
	public void PeanutCollectPlay() {
		if(PeanutCollectSoundClips.Count > 0){
			// The integer Random.Range returns 0 to 99 and the remainder picks an index; with
			// three clips this gives 0, 1 or 2.
			PlayMusicSfx(PeanutCollectSoundClips[Random.Range(0,100) % PeanutCollectSoundClips.Count],false,0.8f);
		}


	}
	
	public void PowerupCollectPlay() {
		if(PowerupCollectSoundClips.Count > 0){
			PlayMusicSfx(PowerupCollectSoundClips[Random.Range(0,100) % PowerupCollectSoundClips.Count],false,1f);
		}
	}
	
	public void PlayerJumpPlay() {
		if(playerJumpSoundClip) {
			PlayMusicSfx(playerJumpSoundClip,false,1f);
		}
	}
	
	public void PlayerDuckPlay() {
		if(playerDuckSoundClip) {
			PlayMusicSfx(playerDuckSoundClip,false,0.5f);
		}
	}
	
	public void CrateBreakSoundPlay() {
		if(crateBreakSoundClip) {
			PlayMusicSfx(crateBreakSoundClip,false,1f);
		}
	}

	public void ObstacleCollisionPlay() {
		if(ObstacleCollisionClips.Count > 0){
			PlayMusicSfx(ObstacleCollisionClips[Random.Range(0,100) % ObstacleCollisionClips.Count],false,1f);
		}
	}

	/// <summary>
	/// True starts playWaterRunSound at once and repeats it every 0.75 seconds; each true call adds
	/// another schedule, and one false call cancels all of them by name.
	/// </summary>
	public void WaterrunSoundPlay (bool t){
		if(t==false)
		{
			CancelInvoke("playWaterRunSound");
		}
		else
		{
			InvokeRepeating("playWaterRunSound",0,0.75f);
		}
	}
	public void playWaterRunSound()
	{
		PlayMusicSfx(WaterRunSoundClip,false,1f);
	}

	public void GameOverSoundPlay() {
		if(GameOverSoundClip) {
			PlayMusicSfx(GameOverSoundClip,false,0.4f);
		}
	}

	#endregion
	#region Menu Sounds
	public void PopInSoundPlay() {
		if(PopInSoundClip) {
			PlayMusicSfx(PopInSoundClip,false,1f);
		}
	}
	
	public void PopOutSoundPlay() {
		if(PopOutSoundClip) {
			PlayMusicSfx(PopOutSoundClip,false,1f);
		}
	}

	public void SwipePlaySound()
	{
		PopInSoundPlay();
	}
	
	public void FallPlayerSound() {
		if(FallPlayerSoundClip) {
			PlayMusicSfx(FallPlayerSoundClip,false,0.8f);
		}
	}
	#endregion


	/// <summary>
	/// Stops the background and all four effect channels; stopSound below stops only the background
	/// channel.
	/// </summary>
	public void StopSound() {
		if(BackGroundSound.GetComponent<AudioSource>().audio.isPlaying) {
			BackGroundSound.GetComponent<AudioSource>().audio.Stop();
		}
		if(Sfx1.GetComponent<AudioSource>().audio.isPlaying) {
			Sfx1.GetComponent<AudioSource>().audio.Stop();
		}
		if(Sfx2.GetComponent<AudioSource>().audio.isPlaying) {
			Sfx2.GetComponent<AudioSource>().audio.Stop();
		}
		if(Sfx3.GetComponent<AudioSource>().audio.isPlaying) {
			Sfx3.GetComponent<AudioSource>().audio.Stop();
		}
		if(Sfx4.GetComponent<AudioSource>().audio.isPlaying) {
			Sfx4.GetComponent<AudioSource>().audio.Stop();
		}
	}

	public void stopSound() {
		if(BackGroundSound.GetComponent<AudioSource>().audio.isPlaying) {
			BackGroundSound.GetComponent<AudioSource>().audio.Stop();
		}
	}

    public void PauseSounds (){
		// Pause and resume act only when a background clip is assigned, and neither consults
		// soundEnable.
		if(BackGroundSound.GetComponent<AudioSource>().audio.clip != null)
		{
			BackGroundSound.GetComponent<AudioSource>().audio.Pause();
		}

	}

	public void ResumeSound (){
		if(BackGroundSound.GetComponent<AudioSource>().audio.clip != null)
		{
			BackGroundSound.GetComponent<AudioSource>().audio.Play();
		}

	}

	/// <summary>
	/// Turning sound off stops every channel; turning it on resumes background music only when d is
	/// the Main level, so elsewhere nothing sounds until a play method runs.
	/// </summary>
	public void SoundMusicEnable(LevelSelection.levelName d)
	{
		if(soundEnable)
		{
			soundEnable = false;
			stopSound();
			StopSound();
			PlayerPrefs.SetString("Sound","off");
			ChangeUIofSound(soundEnable);
		}
		else
		{
			soundEnable = true;
			if(d==LevelSelection.levelName.Main)
			{
				ResumeSound();
			}
			PlayerPrefs.SetString("Sound","on");
			ChangeUIofSound(soundEnable);
		}
	}
	void ChangeUIofSound(bool b)
	{
		if(b)
		{
			if(soundDescription){
				soundDescription.text = "Sound On";
			}
			if(soundSprites.Length >0 && soundImage){
				soundImage.sprite = soundSprites[0];
			}
			
			
		}
		else
		{
			if(soundDescription){
				soundDescription.text = "Sound Off";
			}
			if(soundSprites.Length >0 && soundImage){
				soundImage.sprite = soundSprites[1];
			}
		}
	}

}
