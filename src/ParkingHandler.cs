/*
 * While a Player-tagged collider stays in this trigger, frames are counted toward delayInSeconds
 * times 60, and a progress slider and timer are shown. At that count the park button appears, or
 * parking happens directly if no button is set. Parking freezes the object tagged vehicleTag,
 * enables the camera's success animation and disables this handler. Leaving the trigger resets the
 * count and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AnimationFrame
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    public Transform lookAtTarget;
    public float animationSpeed;
}

public class ParkingHandler : MonoBehaviour
{
    public string vehicleTag;

    public int level;

    public RectTransform sliderParent;
    public Slider slider;
    public Text timerText;

    public Button parkingButton;

    public bool showGizmo = true;

    bool counting;
    float count;
    public int delayInSeconds = 3;

    // During OnEnable
	void OnEnable ()
    {
        // These stay hidden until Update sees counting set by OnTriggerStay.
        sliderParent.gameObject.SetActive(false);
        timerText.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
    }

    void OnDrawGizmos()
    {
        if (showGizmo)
        {
            Gizmos.color = Color.yellow;
            // Uses the box collider's size when one exists, else a unit cube, drawn at the
            // position without rotation.
            Gizmos.DrawCube(transform.position, GetComponent<BoxCollider>() != null? GetComponent<BoxCollider>().size : Vector3.one);
        }
    }

    public void OnTriggerStay(Collider col)
    {
        if (col.tag == "Player")
        {
            counting = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        // Any collider leaving stops the count, not only the player.
        counting = false;
    }

	// Update is called once per frame
	void Update ()
    {
        if (sliderParent != null) sliderParent.gameObject.SetActive(counting);
        if (timerText != null) timerText.gameObject.SetActive(counting);
        
        if (counting)
        {
            // Frames are counted, not seconds, so the code treats 60 frames as one second.
            count++;
            
            // Slider fills 0..1 over the hold, e.g. 90 frames with delay 3 gives 0.5.
            if (slider != null) slider.value = count / (delayInSeconds * 60);

            if (count >= (delayInSeconds * 60))
            {
                if (parkingButton != null)
                {
                    parkingButton.gameObject.SetActive(true);
                    parkingButton.onClick.AddListener(parkButtonPressed);
                }
                else
                {
                    parkButtonPressed();
                }
            }

            if (timerText != null)
            {
                // Shows whole seconds rounded up: count 61 displays 2.
                timerText.text = string.Empty + Mathf.Ceil(count / 60);
            }
        }
        else
        {
            count = 0;
            
            if (parkingButton != null)
            {
                parkingButton.gameObject.SetActive(false);
                parkingButton.onClick.RemoveListener(parkButtonPressed);
            }
        }
    }

    void parkButtonPressed()
    {
        // Needs an object tagged vehicleTag that has a Rigidbody.
        GameObject.FindGameObjectWithTag(vehicleTag).GetComponent<Rigidbody>().isKinematic = true;
        if (Camera.main.GetComponent<ParkedSuccessfulAnimation>() != null)
        {
            Camera.main.GetComponent<ParkedSuccessfulAnimation>().success = true;
            Camera.main.GetComponent<ParkedSuccessfulAnimation>().enabled = true;
        }

        if (parkingButton != null) parkingButton.gameObject.SetActive(false);
        if (sliderParent != null) sliderParent.gameObject.SetActive(false);
        // Disabling stops Update, so the hidden UI stays hidden.
        enabled = false;
    }
}
