/*
 * A popup panel that plays an optional SFX when shown and, when hidden, also hides the shared
 * popup parent of the global canvas manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UHPopupPanel : MonoBehaviour {
  public Button closeButton;

  [Tooltip("Provide the index for SFX audio clip in UHAdioManager. A value of less then 0 will not play any audio clip.")]
  public int audioClipIndex = -1;

  void Start() {
    // Falls back to a direct child named CloseButton when none was assigned.
    if (closeButton == null && transform.Find("CloseButton") != null) {
      closeButton = transform.Find("CloseButton").GetComponent<Button>();
    }

    if (closeButton != null) {
      closeButton.onClick.AddListener(() => {
        hide();
      });
    }
  }

  public void hide() {
    gameObject.SetActive(false);
    UHGlobalCanvasManager.instance.hidePopupParent();
  }

  public void show() {
    if (audioClipIndex >= 0) {
      UHAudioManager.instance.playSFX(audioClipIndex);
    }
    gameObject.SetActive(true);
  }
}
