/*
 * Shows an interstitial for sceneIndex shortly after the object is enabled, unless ads are removed
 * or the ad plugin isn't initialized. The delay is counted in unscaled time, so it still elapses
 * while the game is paused with timeScale 0.
 */
using System.Collections;
using UnityEngine;

public class UHConsoliAdsHandler : MonoBehaviour
{

    public int sceneIndex;

    void OnEnable()
    {
        if (UserStatsManger.adsRemoved == true)
        {
            return;
        }
        if (LAPluginsInitialization.isPluginInitialized == true)
        {
            // ShowAd checks the flags again when the 0.3 s delay ends.
            InvokeRealTime("ShowAd", 0.3f);
        }
        else
        {
            Debug.Log("consoli not initialized.");
            return;
        }
    }

    void ShowAd()
    {

        if (UserStatsManger.adsRemoved == true)
        {
            return;
        }
        if (LAPluginsInitialization.isPluginInitialized == true && LAPluginsInitialization.adsRemoved == false)
        {
            Debug.Log("showing ad for index: " + sceneIndex, this.gameObject);
            ConsoliAds.Instance.ShowInterstitial(sceneIndex);
        }
        else
        {
            Debug.Log("consoli not initialized");
            return;
        }
    }

    public void InvokeRealTime(string functionName, float delay)
    {
        StartCoroutine(InvokeRealTimeHelper(functionName, delay));
    }

    IEnumerator InvokeRealTimeHelper(string functionName, float delay)
    {
        float timeElapsed = 0;

        // Time.unscaledDeltaTime ignores timeScale, so this loop finishes even at timeScale 0.
        while (timeElapsed < delay)
        {
            timeElapsed += Time.unscaledDeltaTime;

            yield return null;
        }

        // SendMessage calls the named method on every component of this GameObject and reaches
        // private methods such as ShowAd.
        SendMessage(functionName);
    }
}
