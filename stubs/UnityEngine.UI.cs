// Stand-in for Unity's UI, events and scene loading (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): the fields the game sets and reads; a click is onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
  public delegate void UnityAction();

  [Serializable]
  public class UnityEvent {
    List<UnityAction> listeners = new List<UnityAction>();
    public void AddListener(UnityAction call) { listeners.Add(call); }
    public void RemoveListener(UnityAction call) { listeners.Remove(call); }
    public void RemoveAllListeners() { listeners.Clear(); }
    public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
  }
}

namespace UnityEngine.UI {
  using UnityEngine.Events;

  public class Button : Behaviour {
    public UnityEvent onClick = new UnityEvent();
  }

  public class Image : Behaviour {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class Text : Behaviour {
    public string text = "";
  }

  public class Slider : Behaviour {
    float _value;
    public float minValue = 0, maxValue = 1;
    public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
  }
}

namespace UnityEngine.SceneManagement {
  public static class SceneManager {
    /// <summary>Takes effect at the end of the frame.</summary>
    public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
  }
}
