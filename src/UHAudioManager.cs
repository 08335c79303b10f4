using UnityEngine;

public class UHAudioManager : MonoBehaviour {
  public static UHAudioManager instance;
  public static float sfxVolume = 1;

  public AudioSource musicSource;
  public AudioSource sfxSource;
  public AudioClip[] bgmClips;
  public AudioClip[] sfxClips;

  void Awake() {
    if (instance == null) {
      instance = this;
    }
  }

  public void playBGM(int index) {
    musicSource.clip = bgmClips[index];
    musicSource.loop = true;
    musicSource.Play();
  }

  public void playSFX(int index) {
    sfxSource.PlayOneShot(sfxClips[index], sfxVolume);
  }
}
