using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;

    private AudioSource audioSource;

    private void Awake() {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip once on this object's AudioSource.
    /// </summary>
    public void PlayAudioClip(AudioClip clip, float pitch, float volume) {
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clip, volume);
    }
}
