using UnityEngine;

/// <summary>
/// Plays background track 0 for the main menu.
/// </summary>
public class MMHandler : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        UHAudioManager.instance.playBGM(0);
    }
}
