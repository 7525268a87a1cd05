/*
 * On Awake, records its own object as the static selected car.
 */
using UnityEngine;

public class VehicleManagerScript : MonoBehaviour {

	public static GameObject SelectedCar;

	void Awake()
	{
		SelectedCar = gameObject;
	}
}
