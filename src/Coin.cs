using UnityEngine;

/// <summary>
/// Collected when the corgi touches it; the coins buy characters.
/// </summary>
public class Coin : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + 1);
            Destroy(gameObject);
        }
    }
}
