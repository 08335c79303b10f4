/*
 * Each frame sets the vehicle audio limits to zero when muted, or else to the shared SFX volume,
 * so changes to either flag or volume apply on the next frame. On enable it deactivates the audio
 * clip template object of the vehicle audio component.
 */
using UnityEngine;

public class UHEVPVolumeManager : MonoBehaviour
{
    public bool muted;
    private void OnEnable()
    {
        // Requires an EVP.VehicleAudio component on the same object.
        gameObject.GetComponent<EVP.VehicleAudio>().audioClipTemplate.gameObject.SetActive(false);
    }

    void Update()
    {
        // Reapplied every frame, so values set elsewhere on these fields are overwritten.
        if (muted == true) {
            gameObject.GetComponent<EVP.VehicleAudio>().engine.idleVolume = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().engine.throttleVolumeBoost = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().engine.maxVolume = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().wheels.skidMaxVolume = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().wind.maxVolume = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().engineExtras.turboMaxVolume = 0;
            gameObject.GetComponent<EVP.VehicleAudio>().impacts.maxVolume = 0;
        } else {
            // The same sfxVolume value is used for every limit, including throttleVolumeBoost.
            gameObject.GetComponent<EVP.VehicleAudio>().engine.idleVolume = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().engine.throttleVolumeBoost = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().engine.maxVolume = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().wheels.skidMaxVolume = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().wind.maxVolume = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().engineExtras.turboMaxVolume = UHAudioManager.sfxVolume;
            gameObject.GetComponent<EVP.VehicleAudio>().impacts.maxVolume = UHAudioManager.sfxVolume;
        }
    }
}
