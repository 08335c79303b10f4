using UnityEngine;

public enum ControlType
{
    Arrows,
    Steering
}

/// <summary>
/// On the main camera: shows the controls panel of the chosen layout and passes its input to the
/// car that UHGameplayManager.player gives.
/// </summary>
public class SNVehicleControl : MonoBehaviour
{
    public static ControlType controlType;

    /// <summary>
    /// One panel per ControlType, in its order.
    /// </summary>
    public GameObject[] controls;

    EVP.VehicleController vehicle;

    public void updateControls()
    {
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(i == (int)controlType);
        }
    }

    public void hideControls()
    {
        foreach (GameObject panel in controls)
        {
            panel.SetActive(false);
        }
    }

    public void showControls()
    {
        updateControls();
    }

    public void VelocityInput(float velocity)
    {
        if (vehicle == null) forceUpdateTransform();
        vehicle.throttleInput = velocity;
    }

    public void SteerInput(float steer)
    {
        if (vehicle == null) forceUpdateTransform();
        vehicle.steerInput = steer;
    }

    /// <summary>
    /// Takes the current car again, after a teleport or a respawn.
    /// </summary>
    public void forceUpdateTransform()
    {
        vehicle = FindObjectOfType<UHGameplayManager>().player.GetComponent<EVP.VehicleController>();
    }
}
