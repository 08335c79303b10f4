using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests {
  /// <summary>
  /// Camera.main is null when no enabled camera tagged MainCamera is live, so both properties throw
  /// a NullReferenceException outside a loaded level.
  /// </summary>
  static SNVehicleControl Controls { get { return Camera.main.GetComponent<SNVehicleControl>(); } }
  static EVP.VehicleCameraController VehicleCamera { get { return Camera.main.GetComponent<EVP.VehicleCameraController>(); } }
  /// <summary>
  /// This uses activeInHierarchy, so a popup only counts as shown when it and every ancestor,
  /// popupParent included, are active.
  /// </summary>
  static bool PopupShown(int index) { return UHGlobalCanvasManager.instance.popups[index].gameObject.activeInHierarchy; }

  [Fact]
  public void ControlTypeButtonSwitchesTheShownControls() {
    Play.Playing();
    SNVehicleControl.controlType = ControlType.Arrows;
    // The handler's type is set while the object is inactive, and only then is it activated and
    // one frame run. Whatever the handler does on activation and on its first frame therefore
    // already sees Steering before the click.
    GameObject go = Play.Inactive("SteeringChoice", typeof(Button), typeof(UHVehicleControlHandler));
    go.GetComponent<UHVehicleControlHandler>().type = ControlType.Steering;
    go.SetActive(true);
    Host.Frame(Play.Dt);

    go.GetComponent<Button>().onClick.Invoke();
    Assert.Equal(ControlType.Steering, SNVehicleControl.controlType);
    // The control sets are indexed by the ControlType value, as the later
    // controls[(int)controlType] lookups show, so clicking Steering shows index 1 and hides index
    // 0.
    Assert.False(Controls.controls[0].activeSelf);
    Assert.True(Controls.controls[1].activeSelf);
    // controlType is static, so it is put back to Arrows for the tests that follow.
    SNVehicleControl.controlType = ControlType.Arrows;
  }

  [Fact]
  public void LevelStartsWithTheIntroThenPlay() {
    UHGameplayManager gameplay = Play.Level(0, scene => {
      // The callback gets the index of each scene as it is built. Changing level 0's totalLives in
      // scene 0 is what the remainingLives value of 3 checked below depends on.
      if (scene == 0) Object.FindObjectOfType<UHLevelManager>().levels[0].totalLives = 3;
    });
    Assert.Contains("GameAnalytics Start: Level0", Play.Log.ToString());
    // During the intro all four must be false: neither control set shown, the vehicle camera off
    // and the timer paused. One OR'd assert fails if any of them holds.
    Assert.False(Controls.controls[0].activeSelf || Controls.controls[1].activeSelf || VehicleCamera.enabled || !gameplay.timerPaused);
    Assert.Equal(new[] { 3, 60 }, new[] { gameplay.remainingLives, gameplay.remainingSeconds });
    // With three lives, icon index 2 is fully opaque and icon index 3 has alpha 0.
    Assert.Equal(new[] { 1f, 0f }, new[] { gameplay.damageIcons[2].color.a, gameplay.damageIcons[3].color.a });
    Assert.True(gameplay.player.transform.position == GameObject.Find("Spawn").transform.position);

    while (gameplay.timerPaused) Host.Frame(Play.Dt);
    Assert.True(Controls.controls[(int)SNVehicleControl.controlType].activeSelf && VehicleCamera.enabled);
    Assert.Same(gameplay.player.transform, VehicleCamera.target);

    Host.Clear();
    Scenes.Register();
    Host.Load(1);
    Host.Frame(Play.Dt);
    Assert.NotNull(GameObject.Find("Menu"));
  }

  [Fact]
  public void TimerCountsDownAndFailsAtZero() {
    UHGameplayManager gameplay = Play.Playing();
    // The timer text trails the counter by one tick. 125 seconds is 2 min 5 s, so it shows "02:05"
    // while remainingSeconds has already dropped to 124.
    gameplay.remainingSeconds = 125;
    gameplay.remainingLives = 3;
    Play.Seconds(1);
    Assert.Equal("02:05", gameplay.timerText.text);
    Assert.Equal(124, gameplay.remainingSeconds);
    Assert.Equal("Tick", gameplay.damageIcons[2].sprite.name);
    Assert.Equal("Cross", gameplay.damageIcons[3].sprite.name);

    // While timerPaused is set, two seconds of frames leave the count at 124.
    gameplay.timerPaused = true;
    Play.Seconds(2);
    Assert.Equal(124, gameplay.remainingSeconds);

    gameplay.timerPaused = false;
    // With the count already at 0, one more second takes the fail path: popup 5 opens and a Fail
    // event for Level0 is logged.
    gameplay.remainingSeconds = 0;
    Play.Seconds(1);
    Assert.True(PopupShown(5));
    Assert.Contains("GameAnalytics Fail: Level0", Play.Log.ToString());
  }

  [Fact]
  public void InputsDriveTheCurrentCar() {
    UHGameplayManager gameplay = Play.Playing();
    Vector3 start = gameplay.player.transform.position;
    // Steering reaches the current car's controller unchanged (-0.5), and full throttle for half a
    // second moves it forward along +z.
    Controls.VelocityInput(1);
    Controls.SteerInput(-0.5f);
    Assert.Equal(-0.5f, gameplay.player.GetComponent<EVP.VehicleController>().steerInput);
    Play.Seconds(0.5f);
    Assert.True(gameplay.player.transform.position.z > start.z);

    // After the car is destroyed, forceUpdateTransform is called before further input. The test
    // expects the next throttle of 0.5 on gameplay.player's controller.
    Object.Destroy(gameplay.player);
    Controls.forceUpdateTransform();
    Controls.VelocityInput(0.5f);
    Assert.Equal(0.5f, gameplay.player.GetComponent<EVP.VehicleController>().throttleInput);
  }

  [Fact]
  public void PlayerHitCostsOneLifeThenImmunity() {
    UHGameplayManager gameplay = Play.Playing();
    GameObject wall = new GameObject("Wall", typeof(GameplayDamageHandler), typeof(ObstacleDamageHandler));
    // Two hits in the same frame cost only one life: lives go from 5 to 4. After 1.1 s the
    // immunity has ended, so the next hit takes the count to 3.
    wall.SendMessage("OnCollisionEnter", new Collision(Play.Car));
    wall.SendMessage("OnCollisionEnter", new Collision(Play.Car));
    Assert.Equal(4, gameplay.remainingLives);
    Assert.Contains("Damaged", Play.Log.ToString());

    Play.Seconds(1.1f);
    wall.SendMessage("OnCollisionEnter", new Collision(Play.Car));
    Assert.Equal(3, gameplay.remainingLives);
  }

  [Fact]
  public void HoldingTheSpotParksAndCompletesTheLevel() {
    UHGameplayManager gameplay = Play.Playing();
    GameObject spot = GameObject.Find("ParkingSpot");
    ParkingHandler parking = spot.GetComponent<ParkingHandler>();
    // The car is placed on the spot so the trigger's position checks pass before OnTriggerStay is
    // sent.
    gameplay.player.transform.position = spot.transform.position;

    spot.SendMessage("OnTriggerStay", Play.Car);
    Play.Seconds(1.5f);
    // The fill rate follows from this: 0.5 after 1.5 s means a full slider takes 3 s.
    Assert.Equal(0.5f, parking.slider.value, 2);
    // Leaving the spot hides the slider, and the progress restarts on the next stay. At 2.9 s the
    // park button is still missing, and by 3.1 s it has appeared.
    spot.SendMessage("OnTriggerExit", Play.Car);
    Host.Frame(Play.Dt);
    Assert.False(parking.sliderParent.gameObject.activeSelf);

    spot.SendMessage("OnTriggerStay", Play.Car);
    Play.Seconds(2.9f);
    Assert.Null(GameObject.Find("ParkButton"));
    Play.Seconds(0.2f);
    GameObject.Find("ParkButton").GetComponent<Button>().onClick.Invoke();
    // Parking makes the car kinematic. About 2 s later popup 4 (the win popup) opens and exactly
    // one Complete event is logged.
    Assert.True(gameplay.player.GetComponent<Rigidbody>().isKinematic);
    Play.Seconds(2.1f);
    Assert.True(PopupShown(4));
    Assert.Equal(1, Play.Count("GameAnalytics Complete"));
  }

  [Fact]
  public void WinPaysKeepsShortestTimeAndUnlocksNext() {
    UHGameplayManager gameplay = Play.Playing(0);
    gameplay.remainingSeconds = 40;
    // The level starts with 60 seconds. Finishing with 40 left records 60 - 40 = 20 as bestTime
    // and unlocks level 1 for Parking.
    gameplay.levelComplete(true);
    Assert.Equal(new[] { 250, 20, 1 }, new[] { UserStatsManger.coins, UHLevelManager.instance.selectedLevel.bestTime, UHLevelManager.instance.unlockedLevelForMode(LevelMode.Parking) });
    Assert.True(PopupShown(4));
    Assert.Contains("GameAnalytics Complete: Level0", Play.Log.ToString());

    Host.Load(1);
    // The reload replaces the scene's objects, so the new manager is looked up after Host.Load.
    gameplay = Object.FindObjectOfType<UHGameplayManager>();
    Host.Frame(Play.Dt);
    gameplay.remainingSeconds = 30;
    // A run with 30 seconds left took 30 s, which is longer than 20, so bestTime stays at 20.
    gameplay.levelComplete(true);
    Assert.Equal(20, UHLevelManager.instance.selectedLevel.bestTime);

    // Completing level index 2 opens popup 7 instead of 4, and the Parking unlock count then reads
    // 2.
    UHLevelManager.instance.selectedLevelIndex = 2;
    Host.Load(1);
    Host.Frame(Play.Dt);
    Object.FindObjectOfType<UHGameplayManager>().levelComplete(true);
    Assert.True(PopupShown(7));
    Assert.Equal(2, UHLevelManager.instance.unlockedLevelForMode(LevelMode.Parking));
  }

  [Fact]
  public void PauseFreezesAndUnpauseResumes() {
    UHGameplayManager gameplay = Play.Playing();
    int seconds = gameplay.remainingSeconds;
    gameplay.pause();
    // Pausing opens popup 6 and sets timeScale to 0. Two seconds of frames then leave
    // remainingSeconds unchanged.
    Assert.True(PopupShown(6) && Time.timeScale == 0);
    Play.Seconds(2);
    Assert.Equal(seconds, gameplay.remainingSeconds);

    // Unpausing hides popup 6 itself (activeSelf, not just its parent) and restores timeScale 1,
    // so the countdown moves again.
    gameplay.unpause();
    Assert.False(UHGlobalCanvasManager.instance.popups[6].gameObject.activeSelf || Time.timeScale != 1);
    Play.Seconds(2);
    Assert.True(gameplay.remainingSeconds < seconds);
  }

  [Fact]
  public void ReviveVideoRespawnsAtTheLastCheckpoint() {
    UHGameplayManager gameplay = Play.Playing(0, scene => {
      if (scene != 1) return;
      // The checkpoint is added only to scene 1 and carries artificial gravity, so the revived car
      // is expected to get TEMP_ArtificialForce enabled.
      GameObject checkpoint = Scenes.Make("RampCheckpoint", null, typeof(BoxCollider), typeof(CheckpointHandler));
      checkpoint.transform.position = new Vector3(5, 0, 30);
      checkpoint.GetComponent<CheckpointHandler>().activateArtificialGravity = true;
    });
    GameObject oldCar = gameplay.player;
    GameObject.Find("RampCheckpoint").SendMessage("OnTriggerEnter", Play.Car);
    gameplay.remainingLives = 1;
    // Losing with one life left opens the fail popup, whose ReviveButton appears after a frame.
    gameplay.levelComplete(false);
    Host.Frame(Play.Dt);

    GameObject.Find("ReviveButton").GetComponent<Button>().onClick.Invoke();
    Assert.False(UHGlobalCanvasManager.instance.popupParent.activeSelf);
    Assert.Equal(new[] { 5, 60 }, new[] { gameplay.remainingLives, gameplay.remainingSeconds });
    // oldCar == null holds because the engine's == treats a destroyed object as null. The new car
    // stands at the checkpoint's (5, 0, 30) with lives and seconds back at 5 and 60.
    Assert.True(oldCar == null && gameplay.player.transform.position == new Vector3(5, 0, 30));
    Assert.True(gameplay.player.GetComponent<TEMP_ArtificialForce>().enabled);
    Assert.Same(gameplay.player.transform, VehicleCamera.target);
  }

  [Fact]
  public void CheckpointRecordsThePlayerOnly() {
    Play.Playing();
    GameObject checkpoint = GameObject.Find("Checkpoint");
    // A collider that isn't the player's is ignored. The == null check goes through the engine's
    // rule, under which a destroyed transform would also count as null.
    checkpoint.SendMessage("OnTriggerEnter", new GameObject("Ball", typeof(BoxCollider)).GetComponent<Collider>());
    Assert.True(CheckpointHandler.lastCheckpoint == null);
    checkpoint.SendMessage("OnTriggerEnter", Play.Car);
    Assert.Same(checkpoint.transform, CheckpointHandler.lastCheckpoint);
  }

  [Fact]
  public void LeavingTheTrackFailsUnlessPaused() {
    Play.Playing();
    GameObject track = GameObject.Find("Track");
    // While paused is set, leaving the track shows nothing. Cleared, the same exit opens the fail
    // popup 5.
    track.GetComponent<OnTrackHandler>().paused = true;
    track.SendMessage("OnTriggerExit", Play.Car);
    Assert.False(PopupShown(5));
    track.GetComponent<OnTrackHandler>().paused = false;
    track.SendMessage("OnTriggerExit", Play.Car);
    Assert.True(PopupShown(5));
  }

  /// <summary>
  /// The ramp exists only in scene 1 and only acts on levels listed in levels, here just level 0.
  /// "Arr" is built so the test can check it is destroyed after the lift.
  /// </summary>
  static void BuildRamp(int scene) {
    if (scene != 1) return;
    RampTrigger ramp = Scenes.Make("Ramp", null, typeof(BoxCollider), typeof(Animator), typeof(RampTrigger)).GetComponent<RampTrigger>();
    ramp.transform.position = new Vector3(0, 0, 10);
    ramp.levels = new[] { 0 };
    ramp.animator = ramp.GetComponent<Animator>();
    ramp.newPosition = Scenes.Make("RampTop", null).transform;
    ramp.newPosition.position = new Vector3(0, 20, 50);
    ramp.fadeImage = Scenes.Make("Fade", null, typeof(Image)).GetComponent<Image>();
    ramp.fadeImage.color = new Color(0, 0, 0, 0);
    Scenes.Make("Arr", null);
  }

  [Fact]
  public void RampLiftsTheCarOnItsLevelsOnly() {
    UHGameplayManager gameplay = Play.Playing(1, BuildRamp);
    GameObject ramp = GameObject.Find("Ramp");
    gameplay.player.transform.position = ramp.transform.position;
    // On level 1 the ramp is not in its levels list, so the car stays non-kinematic.
    ramp.SendMessage("OnTriggerStay", Play.Car);
    Assert.False(gameplay.player.GetComponent<Rigidbody>().isKinematic);

    gameplay = Play.Playing(0, BuildRamp);
    ramp = GameObject.Find("Ramp");
    gameplay.player.transform.position = ramp.transform.position;
    ramp.SendMessage("OnTriggerStay", Play.Car);
    // On level 0, staying on the ramp makes the car kinematic, sets the animator's "up" bool and
    // hides the active control set.
    Assert.True(gameplay.player.GetComponent<Rigidbody>().isKinematic && ramp.GetComponent<Animator>().GetBool("up"));
    Assert.False(Controls.controls[(int)SNVehicleControl.controlType].activeSelf);

    // By 3.2 s the fade image has started to darken. After 2 s more the car stands one unit past
    // RampTop in z, at (0, 20, 51). It has physics again, artificial force on and "Arr" gone, the
    // fade has cleared and the controls are back.
    Play.Seconds(3.2f);
    Assert.True(GameObject.Find("Fade").GetComponent<Image>().color.a > 0);
    Play.Seconds(2);
    Assert.True(gameplay.player.transform.position == new Vector3(0, 20, 51));
    Assert.False(gameplay.player.GetComponent<Rigidbody>().isKinematic);
    Assert.True(gameplay.player.GetComponent<TEMP_ArtificialForce>().enabled && GameObject.Find("Arr") == null);
    Assert.True(GameObject.Find("Fade").GetComponent<Image>().color.a <= 0);
    Assert.True(Controls.controls[(int)SNVehicleControl.controlType].activeSelf);
  }

  [Fact]
  public void StuntCameraRunsEachPass() {
    Play.Playing(0, scene => {
      if (scene != 1) return;
      GameObject stunt = Scenes.Make("Stunt", null);
      // LookCamera is made first, so it is Stunt's child 0, which the test reads back through
      // GetChild(0). The Position objects are children of the trigger.
      Scenes.Make("LookCamera", stunt.transform).SetActive(false);
      GameObject effects = Scenes.Make("Trigger", stunt.transform, typeof(HR_TriggerStuntEffects));
      effects.GetComponent<HR_TriggerStuntEffects>().CameraPerPositionTime = 0.5f;
      Scenes.Make("Position0", effects.transform).transform.position = new Vector3(1, 0, 0);
      Scenes.Make("Position1", effects.transform).transform.position = new Vector3(2, 0, 0);
    });
    GameObject trigger = GameObject.Find("Trigger");
    GameObject lookCamera = trigger.transform.parent.GetChild(0).gameObject;

    // Two passes check that the effect can run again after finishing. Each pass sets timeScale to
    // 0.5, shows LookCamera at Position0 and then at Position1, and then restores timeScale 1 and
    // hides the camera.
    for (int pass = 0; pass < 2; pass++) {
      trigger.SendMessage("OnTriggerEnter", Play.Car);
      Host.Frame(Play.Dt);
      Assert.True(Time.timeScale == 0.5f && lookCamera.activeSelf);
      Assert.True(lookCamera.transform.position == new Vector3(1, 0, 0));
      // Each 1.1 s step is longer than one CameraPerPositionTime of 0.5 s, even at the 0.5 time
      // scale the effect sets.
      Play.Seconds(1.1f);
      Assert.True(lookCamera.transform.position == new Vector3(2, 0, 0));
      Play.Seconds(1.1f);
      Assert.True(Time.timeScale == 1 && !lookCamera.activeSelf);
    }
    // Debug.LogException writes lines starting with "Exception", so this catches exceptions the
    // effect logged.
    Assert.DoesNotContain("Exception", Play.Log.ToString());
  }

  [Fact]
  public void CameraViewFixesOnTheCarsFirstGrandchild() {
    UHGameplayManager gameplay = Play.Playing();
    gameplay.ChangeCameraView();
    // The fixed anchor is the car's first child's first child. After a frame the main camera sits
    // exactly at that anchor.
    Transform anchor = gameplay.player.transform.GetChild(0).GetChild(0);
    Assert.Equal(EVP.VehicleCameraController.Mode.Fixed, VehicleCamera.mode);
    Assert.Same(anchor, VehicleCamera.targetFixedPosition);
    Host.Frame(Play.Dt);
    Assert.True(Camera.main.transform.position == anchor.position);
  }
}
