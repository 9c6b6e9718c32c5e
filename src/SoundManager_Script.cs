/*
 * A persistent sound manager whose child AudioSources are found by index. Child 0 plays music, 2
 * plays short effects, 3 plays level fail or complete sounds, and 4 plays crowd noise. The effects
 * slider drives children 2 and 3, and the music slider drives 0 and 4. Stored volumes are applied
 * in Awake. Other scripts reach it through the static _instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SoundManager_Script : MonoBehaviour {

	public static SoundManager_Script _instance;

	public Slider volumeSilder,musicSilder;
	public AudioClip mmSound,gpSound,buttonClick,levelFail,levelComplete,pickUp,crowdSound;

	// Use this for initialization
	
	void Awake(){
		// The first instance is kept across scene loads, and any later copy destroys its own game
		// object.
		if (_instance == null)
			_instance = this;
		else if (_instance != this)
			Destroy (gameObject);
		
		DontDestroyOnLoad (gameObject);
		
		set_AudioListinerVolume( PlayerPrefs.GetFloat(GameConstants.fxVolume , 0.8f)); // 0.8f is the default if the player pref is not set.

		set_AudioListinerMusic (PlayerPrefs.GetFloat (GameConstants.musicVolume, 0.4f)); // 0.4f is the default if the player pref is not set.
	}

	
	public void changeVolume(){
		
		// changeVolume and changeMusic_Vol save to PlayerPrefs, while the set_ methods below only
		// apply a value, so Awake can load volumes without writing them back.
		PlayerPrefs.SetFloat (GameConstants.fxVolume , volumeSilder.value);
		transform.GetChild (2).GetComponent <AudioSource> ().volume = volumeSilder.value;
		transform.GetChild (3).GetComponent <AudioSource> ().volume = volumeSilder.value;
		
	}
	
	
	public void changeMusic_Vol(){

		transform.GetChild (0).GetComponent <AudioSource> ().volume = musicSilder.value;
		transform.GetChild (4).GetComponent <AudioSource> ().volume = musicSilder.value;
		PlayerPrefs.SetFloat (GameConstants.musicVolume, musicSilder.value);
		
	}
	
	public void set_AudioListinerVolume(float volume){

		volumeSilder.value = volume;
		transform.GetChild (2).GetComponent <AudioSource> ().volume = volumeSilder.value;
		transform.GetChild (3).GetComponent <AudioSource> ().volume = volumeSilder.value;
	}

	
	public void set_AudioListinerMusic(float volume){

		transform.GetChild (0).GetComponent <AudioSource> ().volume = volume;
		transform.GetChild (4).GetComponent <AudioSource> ().volume = volume;
		musicSilder.value = volume;
	}

	public void playMusic_Sound(AudioClip clip){
		transform.GetChild (0).GetComponent <AudioSource> ().clip = clip;
		// Each play method replaces the clip on its shared source, so a new sound on child 2, such
		// as a pickup, cuts off one still playing, such as a click.
		transform.GetChild (0).GetComponent <AudioSource> ().Play ();
	}
	public void gp_Sound_Stop(){
		transform.GetChild (0).GetComponent <AudioSource> ().Stop ();
	}

	public void gp_Sound_Resume(){
		// Play after Stop starts the clip again from the beginning.
		transform.GetChild (0).GetComponent <AudioSource> ().Play ();
	}

	public void buttonClickSound(){
		
		transform.GetChild (2).GetComponent <AudioSource> ().clip = buttonClick;
		transform.GetChild (2).GetComponent <AudioSource> ().Play ();
	}

	public void levelFail_Or_CompleteSound(AudioClip clip){
		
		transform.GetChild (3).GetComponent <AudioSource> ().clip = clip;
		transform.GetChild (3).GetComponent <AudioSource> ().Play ();
	}

	public void Stop_levelFail_Or_CompleteSound(){
		
		transform.GetChild (3).GetComponent <AudioSource> ().Stop ();
	}

	public void PickUpSound(){

		transform.GetChild (2).GetComponent <AudioSource> ().clip = pickUp;
		transform.GetChild (2).GetComponent <AudioSource> ().Play ();
	}

	public void HitStartSound(AudioClip clip){
		
		transform.GetChild (2).GetComponent <AudioSource> ().clip = clip;
		transform.GetChild (2).GetComponent <AudioSource> ().Play ();
	}

	public void CrowdSoundPlay(){
		
		transform.GetChild (4).GetComponent <AudioSource> ().clip = crowdSound;
		transform.GetChild (4).GetComponent <AudioSource> ().Play ();
	}

	public void CrowdSoundStop(){
		transform.GetChild (4).GetComponent <AudioSource> ().Stop ();
	}

}
