/*
 * On click, stores this button's control type in the static setting and refreshes an existing
 * SNVehicleControl, if any, to apply it.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class UHVehicleControlHandler : MonoBehaviour {
  public ControlType type;

  void Start() {
    GetComponent<Button>().onClick.AddListener(() => {
      SNVehicleControl.controlType = type;
      SNVehicleControl vehicleControl = FindObjectOfType<SNVehicleControl>();
      if (vehicleControl != null) {
        vehicleControl.updateControls();
      }
    });
  }
}
