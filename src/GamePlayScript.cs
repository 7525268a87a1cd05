/*
 * Runs one level's gameplay state and HUD. Awake loads the stored nitro count. Start reads
 * "C_Level" to pick the level label and time limit, and shows the saved control scheme. StartGame
 * runs a countdown that sets the static GameStart flag, after which Update counts currentTime down
 * and fails the level at zero. Success and failure each show an image first, then swap it for a
 * dialog after two chained one-second Invoke delays. Rewarded videos only raise the static Addnos
 * or resetCar flags after the ad is requested.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GamePlayScript : MonoBehaviour {

	/// <summary>
	/// Update runs the timer only while GameStart is true and GameComplete is false.
	/// </summary>
	public static bool GameStart;
	public static bool GameComplete;
	public GameObject Controls;
	public Text Starttext;
	public Text levelText;
	public GameObject PauseDialouge;
	public GameObject CompleteDialog;
	public GameObject FailDialog;
	public GameObject CompleteImg;
	public GameObject FailedImg;
	public Text RewardCash;
	public int[] Levelscash;
	public static int NosCount;
	public static bool IsNitro;
	public AudioSource nosSound;
	private GameObject BackLights;
	public GameObject Env;
	/// <summary>
	/// Awake assigns this, so the most recently awakened instance is the one held here.
	/// </summary>
	public static GamePlayScript instance;
	public static bool resetCar;
	public static bool Addnos;
	private PoliceLights policelightsObj;
	[SerializeField] public Text nosCountText;
	public Button NosButton;
	public Text TimeText;
	public float[] LevelTime;
	public static float currentTime;
	public GameObject nosAddSuccessfullyText;
	public GameObject NosOnComplete;
	public GameObject NosPanel;

	void Awake()
	{
		resetCar = false;
		instance = this;
		Time.timeScale = 1.0f;
		IsNitro = false;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a new player starts with no
		// nitro.
		NosCount = PlayerPrefs.GetInt ("NosAmount");
		nosCountText.text = NosCount + "";
	}
	void Start()
	{
		int level = PlayerPrefs.GetInt ("C_Level");
		levelText.text = "Level " + level;
		// "C_Level" is read as a 1-based index, so it must be at least 1 and no larger than
		// LevelTime's length; level 1 uses LevelTime[0].
		currentTime = LevelTime [level-1];
		// This shows raw seconds until Update starts writing the "m : ss" form.
		TimeText.text = "" + currentTime;

		GameStart = false;
		GameComplete = false;
		BackLights = GameObject.Find ("BackLights");
		// An object named "BackLights" must exist in the scene. It stays hidden until Brakes(true)
		// is called.
		BackLights.SetActive (false);
		policelightsObj = FindObjectOfType<PoliceLights>();
		// Values 1, 2 and 3 turn on children 0, 1 and 2 of Controls, matching SelectButtons,
		// SelectSteer and SelectTilt. Any other value leaves the children as they were set in the
		// scene.
		int control = PlayerPrefs.GetInt ("Controls", 1);
		if (control == 1) {
			print ("Control 1");
			Controls.transform.GetChild (0).gameObject.SetActive (true);
			Controls.transform.GetChild (1).gameObject.SetActive (false);
			Controls.transform.GetChild (2).gameObject.SetActive (false);
		} else if (control == 2) {
			print ("Control 2");
			Controls.transform.GetChild (0).gameObject.SetActive (false);
			Controls.transform.GetChild (1).gameObject.SetActive (true);
			Controls.transform.GetChild (2).gameObject.SetActive (false);
		} else if (control == 3) {
			print ("Control 3");
			Controls.transform.GetChild (0).gameObject.SetActive (false);
			Controls.transform.GetChild (1).gameObject.SetActive (false);
			Controls.transform.GetChild (2).gameObject.SetActive (true);

		}

	}

	public void SelectButtons()
	{
		Controls.transform.GetChild (0).gameObject.SetActive (true);
		Controls.transform.GetChild (1).gameObject.SetActive (false);
		Controls.transform.GetChild (2).gameObject.SetActive (false);
		PlayerPrefs.SetInt ("Controls", 1);
	}
	public void SelectSteer()
	{
		Controls.transform.GetChild (0).gameObject.SetActive (false);
		Controls.transform.GetChild (1).gameObject.SetActive (true);
		Controls.transform.GetChild (2).gameObject.SetActive (false);
		PlayerPrefs.SetInt ("Controls", 2);
	}
	public void SelectTilt()
	{
		Controls.transform.GetChild (0).gameObject.SetActive (false);
		Controls.transform.GetChild (1).gameObject.SetActive (false);
		Controls.transform.GetChild (2).gameObject.SetActive (true);
		PlayerPrefs.SetInt ("Controls", 3);
	}
	void Update()
	{
		// The else branch runs once at zero, because it sets GameComplete, which stops both
		// branches.
		if (GameStart && !GameComplete && currentTime > 0) {
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds (currentTime);
		} else if(GameStart && !GameComplete && currentTime <=0)
		{
			ShowGameOver ();
			GameComplete = true;
		}
	}
	string ToMinuteSeconds(float time)
	{
		// The cast applies before the division. For example, 125.7 becomes 125, which gives 2
		// minutes and 5 seconds, shown as "2 : 05".
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		if(seconds < 10)
		{
			return minutes +" : "+"0"+seconds;
		}
		return minutes +" : "+seconds;
	}

	public void StartGame()
	{
		StartCoroutine (StartText ());
	}


	public void AddNosOnVideo()
	{
		if (ISMediationManager.instance.isRewardedVideoAvailable ()) {
			ISMediationManager.instance.ShowRewardedVideo ();
			Addnos = true;
		}
	}


	public void Add3Nos()
	{
		// This starts from the stored amount and copies the result into NosCount; for example, 2
		// becomes 5. It also closes the panel and starts the countdown.
		int nos = PlayerPrefs.GetInt ("NosAmount");
		nos += 3;
		PlayerPrefs.SetInt ("NosAmount", nos);
		NosCount = nos;
		UpdateNosCountText ();
		NosPanel.SetActive (false);
		StartCoroutine (ShowNosAdded());
		StartGame ();
	}

	IEnumerator ShowNosAdded()
	{
		nosAddSuccessfullyText.SetActive (true);
		yield return new WaitForSeconds (2f);
		nosAddSuccessfullyText.SetActive (false);
	}

	public void UpdateNosCountText()
	{
		nosCountText.text = NosCount+"";
		// The nitro button is disabled when the count is 0.
		NosButton.interactable = NosCount > 0;
	}
	/// <summary>
	/// Shows 3, 2 and 1 at 0.8-second steps, about 2.4 seconds in all, before play and the controls
	/// are enabled.
	/// </summary>
	IEnumerator  StartText()
	{
		levelText.gameObject.SetActive (true);
		Starttext.text = ("3");
		yield return new WaitForSeconds(0.8f);
		Starttext.text = ("2");
		yield return new WaitForSeconds(0.8f);
		Starttext.text = ("1");
		yield return new WaitForSeconds(0.8f);
		levelText.gameObject.SetActive (false);
		GameStart = true;
		Controls.SetActive (true);
	}

	public void LightStatus()
	{
		policelightsObj.activeLight = !policelightsObj.activeLight;
	}

	//ui//
	public void NoClickedCrashedDialouge()
	{
		pointScript.timlimit = false;
		FindObjectOfType<pointScript >().FillTimetoZero();
		VehicleManagerScript.SelectedCar.tag = "Untagged";
	}

	public void ShowRewardedVideoVehicle()
	{
		if (ISMediationManager.instance.isRewardedVideoAvailable ()) {
			ISMediationManager.instance.ShowRewardedVideo ();
			resetCar = true;
		}
	}
	/// <summary>
	/// Puts the car 1.6 units above the last checkpoint, keeping only the checkpoint's yaw.
	/// Clearing GameComplete lets Update resume the timer. Velocities are zeroed so the car does
	/// not keep its crash momentum.
	/// </summary>
	public void ResetVehicle()
	{
		
		Vector3 angle = LevelsHandlerScript.lastCheckPointPosition.eulerAngles;
		Rigidbody car = VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>();
		car.isKinematic = false;
		car.MoveRotation(Quaternion.Euler(0,angle.y,0));
		car.MovePosition(LevelsHandlerScript.lastCheckPointPosition.position + Vector3.up*1.6f);
		pointScript.timlimit = false;
		FindObjectOfType<pointScript> ().FillTimeAgain ();
		FindObjectOfType<pointScript > ().HideCrashDialouge ();
		GameComplete = false;

		car.velocity = Vector3.zero;
		car.angularVelocity = Vector3.zero;
	}

	public void ShowGameOver()
	{
		FailedImg.SetActive (true);
		GameComplete = true;
		Controls.SetActive (false);
		// Failure sequence: the image appears now, ShowAdGameOver runs one second later and
		// schedules GameOverFun a further second on, so the dialog appears after about 2 seconds.
		Invoke("ShowAdGameOver",1f);
	}


	void ShowAdGameOver()
	{
		Invoke ("GameOverFun", 1f);
	}

	void GameOverFun()
	{
		FailedImg.SetActive (false);
		FailDialog.SetActive (true);
	}

	public void ShowGameComplete()
	{
		CompleteImg.SetActive (true);
		// "T_Levels" defaults to 1. Only finishing that exact level unlocks the next one; for
		// example, 3 becomes 4. Replaying an earlier level still pays cash.
		int ur_Level = PlayerPrefs.GetInt("T_Levels",1);
		int current_Level = PlayerPrefs.GetInt ("C_Level");
		print ("CURRENT Level IS : "+current_Level);
		int Cash = PlayerPrefs.GetInt ("Cash");
		// Levelscash uses the same 1-based level index as LevelTime.
		RewardCash.text = ""+Levelscash[current_Level-1];
		Cash += Levelscash [current_Level-1];
		PlayerPrefs.SetInt ("Cash",Cash);
		if (current_Level == ur_Level) {
			ur_Level++;
			print ("NEXT LEVEL");
			PlayerPrefs.SetInt ("T_Levels", ur_Level);
		}
		GameComplete = true;
		Invoke("ShowAdGameComplete",1f);
	}

	void ShowAdGameComplete()
	{
		Invoke ("GameCompleteFun",1f);
	}

	void GameCompleteFun()
	{
		CompleteImg.SetActive (false);
		CompleteDialog.SetActive (true);
		// Only the stored amount is raised here. NosCount and its text keep their values until
		// Awake runs in the next loaded scene.
		int nos = PlayerPrefs.GetInt ("NosAmount");
		nos++;
		PlayerPrefs.SetInt ("NosAmount", nos);
		StartCoroutine (ShowNosOnComplete());
	}

	IEnumerator ShowNosOnComplete()
	{
		NosOnComplete.SetActive (true);
		yield return new WaitForSeconds (2f);
		NosOnComplete.SetActive (false);
	}

	public void pausebuttonclicked()
	{
		// With timeScale at 0, Time.deltaTime is 0, so the countdown timer stops while paused.
		Time.timeScale = 0.0f;
		print ("Show unity Ad");
		PauseDialouge.SetActive (true);
		ISMediationManager.instance.ShowInterstitial ();
	}

	public void Resume()
	{
		Time.timeScale = 1.0f;
	}

	void ShowAd()
	{
		// An interstitial is shown here only when isAd() returns true.
		if (ISMediationManager.instance.isAd()) {
			ISMediationManager.instance.ShowInterstitial ();
		}
	}

	public void Brakes(bool status)
	{
		BackLights.SetActive (status);
	}

	public void NoseClicked(bool chek)
	{
		// IsNitro follows the button state, and the sound plays only while it is true.
		IsNitro = chek;
		if (chek) {
			nosSound.Play ();
		} else {
			nosSound.Stop ();
		}
	}
	public void NextClicked()
	{
		ShowAd ();
		Time.timeScale = 1.0f;
		int level = PlayerPrefs.GetInt ("C_Level");
		level++;
		PlayerPrefs.SetInt ("C_Level",level);
		Application.LoadLevel ("LevelSelection");
		// Past level 15, MainMenu is also requested, and the incremented level is already saved.
		if (level > 15) {
			Application.LoadLevel ("MainMenu");
		}
	}

	public void RestartClicked()
	{
		// Reloads the scene by the index that is currently loaded.
		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1.0f;
		ShowAd ();
	}

	public void HomeClicked()
	{
		ShowAd ();
		Time.timeScale = 1.0f;
		Application.LoadLevel ("MainMenu");
	}
}
