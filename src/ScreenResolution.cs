/*
 * Keeps a single persistent instance across scene loads. On screens wider than 1280 pixels, it
 * lowers the fullscreen resolution by a factor of 1.5.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour {
    private static ScreenResolution Singleton;

	void Awake () {
        if (Singleton != null) {
            Destroy(gameObject);
            return;
        }
        Singleton = this;
        DontDestroyOnLoad(gameObject);

        if (Screen.width > 1280) {
            // Example: 1920 × 1080 becomes 1280 × 720.
            int width = Mathf.RoundToInt(Screen.width / 1.5f);
            int height = Mathf.RoundToInt(Screen.height / 1.5f);
            Screen.SetResolution(width, height, true);
        }
	}
}
