/*
 * Keeps global audio on or off through a clickable mesh. Awake restores the saved "Volume"
 * preference and picks the matching mesh, and each click flips the state, swaps the mesh and
 * writes 0 or 1 to both the preference and AudioListener.volume.
 */
using UnityEngine;

public class AudioButton : MonoBehaviour
{
    private bool isActive;

    public Mesh ActiveMaterial;
    public Mesh InActiveMaterial;

    private MeshFilter meshFilter;

    private void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();

        AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1f);

        // A stored value of 0.5 or below counts as off. For example, 0.3 shows InActiveMaterial
        // but keeps playing at 0.3 until the first click, which sets 1.
        if (AudioListener.volume > 0.5f)
        {
            isActive = true;

            meshFilter.mesh = ActiveMaterial;
        }
        else
        {
            isActive = false;

            meshFilter.mesh = InActiveMaterial;
        }
    }

    private void OnMouseUpAsButton()
    {
        if (isActive)
        {
            isActive = false;

            meshFilter.mesh = InActiveMaterial;

            PlayerPrefs.SetFloat("Volume", 0f);

            AudioListener.volume = 0f;
        }
        else
        {
            isActive = true;

            meshFilter.mesh = ActiveMaterial;

            PlayerPrefs.SetFloat("Volume", 1f);

            AudioListener.volume = 1f;
        }
    }
}
