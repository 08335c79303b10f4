using UnityEngine;

public class UHLevelSelectionManager : MonoBehaviour {
  /// <summary>
  /// The level item selected in the menu, followed by the random-play button.
  /// </summary>
  public int selectedLevelItem;
}
