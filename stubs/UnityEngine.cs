// Stand-in for the Unity engine's object model (UnityEngine): objects, components, behaviours and
// their messages, transforms, and the small engine services the game's scripts call. It is not
// Unity: physics and rendering are not simulated; Host (Host.cs) plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object {
  public string name;
  internal bool destroyed;

  internal Object Copy() { return (Object)MemberwiseClone(); }

  public static bool operator ==(Object a, Object b) {
    bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
    return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
  }
  public static bool operator !=(Object a, Object b) { return !(a == b); }
  public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
  public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

  public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
    return Host.Instantiate(original, position, rotation);
  }

  /// <summary>
  /// A component is taken off its object at once here, while Unity destroys an object after the
  /// current update loop.
  /// </summary>
  public static void Destroy(Object obj) {
    if (obj == null) return;
    if (obj is GameObject go) Host.DestroyTree(go);
    else if (obj is Component c) { Host.Retire(c); c.gameObject.components.Remove(c); }
    else obj.destroyed = true;
  }

  /// <summary>
  /// This stub walks up to the root and keeps the whole tree, while Unity only accepts a root
  /// object or a component on one, and otherwise warns and keeps nothing.
  /// </summary>
  public static void DontDestroyOnLoad(Object target) {
    GameObject go = target is Component c ? c.gameObject : (GameObject)target;
    while (go.transform.parent != null) go = go.transform.parent.gameObject;
    go.kept = true;
  }

  public static T FindObjectOfType<T>() where T : Object {
    foreach (GameObject go in Host.Live()) {
      if (!go.activeInHierarchy) continue;
      if (go is T found) return found;
      foreach (Component c in go.components) if (c is T t) return t;
    }
    return null;
  }
}

public class GameObject : Object {
  internal List<Component> components = new List<Component>();
  internal bool active = true, kept, prefab;
  public Transform transform;
  public string tag = "Untagged";

  public GameObject(string name = "GameObject", params Type[] components) {
    this.name = name;
    bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
    transform = rect ? new RectTransform() : new Transform();
    transform.name = name;
    transform.gameObject = this;
    this.components.Add(transform);
    Host.Register(this);
    foreach (Type t in components) if (t != typeof(RectTransform)) AddComponent(t);
  }

  public GameObject gameObject { get { return this; } }
  public bool activeSelf { get { return active; } }
  public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

  public void SetActive(bool value) {
    if (active == value) return;
    if (value) { active = true; Host.Activated(this); }
    else { List<GameObject> was = Host.ActiveTree(this); active = false; Host.Deactivated(was); }
  }

  public bool CompareTag(string t) { return tag == t; }

  public T GetComponent<T>() where T : class {
    foreach (Component c in components) if (c is T t) return t;
    return null;
  }

  public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

  /// <summary>
  /// Unity's AddComponent also adds any components named by RequireComponent on the type; this stub
  /// adds only the requested type, and RequireComponent's constructor ignores its argument.
  /// </summary>
  public Component AddComponent(Type type) {
    Component c = (Component)Activator.CreateInstance(type);
    c.name = name;
    c.gameObject = this;
    components.Add(c);
    Host.Added(c);
    return c;
  }

  public void SendMessage(string methodName, object value = null) {
    foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) Host.Send(mb, methodName, value);
  }

  public static GameObject Find(string name) { return Host.FindLive(go => go.name == name); }
  public static GameObject FindWithTag(string tag) { return Host.FindLive(go => go.tag == tag); }
  public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
}

public class Component : Object {
  public GameObject gameObject;
  public Transform transform { get { return gameObject.transform; } }
  public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
  public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
  public bool CompareTag(string t) { return gameObject.CompareTag(t); }
  public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
}

public class Behaviour : Component {
  bool _enabled = true;
  internal bool awoken, enableSent, started;

  public bool enabled {
    get { return _enabled; }
    set {
      if (_enabled == value) return;
      _enabled = value;
      if (this is MonoBehaviour mb) Host.EnabledChanged(mb);
    }
  }

  public bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
}

public class Coroutine {
  internal IEnumerator routine;
}

public class MonoBehaviour : Behaviour {
  internal class Scheduled { public MonoBehaviour owner; public string method; public float due, rate; public long order; }
  internal List<Scheduled> invokes = new List<Scheduled>();
  internal List<Coroutine> coroutines = new List<Coroutine>();

  internal void ResetEngineState() {
    awoken = enableSent = started = false;
    invokes = new List<Scheduled>();
    coroutines = new List<Coroutine>();
  }

  public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

  public void InvokeRepeating(string methodName, float time, float repeatRate) {
    invokes.Add(new Scheduled { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, order = ++Host.order });
  }

  public void CancelInvoke() { invokes.Clear(); }
  public void CancelInvoke(string methodName) { invokes.RemoveAll(s => s.method == methodName); }

  public Coroutine StartCoroutine(IEnumerator routine) {
    Coroutine c = new Coroutine { routine = routine };
    coroutines.Add(c);
    Host.Step(this, c);
    return c;
  }
}

public class Transform : Component {
  internal List<Transform> children = new List<Transform>();
  Transform _parent;
  public Vector3 position;
  public Quaternion rotation = Quaternion.identity;

  public Transform parent {
    get { return _parent; }
    set {
      if (_parent != null) _parent.children.Remove(this);
      _parent = value;
      if (value != null) value.children.Add(this);
    }
  }

  public int childCount { get { return children.Count; } }
  public Transform GetChild(int index) { return children[index]; }
  public Transform Find(string n) { return children.Find(c => c.name == n); }

  public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }

  public void RotateAround(Vector3 point, Vector3 axis, float angle) {
    Quaternion q = Quaternion.AngleAxis(angle, axis);
    position = point + q * (position - point);
    rotation = q * rotation;
  }

  public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
}

public class RectTransform : Transform { }

public static class Time {
  public static float time, deltaTime, unscaledDeltaTime, timeScale = 1;
}

public static class Screen {
  public static int width = 800, height = 600;
}

public static class Debug {
  public static void Log(object message) { Console.WriteLine(message); }
  public static void Log(object message, Object context) { Log(message); }
  public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
}

/// <summary>Kept in memory for the run.</summary>
public static class PlayerPrefs {
  internal static Dictionary<string, int> ints = new Dictionary<string, int>();
  public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
  public static void SetInt(string key, int value) { ints[key] = value; }
}

public class Camera : Behaviour {
  public float fieldOfView = 60;

  public static Camera main {
    get {
      GameObject go = Host.FindLive(g => g.tag == "MainCamera" && g.GetComponent<Camera>() != null && g.GetComponent<Camera>().enabled);
      return go == null ? null : go.GetComponent<Camera>();
    }
  }

  /// <summary>A pinhole camera: x, y in pixels from the bottom left, z the depth.</summary>
  public Vector3 WorldToScreenPoint(Vector3 p) {
    Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
    float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
    return new Vector3(Screen.width / 2f + local.x / local.z * focal, Screen.height / 2f + local.y / local.z * focal, local.z);
  }
}

public static class GUI {
  /// <summary>What OnGUI drew this frame.</summary>
  public static List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
  public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
}

public static class Gizmos {
  public static Color color;
  /// <summary>
  /// The body is empty here, so nothing is drawn; in Unity this draws a cube in the Scene view.
  /// </summary>
  public static void DrawCube(Vector3 center, Vector3 size) { }
}

public class ParticleSystem : Component {
  public bool isPlaying = true;
  float rate;

  public struct EmissionModule {
    internal ParticleSystem system;
    public float rateOverTime { get { return system.rate; } set { system.rate = value; } }
  }

  public EmissionModule emission { get { return new EmissionModule { system = this }; } }
  /// <summary>
  /// The withChildren argument is ignored and only this system's flag is cleared, while Unity also
  /// stops child systems when it is true.
  /// </summary>
  public void Stop(bool withChildren) { isPlaying = false; }
}

public class Animator : Behaviour {
  Dictionary<string, bool> bools = new Dictionary<string, bool>();
  public void SetBool(string name, bool value) { bools[name] = value; }
  public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
}

public class Rigidbody : Component {
  public bool isKinematic;
  public Vector3 velocity;
  /// <summary>
  /// Velocity changes at once by force times deltaTime, with no mass and no isKinematic check;
  /// Unity applies the force in the next physics step, divides by mass and ignores forces on
  /// kinematic bodies.
  /// </summary>
  public void AddForce(Vector3 force) { velocity = velocity + force * Time.deltaTime; }
}

public class Collider : Component { }

public class BoxCollider : Collider {
  public Vector3 size = Vector3.one;
}

public class Collision {
  public Collision(Collider collider) { this.collider = collider; }
  public Collider collider { get; }
}

public class Texture : Object { }
public class Texture2D : Texture { }
public class Sprite : Object { }
public class AudioClip : Object { }

public class Material : Object {
  public Texture mainTexture;
}

public class AudioSource : Behaviour {
  public AudioClip clip;
  public bool loop, isPlaying;
  public AudioClip lastOneShot;

  public void Play() { isPlaying = true; }
  /// <summary>
  /// The clip is only recorded: volumeScale is ignored and isPlaying stays as it was, while Unity
  /// plays the clip at that volume.
  /// </summary>
  public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
public class SerializeField : Attribute { }
