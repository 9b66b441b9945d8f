/*
 * On click, shares the last death screenshot stored by CaptureScreenshot through SocialManager,
 * with a message that carries the current score.
 */
using UnityEngine;
using Reign;

public class ShareButton : MonoBehaviour {
    public static byte[] ScreenShot;

    private void OnMouseUpAsButton() {
        string message = "Corgi Popped to " + Score.Instance.ScoreValue.ToString() + "! #CorgiPop";
        string subject = "Share Your Corgi Pop";
        string description = "My Corgi Pop score.";
        SocialManager.Share(ScreenShot, "CorgiPop", message, subject, description);
    }
}
