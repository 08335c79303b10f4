/*
 * Shows a banner for sceneIndex one second after being enabled, unless ads are removed or the
 * plugin isn't initialized.
 */
using UnityEngine;

public class UHConsoliBanner : MonoBehaviour
{
    public int sceneIndex;

    private void OnEnable()
    {
        // Invoke counts scaled time, so the delay stalls at timeScale 0.
        Invoke("showBanner", 1);
    }

    private void showBanner()
    {
        if (UserStatsManger.adsRemoved == true)
        {
            return;
        }
        if (LAPluginsInitialization.isPluginInitialized == true)
        {
            ConsoliAds.Instance.ShowBanner(sceneIndex);
        }
        else
        {
            Debug.Log("consoli not initialized");
            return;
        }
    }
}
