using UnityEngine;
using UnityEngine.UI;

public class UHConsoliFreeCashRV : MonoBehaviour
{
    public int sceneIndex;

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void OnDestroy()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= rewardedVideoComplete;
    }

    public bool isFreeCash;

    /// <summary>
    /// Starts true and is reset on each press; the completion handler pays only while this is
    /// false, so only a press of this button is paid, once.
    /// </summary>
    private bool rewarded = true;

    // Use this for initialization
    void Start()
    {
        if (LAPluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(sceneIndex);
        }
        // Static event, removed only in OnDestroy, so a disabled button still receives
        // completions.
        ConsoliAds.onRewardedVideoAdCompletedEvent += rewardedVideoComplete;
    }

    void Awake()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            rewarded = false;
            ConsoliAds.Instance.ShowRewardedVideo(sceneIndex);
        });
    }

    public void rewardedVideoComplete()
    {
        if (!rewarded)
        {
            // Free cash adds 100 coins; otherwise the completion revives through the scene's
            // UHGameplayManager, if one exists.
            if (isFreeCash)
            {
                UserStatsManger.coins += 100;
            }
            else
            {
                Debug.Log("is here");
                UHGameplayManager gm = FindObjectOfType<UHGameplayManager>();
                if (gm != null)
                {
                    gm.revive();
                }
                else
                {
                    Debug.Log("Nothing Found.");
                }
            }
            rewarded = true;
        }
    }
}
