/*
 * Runs a parking mission: once a player car is known and within 40 units, four trigger detectors
 * must all report a match for the mission to complete. Completion pauses the game, shows the
 * finish panel with elapsed seconds and earnings, and records progress in PlayerPrefs. A bobbing
 * arrow marker and the elapsed timer advance every frame.
 */
using UnityEngine;
using UnityEngine.UI;

// Missions/ParkArea
public class ParkArea : MonoBehaviour {
	public int Earning;
	public Transform Arrow;
	private Transform Player;
	public TriggerDetect[] Triggers;
	public RCCCarCamera cam;
	public Transform Target;

	public Text TimeT;
	public Text EarningsT;
	private float time;
	private bool isFinish;
	public GameObject FinishPanel;
	public GameObject PlayersPanel;
	public Text FinishStatus;

	LanguageSystem languageSystem;

	// Use this for initialization
	void Awake () {
		languageSystem = gameObject.GetComponent<LanguageSystem>();
	}
	void Start () {
		arrowRising = true;
		// ADSManager is added at runtime here, and MissionCompleted later fetches it with
		// GetComponent to show the interstitial.
		gameObject.AddComponent<ADSManager>();
		gameObject.GetComponent<ADSManager>().CreateInterstital();
	}
	
	// Update is called once per frame
	void Update () {
		ArrowAnimation ();
		if (!isFinish) {
			time += Time.deltaTime;
		}
			// The player transform is taken from the camera's playerCar once it is set, and the
			// trailer check runs only within 40 units of this object.
			if (Player) {
				float dist = Vector3.Distance (Player.position, this.transform.position);
				if (dist < 40) {
					DetectTrailer ();
				}
			} else if (cam.playerCar) {
				Player = cam.playerCar;
			}
		}

	bool arrowFalling;
	bool arrowRising;
	bool completed;

	void DetectTrailer(){
		if (completed == false) {
			// Triggers needs at least four entries, and all four must be detecting in the same
			// frame.
			if (Triggers [0].isDetect && Triggers [1].isDetect && Triggers [2].isDetect && Triggers [3].isDetect) {
				isFinish = true;
				MissionCompleted ();
				// completed makes the mission complete only once per load.
				completed = true;
			}
		}
	}
		void MissionCompleted(){
		gameObject.GetComponent<ADSManager>().ShowInterstital();
		// For loaded level 3 this sets key Level4 and reads Level3finish; an already set finish
		// flag marks a replay, which shows a message and pays nothing.
		PlayerPrefs.SetInt ("Level"+(Application.loadedLevel+1),1);
		if(PlayerPrefs.GetInt ("Level"+Application.loadedLevel+"finish")==1){
			FinishStatus.text = languageSystem.takeData("YOU_CANT_EARN_MONEY_FROM");
                        Earning = 0;
			// With timeScale 0, Time.deltaTime reads 0, so the timer and the arrow freeze as well.
			Time.timeScale = 0;
			PlayersPanel.SetActive(false);
			FinishPanel.SetActive(true);
			TimeT.text = ((int)time).ToString();
			EarningsT.text = "$" + Earning;
		}else {
			FinishStatus.text = string.Empty;
			Time.timeScale = 0;
			PlayersPanel.SetActive(false);
			FinishPanel.SetActive(true);
			TimeT.text = ((int)time).ToString ();
			EarningsT.text = "$" + Earning;
			MoneySystem.MoneyAddRemove(Earning);
			PlayerPrefs.SetInt ("Level"+Application.loadedLevel+"finish",1);
		}

	}
	void ArrowAnimation(){
		if (arrowRising == true) {
			// Rises until y reaches 4, then falls until y reaches -0.15; arrowRising and
			// arrowFalling swap the phases.
			if (Arrow.position.y < 4) {
				// Lerping from y toward y + 5 by deltaTime * 1.35 adds 6.75 * deltaTime, about
				// 0.11 units per frame at 60 fps.
				Arrow.position = new Vector3 (Arrow.position.x, Mathf.Lerp (Arrow.position.y, Arrow.position.y + 5, Time.deltaTime * 1.35f), Arrow.position.z);
			} else {
				arrowRising = false;
				arrowFalling = true;
			}
		}
			if (arrowFalling == true) {
				if (Arrow.position.y > -0.15f) {
					Arrow.position = new Vector3 (Arrow.position.x, Mathf.Lerp (Arrow.position.y, Arrow.position.y - 5, Time.deltaTime * 1.35f), Arrow.position.z);
				} else {
					arrowFalling = false;
					arrowRising = true;
				}
			}
		
	}
}
