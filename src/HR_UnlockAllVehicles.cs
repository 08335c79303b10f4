/*
 * UnlockAllVehicles only hides UnlockAllButton; no vehicle state changes here.
 */
using UnityEngine;
using UnityEngine.UI;

public class HR_UnlockAllVehicles : MonoBehaviour
{
	public Button UnlockAllButton;

	public void UnlockAllVehicles()
	{
		UnlockAllButton.gameObject.SetActive(false);
	} 
}
