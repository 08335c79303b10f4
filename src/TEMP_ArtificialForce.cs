using UnityEngine;

/// <summary>
/// On the car, disabled until a ramp or a checkpoint turns it on.
/// </summary>
public class TEMP_ArtificialForce : MonoBehaviour
{
    public Vector3 force = new Vector3(0, -20, 0);

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForce(force);
    }
}
