/*
 * Relays transition commands by method name to Transition components on this object and its
 * children. Start sends them all off screen, and the screenshot event makes them slide in.
 */
using UnityEngine;

public class Transitions : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // DontRequireReceiver lets objects without a matching method ignore the message without an
        // error.
        BroadcastMessage("SetOffScreenPosition", SendMessageOptions.DontRequireReceiver);
    }

    void BroadcastTransitionOut()
    {
        BroadcastMessage("TriggerTransitionOut", SendMessageOptions.DontRequireReceiver);
    }

    void BroadcastTransitionIn()
    {
        BroadcastMessage("TriggerTransitionIn", SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable()
    {
        CaptureScreenshot.OnCaptureScreenshot += BroadcastTransitionIn;
    }

    void OnDisable()
    {
        CaptureScreenshot.OnCaptureScreenshot -= BroadcastTransitionIn;
    }
}
