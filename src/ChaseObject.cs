using UnityEngine;

/// <summary>
/// Chase object.
/// </summary>
public class ChaseObject : MonoBehaviour 
{
	/// <value>The player's transform.</value>
	private Transform player;

	/// <summary>
	/// The position.
	/// </summary>
	private Vector3	position;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		Corgi.OnStartGame += SetPlayer;
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Corgi.OnStartGame -= SetPlayer;
	}
	
	/// <summary>
	/// Sets the player.
	/// </summary>
	private void SetPlayer()
	{
		// Runs when the game starts and expects exactly one object tagged "Player". If there is
		// none, the lookup returns null and .transform throws.
		player = GameObject.FindGameObjectWithTag("Player").transform;

		position = player.position;

		transform.position = position;
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	private void LateUpdate()
	{
		if (player != null)
		{
			// Only x and z track the player. Y keeps the value taken in SetPlayer, so the jump arc
			// does not lift this object.
			position.x = player.position.x;
			position.z = player.position.z;
			transform.position = position;
		}
	}
}
