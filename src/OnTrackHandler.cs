using UnityEngine;

/// <summary>
/// Fails the level when the Player leaves the track, unless paused.
/// </summary>
public class OnTrackHandler : MonoBehaviour
{
    public bool paused;

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player") && !paused)
        {
            FindObjectOfType<UHGameplayManager>().levelComplete(false);
        }
    }
}
