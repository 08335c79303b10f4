/*
 * Takes one life from UHGameplayManager on a Player-tagged collision, then ignores further hits
 * for one second.
 */
using UnityEngine;

public class GameplayDamageHandler : MonoBehaviour
{
	bool immune;
	void OnCollisionEnter(Collision collision)
	{
		if(immune)
		{
			return;
		}
        if(collision.collider.tag == "Player")
		{
			FindObjectOfType<UHGameplayManager>().remainingLives--;
			immune = true;
			Invoke ("updateImunity",1.0f);
		}
    }

	void updateImunity()
	{
		immune = false;
	}

}
