// A plain stand-in for the game's ad mediation service, which these machines can't reach: it shows no ad.
using UnityEngine;

public class ISMediationManager : MonoBehaviour {

	public static ISMediationManager instance;
	public bool rewardedVideoAvailable = true;

	void Awake()
	{
		instance = this;
	}

	public bool isAd()
	{
		return true;
	}

	public bool isRewardedVideoAvailable()
	{
		return rewardedVideoAvailable;
	}

	public void ShowInterstitial()
	{
		print ("Interstitial ad shown");
	}

	public void ShowRewardedVideo()
	{
		print ("Rewarded video shown");
		// The reward comes after the video closes: on the next frame.
		Invoke ("RewardedVideoClosed", 0f);
	}

	void RewardedVideoClosed()
	{
		if (GamePlayScript.Addnos) {
			GamePlayScript.Addnos = false;
			GamePlayScript.instance.Add3Nos ();
		}
		if (GamePlayScript.resetCar) {
			GamePlayScript.resetCar = false;
			GamePlayScript.instance.ResetVehicle ();
		}
	}
}
