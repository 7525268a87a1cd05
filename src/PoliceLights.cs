/*
 * Every frame, shows or hides its lights object to match activeLight.
 */
using UnityEngine;

public class PoliceLights : MonoBehaviour {

	public bool activeLight;
	public GameObject lights;

	void Update()
	{
		lights.SetActive (activeLight);
	}
}
