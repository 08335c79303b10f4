using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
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
            // Price 0 always reads as purchased, even after setting false. Items sharing an
            // itemName share one key.
            return PlayerPrefs.GetInt("UHSWBASE_IGI_" + itemName, 0) != 0 || itemPrice == 0;
        }
        set
        {
            PlayerPrefs.SetInt("UHSWBASE_IGI_" + itemName, value == true ? 1 : 0);
        }
    }
}
