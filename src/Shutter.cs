/*
 * Flashes a white overlay on corgi death. The coroutine waits one frame, sets the material to
 * opaque white, then lowers alpha each frame until it reaches 0.
 */
using UnityEngine;
using System.Collections;

public class Shutter : MonoBehaviour {
    private Renderer myRenderer;
    private Color color;
    
	private void OnEnable () {
        Corgi.OnCorgiDeath += FlashScreen;
	}
	
	private void OnDisable () {
        Corgi.OnCorgiDeath -= FlashScreen;
	}

    private void Awake() {
        myRenderer = GetComponent<Renderer>();
    }

    private void FlashScreen() {
        StartCoroutine(FlashScreenRoutine());
    }

    private IEnumerator FlashScreenRoutine() {
        yield return new WaitForEndOfFrame();
        color = Color.white;
        while (color.a > 0f) {
            yield return new WaitForEndOfFrame();
            // Alpha drops by 4 × fixedDeltaTime per rendered frame, 0.08 at 0.02 s, so the fade
            // takes about 13 frames.
            color.a -= Time.fixedDeltaTime * 4f;
            myRenderer.material.color = color;
        }
        myRenderer.material.color = color;
    }
}
