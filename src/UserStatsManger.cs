using UnityEngine;

/// <summary>
/// The player's coins and the remove-ads flag, kept in PlayerPrefs.
/// </summary>
public class UserStatsManger {
  public static int coins {
    get {
      return PlayerPrefs.GetInt("UHSWBASE_COINS", 0);
    }
    set {
      PlayerPrefs.SetInt("UHSWBASE_COINS", value);
    }
  }

  public static bool adsRemoved {
    get {
      return PlayerPrefs.GetInt("UHSWBASE_ADS_REMOVED", 0) != 0;
    }
    set {
      PlayerPrefs.SetInt("UHSWBASE_ADS_REMOVED", value == true ? 1 : 0);
    }
  }
}
