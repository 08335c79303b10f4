using UnityEngine;

public class LAPluginsInitialization : MonoBehaviour {
  public static bool isPluginInitialized;

  public static bool adsRemoved {
    get {
      return UserStatsManger.adsRemoved;
    }
  }

  void Awake() {
    isPluginInitialized = ConsoliAds.Instance != null;
  }
}
