/*
 * Keeps the first instance alive across scene loads, initializes GameAnalytics, and restores
 * timeScale to 1 whenever no gameplay manager exists.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class UHDontDestroy : MonoBehaviour {
  private static UHDontDestroy instance;

  private void Awake() {
    GameAnalytics.Initialize();
  }

  void Start() {
    if (instance == null) {
      instance = this;
      DontDestroyOnLoad(gameObject);
    } else {
      Destroy(gameObject);
    }
  }

  void Update() {
    if (Time.timeScale == 0f && FindObjectOfType<UHGameplayManager>() == null) {
      Time.timeScale = 1f;
    }
  }
}
