// Stand-in for the EVP vehicle physics package: a car that moves forward by its throttle, a camera
// that follows or sits at a fixed point, and the audio settings the game sets. No physics.
using System;
using UnityEngine;

namespace EVP;

public class VehicleController : MonoBehaviour {
  public float steerInput, throttleInput;
  public float maxSpeed = 10;
  public float speed;

  void Update() {
    speed = throttleInput * maxSpeed;
    transform.position = transform.position + transform.rotation * Vector3.forward * (speed * Time.deltaTime);
  }
}

public class VehicleCameraController : MonoBehaviour {
  public enum Mode { SmoothFollow, Fixed }

  public Transform target;
  public Transform targetFixedPosition;
  public Mode mode = Mode.SmoothFollow;
  /// <summary>Snaps to the target on the next frame instead of easing there.</summary>
  public bool reset;
  public Vector3 offset = new Vector3(0, 2, -5);
  public float followSpeed = 5;

  void LateUpdate() {
    if (target == null) return;
    if (mode == Mode.Fixed && targetFixedPosition != null) {
      transform.position = targetFixedPosition.position;
      transform.rotation = targetFixedPosition.rotation;
    } else {
      Vector3 wanted = target.position + target.rotation * offset;
      float step = reset ? float.MaxValue : followSpeed * Time.deltaTime * (wanted - transform.position).magnitude;
      transform.position = Vector3.MoveTowards(transform.position, wanted, step);
      transform.LookAt(target);
    }
    reset = false;
  }
}

public class VehicleAudio : MonoBehaviour {
  [Serializable] public class Engine { public float idleVolume = 0.4f, throttleVolumeBoost = 0.4f, maxVolume = 0.9f; }
  [Serializable] public class Wheels { public float skidMaxVolume = 1; }
  [Serializable] public class Wind { public float maxVolume = 0.5f; }
  [Serializable] public class EngineExtras { public float turboMaxVolume = 1; }
  [Serializable] public class Impacts { public float maxVolume = 1; }

  public AudioSource audioClipTemplate;
  public Engine engine = new Engine();
  public Wheels wheels = new Wheels();
  public Wind wind = new Wind();
  public EngineExtras engineExtras = new EngineExtras();
  public Impacts impacts = new Impacts();
}
