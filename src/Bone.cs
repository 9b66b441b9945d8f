using UnityEngine;

/// <summary>
/// Ends the run when the corgi touches it.
/// </summary>
public class Bone : MonoBehaviour {
    public delegate void BoneAction();
    public static event BoneAction OnBoneDeath;

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && OnBoneDeath != null)
            OnBoneDeath();
    }
}
