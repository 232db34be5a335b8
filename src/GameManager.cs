/*
 * Runs a level: on start it turns on the saved selected bus, aims the camera at it and takes that
 * bus's horn audio source. Each frame it drives the horn from a UI button, with a short fade-out
 * on release. Its button handlers pause, resume, restart or leave the level, and choose the next
 * scene from the saved bus selections. HornAudioSorce is shared by Update and the fade coroutine,
 * and ChangeVehicle replaces it whenever the camera's player car changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public AudioSource HornAudioSorce;
	public RCCUIController HornButton;
	public RCCCarCamera Camera;

	public GameObject Loading;
	public GameObject Pause;
	public GameObject PlayerUI;

	/// <summary>
	/// Indexed from zero while the saved keys count from one, so the flag for bus n turns on
	/// Buss[n-1].
	/// </summary>
	public List<GameObject> Buss = new List<GameObject>();

	/// <summary>
	/// True while no horn release is waiting for its fade. Update sets it false when it starts the
	/// horn and true when it hands the release to muteHornAudio.
	/// </summary>
	private bool hornReleased=true;

	void Start () {
	
		// Checks the saved flags Bus0isSelected to Bus5isSelected. If several are set, the last
		// one found becomes the camera target.
		for(int i=0;i<6;i++)
		{
			if(PlayerPrefs.GetInt("Bus"+i+"isSelected")==1)
			{
				Buss[i-1].SetActive(true);
				Camera.playerCar=Buss[i-1].transform;
				ChangeVehicle();
			}
		}

	}

	public void ChangeVehicle(){

		// Only direct children of the player car are searched for one named HornAudio. If none is
		// found, the previous source stays assigned.
		foreach (Transform child in Camera.playerCar) {
			if(child.name=="HornAudio")
			{
				HornAudioSorce=child.GetComponent<AudioSource>();
			}
		}
		
	}

	/// <summary>
	/// open stops time with timeScale 0 and resume sets it back to 1. restart reloads the current
	/// scene, and any other value loads scene 0. timeScale is reset before each load because it
	/// carries over into the next scene.
	/// </summary>
	public void PauseB(string type){
		if (type == "open") {
			PlayerUI.SetActive(false);
			Pause.SetActive(true);
			Time.timeScale = 0;
		} else if(type=="resume"){
			PlayerUI.SetActive(true);
			Pause.SetActive (false);
			Time.timeScale = 1;
		}else if(type=="restart"){
			Time.timeScale=1;
			Application.LoadLevel(Application.loadedLevel);
		}else{
			Time.timeScale=1;
			Application.LoadLevel(0);
		}
	}

	void Update () {
	
		// With no button assigned the horn never runs. Holding the button plays a looping clip at
		// full volume, and the first frame after release starts a single fade.
		if (HornButton) {
			if (HornButton.pressing) {
				HornAudioSorce.volume=1;
				if(HornAudioSorce.isPlaying==false)
				{
					HornAudioSorce.loop=true;
					HornAudioSorce.Play();
					hornReleased=false;
				}
			} else if(hornReleased==false) {
				hornReleased=true;
				StartCoroutine(muteHornAudio());
			}
		}

	}

	public void MainMenuButton(){
		Loading.SetActive(true);
		Time.timeScale=1;
		Application.LoadLevel(0);
	}	

	/// <summary>
	/// Scenes 6, 12, 20 and 25 act as gates: the next scene loads only if a high enough bus number
	/// is selected, otherwise scene 0 loads. For example, at scene 20 bus 4 or 5 is needed. Scene
	/// 30 returns to scene 0, and every other scene moves on by one.
	/// </summary>
	public void NextButton(){
		Loading.SetActive(true);
		Time.timeScale=1;

		if (Application.loadedLevel == 6) {
			if(PlayerPrefs.GetInt("Bus"+2+"isSelected")==1
			|| PlayerPrefs.GetInt("Bus"+3+"isSelected")==1
	   		|| PlayerPrefs.GetInt("Bus"+4+"isSelected")==1
		 	|| PlayerPrefs.GetInt("Bus"+5+"isSelected")==1){
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				Application.LoadLevel(0);
			}

		}else if(Application.loadedLevel==12){
			
			if(PlayerPrefs.GetInt("Bus"+3+"isSelected")==1
			   || PlayerPrefs.GetInt("Bus"+4+"isSelected")==1
			   || PlayerPrefs.GetInt("Bus"+5+"isSelected")==1){
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				Application.LoadLevel(0);
			}

		}else if(Application.loadedLevel==20){
			
			if(PlayerPrefs.GetInt("Bus"+4+"isSelected")==1
			   || PlayerPrefs.GetInt("Bus"+5+"isSelected")==1){
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				Application.LoadLevel(0);
			}
			
		}else if(Application.loadedLevel==25){
			
			if(PlayerPrefs.GetInt("Bus"+5+"isSelected")==1){
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				Application.LoadLevel(0);
			}
			
		}else if(Application.loadedLevel==30){
			Application.LoadLevel(0);
		}else{
			Application.LoadLevel(Application.loadedLevel+1);
		}

	}

	/// <summary>
	/// Fades in ten steps of about 9 ms, lowering volume by 0.1 each step. A new press mid-fade
	/// marks the horn held and stops the fade; Update then puts the volume back to 1. After the
	/// tenth step the clip stops and volume is reset to 1 for the next press.
	/// </summary>
	IEnumerator muteHornAudio(){
		for(int i=0;i<10;i++)
		{
			yield return new WaitForSeconds(0.0089f);
			if(HornButton.pressing){ hornReleased=false; yield break; }
			HornAudioSorce.volume-=0.1f;
			hornReleased=true;
			if(i==9)
			{
				HornAudioSorce.loop=false;
				HornAudioSorce.Stop();
				HornAudioSorce.volume=1;
			}
		}
	}

}
