/*
 * Runs a ramp sequence on the levels listed in levels. When the Player car, which must have a
 * Rigidbody, is within 1 unit of this trigger, the car is frozen, its inputs are zeroed and the
 * controls hidden. It is then parented to this object, the animator's up flag is raised and the
 * track handler paused. Three seconds later the screen fades to black, the car is moved to
 * newPosition and released, and the fade reverses before the controls return. The player field
 * both caches the car and blocks a repeat activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class RampTrigger : MonoBehaviour
{
    public Animator animator;
    public Transform newPosition;
    public int[] levels;

    public GameObject player;
    bool fading;
    public Image fadeImage;

    bool detectTrigger = true;

    public void OnEnable()
    {
        // The index is checked each time the component is enabled; an empty levels array means the
        // ramp never fires.
        detectTrigger = false;
        int selectedIndex = UHLevelManager.instance.selectedLevelIndex;
        
        foreach (int i in levels)
        {
            if (i == selectedIndex)
            {
                detectTrigger = true;
            }
        }
    }

    public void OnTriggerStay(Collider col)
    {
        // Only on the listed levels; requires the car within 1 unit of the trigger centre; player
        // being null blocks a second activation.
        if (detectTrigger && col.tag == "Player" && Vector3.Distance(transform.position, col.transform.position) < 1 && player == null && col.GetComponent<Rigidbody>() != null)
        {
            activateRamp(col);
        }
    }

    void activateRamp(Collider col)
    {
        // The car is looked up by tag, not taken from col.
        if (player == null) player = GameObject.FindWithTag("Player");

        player.GetComponent<Rigidbody>().isKinematic = true;
        player.GetComponent<EVP.VehicleController>().steerInput = 0;
        player.GetComponent<EVP.VehicleController>().throttleInput = 0;

        Camera.main.GetComponent<SNVehicleControl>().VelocityInput(0);
        Camera.main.GetComponent<SNVehicleControl>().SteerInput(0);
        Camera.main.GetComponent<SNVehicleControl>().hideControls();
        
        // Parenting makes the car follow the animated platform.
        player.transform.parent = transform;
        animator.SetBool("up", true);
        Invoke("fadeToBlack", 3);
        
        FindObjectOfType<OnTrackHandler>().paused = true;
    }

    public void fadeToBlack()
    {
        if (Camera.main.GetComponent<EVP.VehicleCameraController>().enabled)
        {
            Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = false;
        }

        // Alpha rises by 0.1 per step, clamped at 1, every 0.05 s, so starting at 0 it takes about
        // ten steps.
        Color finalColor = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, Mathf.Clamp01(fadeImage.color.a + 0.1f));
        fadeImage.color = finalColor;
        
        if (finalColor.a < 1)
        {
            Invoke("fadeToBlack", 0.05f);
        }
        else
        {
            fading = false;
            resetIK();
        }
    }

    public void fadeToScene()
    {
        // Cancelling any pending fadeToBlack stops both fades from running at once.
        CancelInvoke("fadeToBlack");

        // This is not clamped, so it ends once alpha reaches 0 or goes below it.
        Color finalColor = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, fadeImage.color.a - 0.1f);
        fadeImage.color = finalColor;

        if (finalColor.a > 0)
        {
            Invoke("fadeToScene", 0.05f);
        }
        else
        {
            fading = false;
            Camera.main.GetComponent<SNVehicleControl>().forceUpdateTransform();
            Camera.main.GetComponent<SNVehicleControl>().showControls();
        }
    }

    void resetIK()
    {
        if (player == null) player = GameObject.FindWithTag("Player");
        // This runs only once the screen is fully black, so the jump is hidden.
        player.transform.position = newPosition.position;
        player.transform.rotation = newPosition.rotation;

        player.transform.parent = null;

        player.GetComponent<Rigidbody>().isKinematic = false;
        // After snapping to newPosition, the car is pushed 1 unit along world z.
        player.transform.position = player.transform.position + new Vector3(0, 0, 1);
        Camera.main.GetComponent<EVP.VehicleCameraController>().reset = true;

        if (player.GetComponent<TEMP_ArtificialForce>() != null)
        {
            player.GetComponent<TEMP_ArtificialForce>().enabled = true;
        }

        Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = true;

        // GameObject.Find returns only active objects.
        if (GameObject.Find("Arr") != null)
        {
            GameObject.Find("Arr").SetActive(false);
        }
        else
        {
            Debug.Log("Could not find arrow object");
        }

        fadeToScene();
    }
}
