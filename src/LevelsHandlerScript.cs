/*
 * Publishes its start point as the static last checkpoint on Awake.
 */
using UnityEngine;

public class LevelsHandlerScript : MonoBehaviour {

	public static Transform lastCheckPointPosition;
	public Transform startPoint;

	void Awake()
	{
		lastCheckPointPosition = startPoint;
	}
}
