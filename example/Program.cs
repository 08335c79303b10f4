// The start: loads the menu and plays level 0 as a player would, with the engine's part done by
// the stand-in in stubs/ (frames, clicks and the trigger contacts that physics would send).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
  const float FrameTime = 1 / 60f;

  public static void Main() {
    Scenes.Register();
    Host.Load(0);
    Host.Frame(FrameTime);

    Console.WriteLine("> click Level0");
    GameObject.Find("Level0").GetComponent<Button>().onClick.Invoke();
    Host.Frame(FrameTime);

    UHGameplayManager gameplay = UnityEngine.Object.FindObjectOfType<UHGameplayManager>();
    Host.Frame(FrameTime);
    Collider car = gameplay.player.GetComponent<Collider>();
    GameObject.Find("Checkpoint").SendMessage("OnTriggerEnter", car);
    while (gameplay.timerPaused) Host.Frame(FrameTime);
    Console.WriteLine("> intro over, driving to the spot");

    SNVehicleControl controls = Camera.main.GetComponent<SNVehicleControl>();
    GameObject spot = GameObject.Find("ParkingSpot");
    controls.VelocityInput(1);
    while (Vector3.Distance(car.transform.position, spot.transform.position) > 0.5f) Host.Frame(FrameTime);
    controls.VelocityInput(0);

    Console.WriteLine("> holding the spot");
    GameObject parkButton = null;
    while (parkButton == null) {
      spot.SendMessage("OnTriggerStay", car);
      Host.Frame(FrameTime);
      parkButton = GameObject.Find("ParkButton");
    }
    Console.WriteLine("> press park");
    parkButton.GetComponent<Button>().onClick.Invoke();

    UHPopupPanel complete = UHGlobalCanvasManager.instance.popups[4];
    for (int i = 0; i < 600 && !complete.gameObject.activeInHierarchy; i++) Host.Frame(FrameTime);

    Console.WriteLine("level complete popup shown: " + complete.gameObject.activeInHierarchy);
    Console.WriteLine("coins: " + UserStatsManger.coins);
    Console.WriteLine("unlocked level: " + UHLevelManager.instance.unlockedLevelForMode(UHLevelManager.instance.selectedMode));
    Console.WriteLine("best time: " + UHLevelManager.instance.selectedLevel.bestTime + " s");
  }
}
