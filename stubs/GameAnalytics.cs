// Stand-in for the GameAnalytics SDK: each call is logged; nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK;

public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

public static class GameAnalytics {
  public static void Initialize() { Debug.Log("GameAnalytics initialized"); }

  public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score) {
    Debug.Log("GameAnalytics " + progressionStatus + ": " + progression01 + progression02);
  }
}
