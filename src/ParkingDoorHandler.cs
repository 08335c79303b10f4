/*
 * Drives the Animator's open flag: true when a Player-tagged collider enters this trigger, false
 * when one leaves.
 */
using UnityEngine;

public class ParkingDoorHandler : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
        {
            GetComponent<Animator>().SetBool("open", true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            GetComponent<Animator>().SetBool("open", false);
        }
    }
}
