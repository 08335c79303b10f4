/*
 * Drives a level-select button from how its level compares with the highest unlocked level of the
 * selected mode: unlocked levels load their scene, the next level unlocks after a rewarded video,
 * and later levels stay locked. The action is computed once in Awake, or every frame in Update for
 * the button with levelIndex -1, which follows the item chosen in UHLevelSelectionManager. A
 * completed video unlocks the next level, selects this level and loads nextSceneIndex with popups
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UHLevelLockButton : MonoBehaviour {
  public int levelIndex;
  public int nextSceneIndex;
  public int rvSceneIndex;
  public bool hideIfLocked;

  public bool connectButtonAction;

  public Sprite lockSprite;
  public Sprite rvSprite;

  /// <summary>
  /// 0 plays, 1 unlocks by rewarded video, 2 is locked; e.g. with unlocked level 3, index 3 gives
  /// 0, 4 gives 1, 5 gives 2.
  /// </summary>
  private int action;

  /// <summary>
  /// Static and shared by every button; starts true and is reset by a press, so one completed video
  /// unlocks and loads only once across all of them, and only after such a press.
  /// </summary>
  static bool rewarded = true;

  public Image lockImage;

  void OnEnable() {
    // Unsubscribed in OnDisable, so only enabled buttons react to a completed video.
    ConsoliAds.onRewardedVideoAdCompletedEvent += rewardedVideoComplete;
  }

  void OnDisable() {
    CancelInvoke();

    ConsoliAds.onRewardedVideoAdCompletedEvent -= rewardedVideoComplete;
  }

  void Awake() {
    int unlockedLevel = UHLevelManager.instance.unlockedLevelForMode(UHLevelManager.instance.selectedMode);
    if (levelIndex <= unlockedLevel) {
      action = 0;
    } else if (levelIndex == unlockedLevel + 1) {
      action = 1;
    } else {
      action = 2;
    }

    if (action == 0) {
      if (lockImage != null) {
        lockImage.gameObject.SetActive(false);
      }
    } else if (action == 1) {
      if (lockImage != null) {
        lockImage.sprite = rvSprite;
      }
    } else if (action == 2) {
      if (lockImage != null) {
        lockImage.sprite = lockSprite;
      }
      if (hideIfLocked) {
        gameObject.SetActive(false);
      }
    }

    // Requests a rewarded video load for every button, whatever its action.
    ConsoliAds.Instance.LoadRewarded(rvSceneIndex);
    if (connectButtonAction) {
      GetComponent<Button>().onClick.RemoveAllListeners();
      GetComponent<Button>().onClick.AddListener(() => {
        if (action == 0) {
          UHLevelManager.instance.selectedLevelIndex = levelIndex;
          UHGlobalCanvasManager.instance.loadScene(nextSceneIndex, true);
        } else if (action == 1) {
          rewarded = false;
          ConsoliAds.Instance.ShowRewardedVideo(rvSceneIndex);
        } else if (action == 2) {
          // Do Nothing.
        }
      });
    }
  }

  private void rewardedVideoComplete() {
    // Only the button of the level past the unlocked one acts on the video.
    if (!rewarded && action == 1) {
      UHLevelManager.instance.unlockNextLevel();
      UHLevelManager.instance.selectedLevelIndex = levelIndex;
      UHGlobalCanvasManager.instance.loadScene(nextSceneIndex, true);
      rewarded = true;
    }
  }

  // For Random play mode.
  void Update() {
    // Only the random-play button, marked by levelIndex -1, recomputes its action each frame.
    if (levelIndex != -1) {
      return;
    }

    int unlockedLevel = UHLevelManager.instance.unlockedLevelForMode(UHLevelManager.instance.selectedMode);
    int selectedItem = FindObjectOfType<UHLevelSelectionManager>().selectedLevelItem;
    if (selectedItem <= unlockedLevel) {
      action = 0;
    } else if (selectedItem == unlockedLevel + 1) {
      action = 1;
    } else {
      action = 2;
    }

    if (action == 0) {
      if (lockImage != null) {
        lockImage.gameObject.SetActive(false);
      }
      GetComponent<Image>().enabled = true;
    } else if (action == 1) {
      if (lockImage != null) {
        lockImage.sprite = rvSprite;
        lockImage.gameObject.SetActive(true);
      }
      gameObject.SetActive(true);
      GetComponent<Image>().enabled = true;
    } else if (action == 2) {
      if (lockImage != null) {
        lockImage.sprite = lockSprite;
        lockImage.gameObject.SetActive(true);
      }
      if (hideIfLocked) {
        // Only the Image is disabled here, so the object keeps running Update and can reappear
        // when another item is selected.
        GetComponent<Image>().enabled = false;
      }
    }
  }
}
