/*
 * Logs a message when a Player-tagged collider hits this object.
 */
using UnityEngine;

public class ObstacleDamageHandler : MonoBehaviour
{
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            Debug.Log("Damaged");
        }
    }
}
