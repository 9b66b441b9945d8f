/*
 * Photographs the moment of death. On OnCorgiDeath it freezes time, plays the shutter sound and
 * requests a screenshot through ReignServices. The callback raises OnCaptureScreenshot, stores the
 * bytes for ShareButton, shows them as this object's texture and resumes time.
 */
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour {
    public delegate void CaptureScreenShotAction();
    public static event CaptureScreenShotAction OnCaptureScreenshot;

    public AudioClip ShutterAudioClip;

    private void OnEnable() {
        Corgi.OnCorgiDeath += CaptureTheMoment;
    }

    private void OnDisable() {
        Corgi.OnCorgiDeath -= CaptureTheMoment;
    }

    private void CaptureTheMoment() {
        Time.timeScale = 0f;
        AudioManager.Instance.PlayAudioClip(ShutterAudioClip, 1f, 0.6f);
        ReignServices.CaptureScreenShot(CaptureScreenshotCallback);
    }

    private void CaptureScreenshotCallback(byte[] data) {
        if (OnCaptureScreenshot != null)
            OnCaptureScreenshot();
        ShareButton.ScreenShot = data;

        // LoadImage resizes the texture to the decoded image, so these half-screen dimensions only
        // seed it.
        Texture2D texture = new Texture2D(Screen.width / 2, Screen.height / 2);
        texture.LoadImage(data);
        texture.anisoLevel = 4;
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.filterMode = FilterMode.Bilinear;
    
        Renderer gameObjectRenderer = GetComponent<Renderer>();
        gameObjectRenderer.material.mainTexture = texture;
        // With Clamp wrap mode, V coordinates past 1 repeat the edge row instead of tiling; the V
        // range spans the camera aspect, starting 0.2 in.
        gameObjectRenderer.material.mainTextureScale = new Vector2(1f, Camera.main.aspect);
        gameObjectRenderer.material.mainTextureOffset = new Vector2(0f, 0.2f);
        Time.timeScale = 1f;
    }
}
