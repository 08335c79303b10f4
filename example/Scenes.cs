// The engine's part: the scenes as Unity's loader would build them from the project's scene files.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
  public const int LevelCount = 3;

  public static void Register() {
    Host.Scene(0, BuildMenu);
    Host.Scene(1, BuildLevel);
  }

  public static GameObject Make(string name, Transform parent, params Type[] components) {
    GameObject go = new GameObject(name, components);
    go.transform.parent = parent;
    return go;
  }

  /// <summary>Scene 0: the persistent root with the popups, and the menu.</summary>
  public static void BuildMenu() {
    GameObject root = Make("Root", null, typeof(UHDontDestroy), typeof(ConsoliAds), typeof(UHLevelManager), typeof(UHInGameItemsManager),
      typeof(UHAudioManager), typeof(UHGlobalCanvasManager), typeof(LAPluginsInitialization));

    UHLevelManager levelManager = root.GetComponent<UHLevelManager>();
    levelManager.levels = new Level[LevelCount];
    for (int i = 0; i < LevelCount; i++) {
      levelManager.levels[i] = new Level();
      typeof(Level).GetField("index", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(levelManager.levels[i], i);
    }

    UHAudioManager audio = root.GetComponent<UHAudioManager>();
    audio.musicSource = root.AddComponent<AudioSource>();
    audio.sfxSource = root.AddComponent<AudioSource>();
    audio.bgmClips = new[] { new AudioClip { name = "Menu" }, new AudioClip { name = "Garage" }, new AudioClip { name = "Level" } };
    audio.sfxClips = new[] { new AudioClip { name = "Popup" } };

    UHGlobalCanvasManager canvas = root.GetComponent<UHGlobalCanvasManager>();
    canvas.popupParent = Make("Popups", root.transform);
    canvas.popups = new UHPopupPanel[8];
    for (int i = 0; i < canvas.popups.Length; i++) {
      canvas.popups[i] = Make("Popup" + i, canvas.popupParent.transform, typeof(UHPopupPanel)).GetComponent<UHPopupPanel>();
      Make("CloseButton", canvas.popups[i].transform, typeof(Button));
      canvas.popups[i].gameObject.SetActive(false);
    }
    canvas.popups[4].audioClipIndex = 0;
    UHConsoliFreeCashRV revive = Make("ReviveButton", canvas.popups[5].transform, typeof(Button), typeof(UHConsoliFreeCashRV)).GetComponent<UHConsoliFreeCashRV>();
    revive.sceneIndex = 3;
    canvas.popupParent.SetActive(false);

    GameObject menu = Make("Menu", null, typeof(MMHandler), typeof(UHLevelSelectionManager));
    Sprite lockSprite = new Sprite { name = "Lock" }, rvSprite = new Sprite { name = "Video" };
    for (int i = 0; i < LevelCount; i++) {
      UHLevelLockButton button = Make("Level" + i, menu.transform, typeof(Image), typeof(Button), typeof(UHLevelLockButton)).GetComponent<UHLevelLockButton>();
      button.levelIndex = i;
      button.nextSceneIndex = 1;
      button.rvSceneIndex = 1;
      button.connectButtonAction = true;
      button.lockSprite = lockSprite;
      button.rvSprite = rvSprite;
      button.lockImage = Make("Lock", button.transform, typeof(Image)).GetComponent<Image>();
    }
    Make("FreeCash", menu.transform, typeof(Button), typeof(UHConsoliFreeCashRV)).GetComponent<UHConsoliFreeCashRV>().isFreeCash = true;
    Make("Coins", menu.transform, typeof(Text), typeof(UserStatsItemHandler));
  }

  /// <summary>Scene 1: a level with its camera, car, HUD, checkpoint, track and parking spot.</summary>
  public static void BuildLevel() {
    Transform spawn = Make("Spawn", null).transform;

    GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(EVP.VehicleCameraController), typeof(SNVehicleControl),
      typeof(UHCameraAnimator), typeof(ParkedSuccessfulAnimation));
    camera.tag = "MainCamera";
    camera.GetComponent<ParkedSuccessfulAnimation>().enabled = false;
    GameObject controls = Make("Controls", null);
    camera.GetComponent<SNVehicleControl>().controls = new[] { Make("Arrows", controls.transform), Make("Steering", controls.transform) };
    UHCameraAnimator animator = camera.GetComponent<UHCameraAnimator>();
    animator.frames = new AnimationFrame[LevelCount];
    for (int i = 0; i < LevelCount; i++) {
      animator.frames[i] = new AnimationFrame { startPoint = new Vector3(0, 10, -20), endPoint = new Vector3(0, 3, -6), lookAtTarget = spawn, animationSpeed = 15 };
    }

    GameObject car = Make("Car", null, typeof(Rigidbody), typeof(BoxCollider), typeof(EVP.VehicleController), typeof(TEMP_ArtificialForce));
    car.tag = "Player";
    car.GetComponent<TEMP_ArtificialForce>().enabled = false;
    Make("CameraAnchor", Make("Body", car.transform).transform);
    Host.Prefab(car);

    GameObject hud = Make("HUD", null);
    UHGameplayManager gameplay = Make("Gameplay", null, typeof(UHGameplayManager)).GetComponent<UHGameplayManager>();
    gameplay.playerCars = new[] { car };
    gameplay.levelData = new GameplayLevelData[LevelCount];
    for (int i = 0; i < LevelCount; i++) gameplay.levelData[i] = new GameplayLevelData { playerSpawn = spawn };
    gameplay.tick = new Sprite { name = "Tick" };
    gameplay.cross = new Sprite { name = "Cross" };
    gameplay.timerText = Make("Timer", hud.transform, typeof(Text)).GetComponent<Text>();
    gameplay.damageIcons = new Image[5];
    for (int i = 0; i < gameplay.damageIcons.Length; i++) gameplay.damageIcons[i] = Make("Life" + i, hud.transform, typeof(Image)).GetComponent<Image>();

    Make("Checkpoint", null, typeof(BoxCollider), typeof(CheckpointHandler));
    Make("Track", null, typeof(BoxCollider), typeof(OnTrackHandler));

    ParkingHandler spot = Make("ParkingSpot", null, typeof(BoxCollider), typeof(ParkingHandler)).GetComponent<ParkingHandler>();
    spot.transform.position = new Vector3(0, 0, 20);
    spot.vehicleTag = "Player";
    spot.sliderParent = Make("ParkSlider", hud.transform, typeof(RectTransform)).GetComponent<RectTransform>();
    spot.slider = Make("Slider", spot.sliderParent, typeof(Slider)).GetComponent<Slider>();
    spot.timerText = Make("ParkTimer", hud.transform, typeof(Text)).GetComponent<Text>();
    spot.parkingButton = Make("ParkButton", hud.transform, typeof(Button)).GetComponent<Button>();
    spot.parkingButton.gameObject.SetActive(false);
  }
}
