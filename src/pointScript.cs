/*
 * Drives the crash-time fill and crash dialog: emptying the fill hides the dialog and calls
 * ShowGameOver on the gameplay instance, while refilling only sets the fill full.
 */
using UnityEngine;
using UnityEngine.UI;

public class pointScript : MonoBehaviour {

	public static bool timlimit;
	public Image crashTimeFill;
	public GameObject CrashDialouge;

	public void FillTimetoZero()
	{
		crashTimeFill.fillAmount = 0;
		HideCrashDialouge ();
		GamePlayScript.instance.ShowGameOver ();
	}

	public void FillTimeAgain()
	{
		crashTimeFill.fillAmount = 1;
	}

	public void HideCrashDialouge()
	{
		CrashDialouge.SetActive (false);
	}
}
