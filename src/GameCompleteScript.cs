/*
 * Handles the buttons of a completion screen: each one sets the time scale back to 1 and loads a
 * scene, and Next also advances the stored "C_Level" value.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour
{

	public void NextClicked()
	{
		Time.timeScale = 1.0f;
		int level = PlayerPrefs.GetInt ("C_Level");
		level++;
		PlayerPrefs.SetInt ("C_Level",level);
		Application.LoadLevel ("LevelSelection");
		if (level > 20) {
			Application.LoadLevel ("MainMenu");
		}
	}

	public void RestartClicked()
	{
		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1.0f;
	}

	public void HomeClicked()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel ("MainMenu");

	}
}
