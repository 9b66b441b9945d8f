using UnityEngine;

public class CharactersButton : MonoBehaviour {

    /// <summary>
    /// Loads the character-select scene.
    /// </summary>
    private void OnMouseUpAsButton() {
        Application.LoadLevel(1);
    }
}
