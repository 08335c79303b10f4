/*
 * Declares serializable data for adverts and purchasable items, and a canvas manager that shows
 * and hides popups under one parent and loads scenes. An item counts as purchased once its
 * PlayerPrefs flag is set, or always when its price is 0. The manager exposes the first instance
 * through a static field.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class UHAdvertProperties
{

    public int index;
    public Sprite advertIcon;
    public string advertURL;
}

[System.Serializable]
public class InGameItem
{
    public string itemName;
    public int itemPrice;
    public bool purchased
    {
        get
        {
            // Free items (price 0) read as purchased even if the flag was never set, and setting
            // false cannot lock them.
            return PlayerPrefs.GetInt("UHSWBASE_IGI_" + itemName, 0) != 0 || itemPrice == 0;
        }
        set
        {
            PlayerPrefs.SetInt("UHSWBASE_IGI_" + itemName, value == true ? 1 : 0);
        }
    }
}

/// <summary>
/// Shows the popups of every scene; lives on the persistent root of scene 0.
/// </summary>
public class UHGlobalCanvasManager : MonoBehaviour {
  public static UHGlobalCanvasManager instance;

  public GameObject popupParent;
  public UHPopupPanel[] popups;

  void Awake() {
    if (instance == null) {
      instance = this;
    }
  }

  public void showPopup(int index) {
    popupParent.SetActive(true);
    popups[index].show();
  }

  public void hidePopup(int index) {
    popups[index].gameObject.SetActive(false);
  }

  public void hidePopupParent() {
    popupParent.SetActive(false);
  }

  public void hideAllPopups() {
    foreach (UHPopupPanel popup in popups) {
      popup.gameObject.SetActive(false);
    }
    hidePopupParent();
  }

  public void loadScene(int sceneIndex, bool hidePopups) {
    if (hidePopups) {
      hideAllPopups();
    }
    SceneManager.LoadScene(sceneIndex);
  }
}
