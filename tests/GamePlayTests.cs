/*
 * Drives the gameplay scene through Program.LoadGamePlay: each test saves settings, lays out a
 * level, calls button methods directly, moves time on with Program.Wait, and checks texts, shown
 * objects, PlayerPrefs and the loaded scene. The tests run one at a time because they share the
 * static scene, the game's static flags and the PlayerPrefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GamePlayTests
{
	/// <summary>
	/// Saves the level, the control layout and 4 nitro before loading, so the new scene starts from
	/// them.
	/// </summary>
	static GamePlayScript Level(int level, int controls = 1)
	{
		PlayerPrefs.SetInt ("C_Level", level);
		PlayerPrefs.SetInt ("Controls", controls);
		PlayerPrefs.SetInt ("NosAmount", 4);
		return Program.LoadGamePlay ();
	}

	static bool[] ControlsShown(GamePlayScript game)
	{
		// Children 0, 1 and 2 of Controls are Buttons, Steer and Tilt.
		return Enumerable.Range (0, 3).Select (i => game.Controls.transform.GetChild (i).gameObject.activeSelf).ToArray ();
	}

	static GameCompleteScript Complete(int level)
	{
		return Level (level).CompleteDialog.GetComponent<GameCompleteScript> ();
	}

	static void Scene(string name)
	{
		Assert.Equal (name, Application.loadedLevelName);
		// No active GamePlayScript shows that the gameplay scene was left or emptied.
		Assert.Null (Object.FindObjectOfType<GamePlayScript> ());
	}

	[Fact]
	public void LevelStart()
	{
		// 80 is 60 + 10·2 for level 3, and layout 2 shows only Steer.
		GamePlayScript game = Level (3, 2);
		Assert.Equal ("Level 3", game.levelText.text);
		Assert.Equal ("80", game.TimeText.text);
		Assert.Equal ("4", game.nosCountText.text);
		Assert.Null (GameObject.Find ("BackLights"));
		Assert.Equal (new[] { false, true, false }, ControlsShown (game));
	}

	[Fact]
	public void ControlLayoutIsSavedForTheNextLevel()
	{
		GamePlayScript game = Level (1);
		game.SelectTilt ();
		Assert.Equal (new[] { false, false, true }, ControlsShown (game));
		// A fresh load of level 2 still shows Tilt, so the choice was saved.
		PlayerPrefs.SetInt ("C_Level", 2);
		Assert.Equal (new[] { false, false, true }, ControlsShown (Program.LoadGamePlay ()));
	}

	[Fact]
	public void CountdownThenRace()
	{
		GamePlayScript game = Level (1);
		game.StartGame ();
		Assert.Equal ("3", game.Starttext.text);
		// Each 0.8 s wait is eight frames, and three of them end the countdown.
		Program.Wait (0.8f);
		Assert.Equal ("2", game.Starttext.text);
		Program.Wait (0.8f);
		Assert.Equal ("1", game.Starttext.text);
		Program.Wait (0.8f);
		Assert.True (GamePlayScript.GameStart && game.Controls.activeSelf);
		Assert.False (game.levelText.gameObject.activeSelf);
	}

	[Fact]
	public void TimerCountsDownThenFails()
	{
		GamePlayScript game = Level (2);
		game.StartGame ();
		// Level 2 allows 60 + 10·1 = 70 seconds, and 66 more seconds run the clock out; the fail
		// dialog follows within 2.
		Program.Wait (6.9f);
		Assert.Equal ("1 : 05", game.TimeText.text);
		Program.Wait (66);
		Assert.True (game.FailedImg.activeSelf);
		Program.Wait (2);
		Assert.True (game.FailDialog.activeSelf);
	}

	[Fact]
	public void NitroPlaysWhileHeld()
	{
		GamePlayScript game = Level (1);
		game.NoseClicked (true);
		Assert.True (GamePlayScript.IsNitro && game.nosSound.isPlaying);
		game.NoseClicked (false);
		Assert.False (GamePlayScript.IsNitro || game.nosSound.isPlaying);
	}

	[Fact]
	public void VideoGivesThreeNitroOnlyWhenAvailable()
	{
		GamePlayScript game = Level (1);
		// With nitro at 0 the button is disabled; the video, offered by default, closes a frame
		// later, and the count then reads 7.
		GamePlayScript.NosCount = 0;
		game.UpdateNosCountText ();
		Assert.False (game.NosButton.interactable);
		game.AddNosOnVideo ();
		Program.Wait (0.1f);
		Assert.Equal ("7", game.nosCountText.text);
		Assert.True (game.NosButton.interactable);
		Assert.False (game.NosPanel.activeSelf);
		Assert.True (game.nosAddSuccessfullyText.activeSelf);
		Assert.Equal ("3", game.Starttext.text);
		Program.Wait (2);
		Assert.False (game.nosAddSuccessfullyText.activeSelf);

		game = Level (1);
		// With no video offered nothing is added, and the count stays at 4.
		ISMediationManager.instance.rewardedVideoAvailable = false;
		game.AddNosOnVideo ();
		Program.Wait (0.1f);
		Assert.Equal ("4", game.nosCountText.text);
	}

	[Fact]
	public void PoliceLightsToggle()
	{
		GamePlayScript game = Level (1);
		GameObject lights = Object.FindObjectOfType<PoliceLights> ().lights;
		// PoliceLights applies the toggle on its next Update, so a frame runs before each check.
		game.LightStatus ();
		Program.Wait (0.1f);
		Assert.True (lights.activeSelf);
		game.LightStatus ();
		Program.Wait (0.1f);
		Assert.False (lights.activeSelf);
	}

	[Fact]
	public void BrakesShowBackLights()
	{
		GamePlayScript game = Level (1);
		game.Brakes (true);
		// Find sees only active objects, so null means the back lights are hidden.
		Assert.NotNull (GameObject.Find ("BackLights"));
		game.Brakes (false);
		Assert.Null (GameObject.Find ("BackLights"));
	}

	[Fact]
	public void CrashFailsOrResetsTheCarForAVideo()
	{
		GamePlayScript game = Level (1);
		pointScript point = Object.FindObjectOfType<pointScript> ();
		point.CrashDialouge.SetActive (true);
		// Declining the video hides the crash dialog and shows the failure image.
		game.NoClickedCrashedDialouge ();
		Assert.False (point.CrashDialouge.activeSelf);
		Assert.True (game.FailedImg.activeSelf);

		point.CrashDialouge.SetActive (true);
		point.crashTimeFill.fillAmount = 0.5f;
		Rigidbody car = VehicleManagerScript.SelectedCar.GetComponent<Rigidbody> ();
		// The velocity lets the reset be seen clearing it; the expected position adds 1.6 to the
		// start point's height.
		car.velocity = Vector3.up;
		game.ShowRewardedVideoVehicle ();
		Program.Wait (0.1f);
		Assert.Equal (new Vector3 (10, 1.6f, 50), car.transform.position);
		Assert.Equal (Quaternion.Euler (0, 90, 0), car.transform.rotation);
		Assert.Equal (Vector3.zero, car.velocity);
		Assert.Equal (1, point.crashTimeFill.fillAmount);
		Assert.False (point.CrashDialouge.activeSelf);
	}

	[Fact]
	public void CompletePaysTheLevelAndUnlocksOnlyFromTheHighest()
	{
		// Level 20 pays 2400, taking cash from 100 to 2500; completing the highest unlocked level
		// unlocks the next, and 2 s later the dialog shows and nitro goes from 4 to 5.
		GamePlayScript game = Level (20);
		PlayerPrefs.SetInt ("Cash", 100);
		PlayerPrefs.SetInt ("T_Levels", 20);
		game.ShowGameComplete ();
		Assert.Equal ("2400", game.RewardCash.text);
		Assert.Equal (2500, PlayerPrefs.GetInt ("Cash"));
		Assert.Equal (21, PlayerPrefs.GetInt ("T_Levels"));
		Program.Wait (2);
		Assert.True (game.CompleteDialog.activeSelf);
		Assert.Equal (5, PlayerPrefs.GetInt ("NosAmount"));
		Level (1).ShowGameComplete ();
		Assert.Equal (21, PlayerPrefs.GetInt ("T_Levels"));
	}

	[Fact]
	public void PauseFreezesCountdownAndTimer()
	{
		GamePlayScript game = Level (1);
		game.StartGame ();
		game.pausebuttonclicked ();
		// While paused, 3 s pass with the countdown still at 3; after resuming, 2.9 s leave level
		// 1's 60 seconds at 0 : 59.
		Program.Wait (3);
		Assert.True (game.PauseDialouge.activeSelf);
		Assert.Equal ("3", game.Starttext.text);
		game.Resume ();
		Program.Wait (2.9f);
		Assert.Equal ("0 : 59", game.TimeText.text);
	}

	[Fact]
	public void NextRestartAndHome()
	{
		// Next after level 14 saves 15 and opens level selection; after level 15 it opens the main
		// menu.
		Level (14).NextClicked ();
		Assert.Equal (15, PlayerPrefs.GetInt ("C_Level"));
		Scene ("LevelSelection");
		Level (15).NextClicked ();
		Scene ("MainMenu");
		GamePlayScript game = Level (1);
		game.pausebuttonclicked ();
		game.RestartClicked ();
		Scene ("GamePlay");
		Assert.Equal (1, Time.timeScale);
		Level (1).HomeClicked ();
		Scene ("MainMenu");
	}

	[Fact]
	public void CompleteDialogNextRestartAndHome()
	{
		// The complete dialog's buttons: Next after level 19 leads to level selection, and after
		// level 20 to the main menu.
		Complete (19).NextClicked ();
		Scene ("LevelSelection");
		Complete (20).NextClicked ();
		Scene ("MainMenu");
		Complete (1).RestartClicked ();
		Scene ("GamePlay");
		Complete (1).HomeClicked ();
		Scene ("MainMenu");
	}
}
