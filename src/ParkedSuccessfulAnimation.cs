using UnityEngine;

/// <summary>
/// On the main camera, disabled until ParkingHandler parks the car: turns the camera round the car,
/// then completes the level once.
/// </summary>
public class ParkedSuccessfulAnimation : MonoBehaviour
{
    public bool success;
    public float duration = 2;
    public float degreesPerSecond = 90;

    float elapsed;
    UHGameplayManager gameplayManager;

    void OnEnable()
    {
        elapsed = 0;
        gameplayManager = FindObjectOfType<UHGameplayManager>();
        GetComponent<EVP.VehicleCameraController>().enabled = false;
    }

    void Update()
    {
        Transform car = gameplayManager.player.transform;
        transform.RotateAround(car.position, Vector3.up, degreesPerSecond * Time.deltaTime);
        transform.LookAt(car);

        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            enabled = false;
            gameplayManager.levelComplete(success);
        }
    }
}
