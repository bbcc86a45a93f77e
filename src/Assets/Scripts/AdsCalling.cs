/*
 * Shows an ad when the ad service reports one ready; otherwise it does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsCalling : MonoBehaviour {

	public void ShowInterstialAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}
}
