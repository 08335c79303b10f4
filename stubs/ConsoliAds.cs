// Stand-in for the ConsoliAds ad SDK, the object placed in the first scene: rewarded videos play to
// their end at once; interstitials and banners are logged. No network.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds : MonoBehaviour {
  public static ConsoliAds Instance;
  public static event Action onRewardedVideoAdCompletedEvent;

  HashSet<int> loadedRewarded = new HashSet<int>();

  void Awake() {
    if (Instance == null) Instance = this;
  }

  public void LoadRewarded(int sceneIndex) { loadedRewarded.Add(sceneIndex); }

  public void ShowRewardedVideo(int sceneIndex) {
    if (!loadedRewarded.Contains(sceneIndex)) {
      Debug.Log("ConsoliAds: no rewarded video loaded for " + sceneIndex);
      return;
    }
    Debug.Log("ConsoliAds: rewarded video " + sceneIndex + " completed");
    if (onRewardedVideoAdCompletedEvent != null) onRewardedVideoAdCompletedEvent();
  }

  public void ShowInterstitial(int sceneIndex) { Debug.Log("ConsoliAds: interstitial " + sceneIndex); }

  public void ShowBanner(int sceneIndex) { Debug.Log("ConsoliAds: banner " + sceneIndex); }
}
