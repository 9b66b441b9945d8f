using UnityEngine;

/// <summary>
/// Load season material.
/// </summary>
public class LoadSeasonMaterial : MonoBehaviour 
{   
	/// <value>The renderer.</value>
	private Renderer myRenderer;

	/// <summary>
    /// Awake this instance.
    /// </summary>
	private void Awake()
	{
		myRenderer = this.GetComponent(typeof(Renderer)) as Renderer;
		
		// Needs LoadSeason.Instance already set, so LoadSeason must wake first.
		myRenderer.material = LoadSeason.Instance.GetSeason ();
	}
}
