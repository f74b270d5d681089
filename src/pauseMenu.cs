/*
 * Runs a pause menu tied to FMOD volume controls: Start copies the sound-effect and music VCA
 * volumes into two sliders and hides the menu, then each frame pushes slider values back to the
 * VCAs and labels, while Escape or resume toggles the menu. Other public methods play a menu sound
 * or change scene.
 */
using UnityEngine;
using UnityEngine.UI;
using FMOD.Studio;
using FMODUnity;

public class pauseMenu : MonoBehaviour {

	public GameObject PauseMenu; 
	public bool Pause; 

	public Slider sliderSound; 
	public float volume; 
	public float volumeMusic;
	public Text VolumeNumber;
	public Text VolumeMusicNumber;

	public Slider Music;

	public FMOD.Studio.EventInstance Menu_Sound;

	[FMODUnity.EventRef]
	public string MenuSound;
	// Use this for initialization
	void Start () {
	
		// Reading the VCAs first keeps Update from overwriting stored volumes with default slider
		// values.
		RuntimeManager.GetVCA("vca:/SoundEffect").getVolume (out volume);
		sliderSound.value = volume;

		RuntimeManager.GetVCA("vca:/Music").getVolume (out volumeMusic);
		Music.value = volumeMusic;


		Pause = false; 
		PauseMenu.SetActive(Pause); 
	}

	public void playSound(){
		Menu_Sound = RuntimeManager.CreateInstance (MenuSound);
		Menu_Sound.start ();
		// Released after start so FMOD frees it when playback ends.
		Menu_Sound.release ();
	}
	
	// Update is called once per frame
	void Update () {
		VolumeNumber.text = "" + sliderSound.value.ToString("0.0");
		RuntimeManager.GetVCA("vca:/SoundEffect").setVolume (sliderSound.value);

		VolumeMusicNumber.text = "" + Music.value.ToString("0.0");
		RuntimeManager.GetVCA("vca:/Music").setVolume (Music.value);



		if(Input.GetKeyDown(KeyCode.Escape)){ 
			Pause = !Pause; 
			PauseMenu.SetActive(Pause);
		
		}
	
	}

	public void restart(){ 
		Application.LoadLevel(1);
	}

	public void resume(){
		Pause = !Pause; 
		PauseMenu.SetActive (Pause ); 
	}

	public void backToMenu(){ 
		Application.LoadLevel ("MenuScene"); 
	}

	public void Quit(){ 
		Application.Quit(); 
	}
}
