using UnityEngine;

public class UHInGameItemsManager : MonoBehaviour {
  public static UHInGameItemsManager instance;

  /// <summary>
  /// Index of the car in UHGameplayManager.playerCars.
  /// </summary>
  public int selectedItem;

  void Awake() {
    if (instance == null) {
      instance = this;
    }
  }
}
