/*
 * Tests drive single game components through Play's helpers. Each test starts a cleared engine at
 * the menu or level and builds inactive objects whose fields are set before activation. It then
 * steps frames and checks the resulting state. Statics such as Time.timeScale,
 * UHAudioManager.sfxVolume and Play.Log are shared, which is why parallel tests are disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RootAndEffectsTests {
  [Fact]
  public void FirstRootIsKeptAcrossLoadsAndRestoresTimeScale() {
    Play.Menu();
    GameObject root = GameObject.Find("Root");
    root.name = "First";
    Assert.Contains("GameAnalytics initialized", Play.Log.ToString());

    // Play.Seconds(2 * Dt) runs frames at t = 0.5 Dt and 1.5 Dt, so exactly two frames pass before
    // checking that the renamed first root survived and no second "Root" remains.
    SceneManager.LoadScene(0);
    Play.Seconds(2 * Play.Dt);
    Assert.True(root != null);
    Assert.Null(GameObject.Find("Root"));

    // A single frame after zeroing the time scale must bring it back to 1.
    Time.timeScale = 0;
    Host.Frame(Play.Dt);
    Assert.Equal(1, Time.timeScale);
  }

  [Fact]
  public void DoorOpensForThePlayerOnly() {
    Play.Level();
    GameObject door = new GameObject("Door", typeof(Animator), typeof(ParkingDoorHandler));
    door.SendMessage("OnTriggerEnter", Play.Car);
    // An exit by a non-player collider must leave the door open; only the car's exit closes it.
    door.SendMessage("OnTriggerExit", door.AddComponent<BoxCollider>());
    Assert.True(door.GetComponent<Animator>().GetBool("open"));
    door.SendMessage("OnTriggerExit", Play.Car);
    Assert.False(door.GetComponent<Animator>().GetBool("open"));
  }

  [Fact]
  public void CarAudioFollowsSfxVolumeOrMute() {
    Play.Menu();
    // The object stays inactive until the template is assigned, so its Awake sees the template.
    GameObject car = Play.Inactive("Car", typeof(EVP.VehicleAudio), typeof(UHEVPVolumeManager));
    EVP.VehicleAudio audio = car.GetComponent<EVP.VehicleAudio>();
    audio.audioClipTemplate = new GameObject("Template", typeof(AudioSource)).GetComponent<AudioSource>();
    car.SetActive(true);
    Assert.False(audio.audioClipTemplate.gameObject.activeSelf);

    foreach (bool muted in new[] { false, true }) {
      car.GetComponent<UHEVPVolumeManager>().muted = muted;
      // The volume is 0.5 only during the frame and is reset before asserting, so the asserted
      // values prove the frame applied 0.5 (or 0 when muted) rather than reading the current
      // setting.
      UHAudioManager.sfxVolume = 0.5f;
      Host.Frame(Play.Dt);
      UHAudioManager.sfxVolume = 1;
      Assert.All(new[] { audio.engine.idleVolume, audio.engine.throttleVolumeBoost, audio.engine.maxVolume, audio.wheels.skidMaxVolume,
        audio.wind.maxVolume, audio.engineExtras.turboMaxVolume, audio.impacts.maxVolume }, v => Assert.Equal(muted ? 0 : 0.5f, v));
    }
  }

  [Fact]
  public void SmokeFollowsSpeed() {
    Play.Menu();
    GameObject car = Play.Inactive("Car", typeof(EVP.VehicleController), typeof(ParticleSystem), typeof(HR_ParticleEmitterController));
    car.GetComponent<HR_ParticleEmitterController>().SmokeParticle = car.GetComponent<ParticleSystem>();
    car.GetComponent<HR_ParticleEmitterController>().EmissionRate = 0.5f;
    car.SetActive(true);
    car.GetComponent<EVP.VehicleController>().throttleInput = 1;
    Host.Frame(Play.Dt);
    // With EmissionRate 0.5 and full throttle, one frame must set the smoke rate to 0.5 ×
    // maxSpeed.
    Assert.Equal(0.5f * car.GetComponent<EVP.VehicleController>().maxSpeed, car.GetComponent<ParticleSystem>().emission.rateOverTime);
  }

  [Fact]
  public void MaterialsTakeTheSelectedLevelsTextures() {
    Play.Menu();
    UHLevelManager.instance.selectedLevelIndex = 2;
    HR_TextureChangerScript changer = Play.Inactive("Textures", typeof(HR_TextureChangerScript)).GetComponent<HR_TextureChangerScript>();
    EnvironmentTexture chosen = new EnvironmentTexture { BrickTexture = new Texture2D(), ConcreteTexture = new Texture2D(), PipeTexture = new Texture2D() };
    changer.TextureArray = new[] { new EnvironmentTexture(), chosen };
    // LevelTexture maps a level index to a TextureArray slot: level 2 gives LevelTexture[2] = 1,
    // which is the chosen set.
    changer.LevelTexture = new[] { 0, 0, 1 };
    changer.BrickMaterial = new Material();
    changer.ConcreteMaterial = new Material();
    changer.PipeMaterial = new Material();
    changer.gameObject.SetActive(true);
    Assert.Equal(new Texture[] { chosen.BrickTexture, chosen.ConcreteTexture, chosen.PipeTexture },
      new[] { changer.BrickMaterial.mainTexture, changer.ConcreteMaterial.mainTexture, changer.PipeMaterial.mainTexture });
  }

  [Fact]
  public void IconIsDrawnAtTheTargetClampedToTheScreen() {
    Play.Menu();
    GameObject target = Play.Inactive("Target", typeof(IconHandler));
    target.GetComponent<IconHandler>().playerCamera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
    target.transform.position = new Vector3(0, 0, 10);
    target.SetActive(true);
    Host.Frame(Play.Dt);
    Rect drawn = GUI.drawn[0].Key;
    // A target straight ahead at z = 10 draws a 20 × 20 icon centred on the screen, so its corner
    // is 10 pixels up and left of centre.
    Assert.Equal(new[] { Screen.width / 2f - 10, Screen.height / 2f - 10, 20, 20 }, new[] { drawn.x, drawn.y, drawn.width, drawn.height });

    target.transform.position = new Vector3(100, 0, 10);
    Host.Frame(Play.Dt);
    // A target far to the right is clamped so the icon's x stays at Screen.width - 10.
    Assert.Equal(Screen.width - 10, GUI.drawn[0].Key.x);
  }

  [Fact]
  public void EffectsStopOrbitAndRotate() {
    Play.Menu();
    GameObject effect = Play.Inactive("Effect", typeof(ParticleSystem), typeof(CFX_Demo_Translate), typeof(CFX_AutoStopLoopedEffect), typeof(HR_Rotator));
    effect.GetComponent<CFX_AutoStopLoopedEffect>().effectDuration = 0.5f;
    effect.GetComponent<HR_Rotator>().Speed = 2;
    effect.SetActive(true);
    CFX_Demo_RotateCamera orbit = Play.Inactive("Orbit", typeof(CFX_Demo_RotateCamera)).GetComponent<CFX_Demo_RotateCamera>();
    orbit.rotationCenter = effect.transform;
    orbit.speed = 120;
    orbit.transform.position = new Vector3(10, 0, 0);
    orbit.gameObject.SetActive(true);

    // 0.25 s is 15 frames and 0.5 s adds 30 more, so 0.75 s in all, past the 0.5 s effect
    // duration. At 120 degrees per second the orbit turns 90°, taking (10, 0, 0) around the origin
    // to (0, 0, -10).
    Play.Seconds(0.25f);
    Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
    Play.Seconds(0.5f);
    Assert.False(effect.GetComponent<ParticleSystem>().isPlaying || effect.GetComponent<CFX_Demo_Translate>().enabled);
    Assert.True(Vector3.Distance(orbit.transform.position, new Vector3(0, 0, -10)) < 0.01f);
    Assert.True(Vector3.Distance(effect.transform.rotation * Vector3.forward, new Vector3(1, 0, 0)) < 0.001f);
  }
}
