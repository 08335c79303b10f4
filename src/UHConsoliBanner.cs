using UnityEngine;

public class UHConsoliBanner : MonoBehaviour
{
    private void OnEnable()
    {
        // Invoke runs on scaled time, so with timeScale at 0 this never fires.
        Invoke("showBanner", 1);
    }

    private void showBanner()
    {
        if (UserStatsManger.adsRemoved == true)
        {
            return;
        }
        if (UHCallbackHandler.consoliInitialized == true)
        {
        }
        else
        {
            Debug.Log("consoli not initialized");
            return;
        }
    }
}
