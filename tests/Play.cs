using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from a cleared engine with the start's scenes; build adds to a scene.</summary>
static class Play {
  public const float Dt = 1 / 60f;
  public static StringWriter Log;

  public static void Menu(Action<int> build = null) {
    Host.Clear();
    Console.SetOut(Log = new StringWriter());
    Scenes.Register();
    if (build != null) {
      Host.Scene(0, () => { Scenes.BuildMenu(); build(0); });
      Host.Scene(1, () => { Scenes.BuildLevel(); build(1); });
    }
    Host.Load(0);
    Host.Frame(Dt);
  }

  /// <summary>Scene 1 at the level, its intro running.</summary>
  public static UHGameplayManager Level(int index = 0, Action<int> build = null) {
    Menu(build);
    UHLevelManager.instance.selectedLevelIndex = index;
    Host.Load(1);
    Host.Frame(Dt);
    return UnityEngine.Object.FindObjectOfType<UHGameplayManager>();
  }

  /// <summary>Scene 1 at the level, its timer running.</summary>
  public static UHGameplayManager Playing(int index = 0, Action<int> build = null) {
    UHGameplayManager gameplay = Level(index, build);
    while (gameplay.timerPaused) Host.Frame(Dt);
    return gameplay;
  }

  public static void Seconds(float seconds) {
    for (float t = Dt / 2; t < seconds; t += Dt) Host.Frame(Dt);
  }

  public static int Count(string logged) { return Log.ToString().Split(logged).Length - 1; }

  public static Collider Car { get { return GameObject.FindWithTag("Player").GetComponent<Collider>(); } }

  /// <summary>An inactive object, so its fields are set before Awake, as a scene's are.</summary>
  public static GameObject Inactive(string name, params Type[] components) {
    GameObject go = new GameObject(name);
    go.SetActive(false);
    foreach (Type t in components) go.AddComponent(t);
    return go;
  }
}
