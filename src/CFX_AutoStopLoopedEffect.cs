/*
 * Counts down effectDuration from each enable, then stops the particle system with its children
 * and disables any CFX_Demo_Translate on it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	float d;

	void OnEnable()
	{
		d = effectDuration;
	}

	void Update()
	{
		// A non-positive duration never starts the countdown, so the effect then loops.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate sc = gameObject.GetComponent<CFX_Demo_Translate>();
				if (sc != null) sc.enabled = false;
			}
		}
	}
}
