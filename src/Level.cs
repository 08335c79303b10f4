/*
 * Holds per-level settings; the best time persists in PlayerPrefs under a key built from the
 * index.
 */
using GameAnalyticsSDK;
using UnityEngine;

[System.Serializable]
public class Level {
  public LevelMode mode;
  [SerializeField]
  private int index;
  public int totalTime = 60;
  public int totalLives = 5;

  public int bestTime {
    get {
      // Returns 0 until a time was saved for this index.
      return PlayerPrefs.GetInt("LEVEL_DATA_BEST_TIME_" + index, 0);
    }
    set {
      PlayerPrefs.SetInt("LEVEL_DATA_BEST_TIME_" + index, value);
    }
  }
}
