/*
 * Spins about local Y by Speed degrees per frame, not per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class HR_Rotator : MonoBehaviour
{
    [Range(0.0f, 10.0f)]
    public float Speed;

    void Update()
    {
        transform.Rotate(new Vector3(0.0f, Speed, 0.0f));
    }
}
