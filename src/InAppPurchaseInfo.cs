using UnityEngine;

/// <summary>
/// Names the in-app purchase of the item above it.
/// </summary>
public class InAppPurchaseInfo : MonoBehaviour {
    public string Name;
}
