/*
 * Returns to the scene at build index 0 when this object's collider is clicked and released.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

    private void OnMouseUpAsButton() {
        Application.LoadLevel(0);
    }
}
