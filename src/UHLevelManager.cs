using UnityEngine;

public enum LevelMode {
  Parking
}

/// <summary>
/// Keeps the levels and the player's progress; lives on the persistent root of scene 0.
/// </summary>
public class UHLevelManager : MonoBehaviour {
  public static UHLevelManager instance;

  public Level[] levels;
  public LevelMode selectedMode;
  public int selectedLevelIndex;

  public Level selectedLevel {
    get {
      return levelsOfMode(selectedMode)[selectedLevelIndex];
    }
  }

  void Awake() {
    // A second root, destroyed by UHDontDestroy in its Start, must not take over.
    if (instance == null) {
      instance = this;
    }
  }

  public int unlockedLevelForMode(LevelMode mode) {
    return PlayerPrefs.GetInt("UHSWBASE_UNLOCKED_LEVEL_" + mode, 0);
  }

  /// <summary>
  /// Raises the selected mode's unlocked level by one, never past its last level.
  /// </summary>
  public void unlockNextLevel() {
    int lastLevel = levelsOfMode(selectedMode).Length - 1;
    PlayerPrefs.SetInt("UHSWBASE_UNLOCKED_LEVEL_" + selectedMode, Mathf.Min(unlockedLevelForMode(selectedMode) + 1, lastLevel));
  }

  Level[] levelsOfMode(LevelMode mode) {
    return System.Array.FindAll(levels, level => level.mode == mode);
  }
}
