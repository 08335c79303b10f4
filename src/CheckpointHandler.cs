using UnityEngine;

/// <summary>
/// Remembers the last checkpoint the Player entered; revive respawns there.
/// </summary>
public class CheckpointHandler : MonoBehaviour
{
    public static Transform lastCheckpoint;
    public static bool shouldActivateArtificialGravity;

    public bool activateArtificialGravity;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            lastCheckpoint = transform;
            shouldActivateArtificialGravity = activateArtificialGravity;
        }
    }
}
