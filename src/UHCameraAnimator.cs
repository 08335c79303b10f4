using UnityEngine;

/// <summary>
/// On the main camera: flies the level's intro, then starts play.
/// </summary>
public class UHCameraAnimator : MonoBehaviour
{
    /// <summary>
    /// One intro per level index.
    /// </summary>
    public AnimationFrame[] frames;

    AnimationFrame currentFrame;
    UHGameplayManager gameplayManager;

    public void startAnimationAtIndex(int levelIndex)
    {
        gameplayManager = FindObjectOfType<UHGameplayManager>();
        // Spawns the car at the level's spawn, so the intro shows it.
        GameObject player = gameplayManager.player;
        GetComponent<EVP.VehicleCameraController>().enabled = false;

        currentFrame = frames[levelIndex];
        transform.position = currentFrame.startPoint;
    }

    void Update()
    {
        if (currentFrame == null) return;

        transform.position = Vector3.MoveTowards(transform.position, currentFrame.endPoint, currentFrame.animationSpeed * Time.deltaTime);
        transform.LookAt(currentFrame.lookAtTarget);

        if (transform.position == currentFrame.endPoint)
        {
            currentFrame = null;

            EVP.VehicleCameraController vehicleCamera = GetComponent<EVP.VehicleCameraController>();
            vehicleCamera.target = gameplayManager.player.transform;
            vehicleCamera.reset = true;
            vehicleCamera.enabled = true;

            GetComponent<SNVehicleControl>().showControls();
            gameplayManager.unpause();
        }
    }
}
