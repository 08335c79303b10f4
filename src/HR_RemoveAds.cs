/*
 * Hides the three remove-ads buttons at start if LAPluginsInitialization reports ads removed;
 * RemoveAdsFunction can also be called directly to hide them.
 */
using UnityEngine;
using UnityEngine.UI;

public class HR_RemoveAds : MonoBehaviour
{
	public Button RemoveAdsLComplete;
	public Button RemoveAdsLFailed;
	public Button RemoveAdsMainMenu;

	// Use this for initialization
	void Start()
	{
		if(LAPluginsInitialization.adsRemoved)
		{
			RemoveAdsFunction();
		}
	}

	/// <summary>
	/// Only logs; it changes no state.
	/// </summary>
	public void RemoveAdsDummy()
	{
		Debug.Log("Ads Has been Removed");
	}

	public void RemoveAdsFunction()
	{
		RemoveAdsLFailed.gameObject.SetActive(false);
		RemoveAdsLComplete.gameObject.SetActive(false);
		RemoveAdsMainMenu.gameObject.SetActive(false);
	}
}
