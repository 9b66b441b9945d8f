using UnityEngine;

/// <summary>
/// Follows target camera.
/// </summary>
public class FollowTarget : MonoBehaviour 
{
	/// <value>The target.</value>
	private Transform target;

	/// <value>The speed of the movement.</value>
	public float MovementSpeed;

	/// <summary>
	/// The position of this object.
	/// </summary>
	private Vector3 currentPosition;

	/// <summary>
	/// The position of the object.
	/// </summary>
	private Vector3 targetPosition;

	/// <value>Whether or not this instance is following a target.</value>
	private bool isFollowingTarget;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		Corgi.OnStartGame += StartFollowingTarget;
		// Following stops on either death path, so the camera holds its place while the corgi
		// falls away.
		Corgi.OnCorgiDeath += StopFollowingTarget;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Corgi.OnStartGame -= StartFollowingTarget;
		Corgi.OnCorgiDeath -= StopFollowingTarget;
	}

	/// <summary> 
	/// Starts following the target.
	/// </summary>
	private void StartFollowingTarget()
	{
		isFollowingTarget = true;
		
		// Expects an object tagged "Player" to exist when the game starts.
		target = GameObject.FindGameObjectWithTag("Player").transform;
		targetPosition = target.position;
	}

	/// <summary> 
	/// Stop following the target.
	/// </summary>
	private void StopFollowingTarget()
	{
		//corgi is not being followed anymore
		isFollowingTarget = false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		currentPosition = transform.position;
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate()
	{
		//update position of target camera to position of the player if it's active
		if(isFollowingTarget)
		{		
			targetPosition = target.position;
			
			// Aims one unit below the player.
			targetPosition.y--;
			
			// The gap is measured from transform.position but added to currentPosition. These
			// agree only while nothing else moves this object.
			Vector3 difference = targetPosition - transform.position;
			
			if (difference.sqrMagnitude > 0.001f) 
			{
				// Each step closes MovementSpeed × fixedDeltaTime of the gap; for example, speed 5
				// at 0.02 s closes 10%. Within about 0.03 units the object stops moving.
				currentPosition += difference * MovementSpeed * Time.fixedDeltaTime;
			}
			
			transform.position = currentPosition;
		}
	}
}
