/*
 * Shows the coin count in this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserStatsItemHandler : MonoBehaviour {
  Text txtRef;
  void Start() {
    txtRef = GetComponent<Text>();
  }

  private void Update() {
    txtRef.text = string.Empty + UserStatsManger.coins;
  }
}
