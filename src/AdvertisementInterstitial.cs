using UnityEngine;

/// <summary>
/// RestartButton restarts when an interstitial closes. No interstitial is shown in this build, so
/// the event is never raised.
/// </summary>
public class AdvertisementInterstitial : MonoBehaviour {
    public delegate void AdAction();
    public static event AdAction OnAdClosed;
}
