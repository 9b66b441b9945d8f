using UnityEngine;

/// <summary>
/// Camera rotation.
/// </summary>
public class CameraRotation : MonoBehaviour 
{
	/// <value>The speed of the rotation.</value>
	public float RotationSpeed;

	/// <summary>
	/// The current rotation of the camera.
	/// </summary>
	private Vector3 currentRotation;

	/// <summary>
	/// The destination rotation of the camera.
	/// </summary>
	private Vector3	destinationRotation;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		CaptureScreenshot.OnCaptureScreenshot += ResetDestinationRotation;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		CaptureScreenshot.OnCaptureScreenshot -= ResetDestinationRotation;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		currentRotation = transform.eulerAngles;

		// Destination starts equal to the current angles, so the camera holds still until it is
		// given a new destination.
		destinationRotation = currentRotation;
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate()
	{
		// Find the difference between the two rotations.
		Vector3 difference = destinationRotation - currentRotation;
		// The platforms build the roll on the shown angles, which wrap into 0 to 360, so it takes
		// the short way round.
		difference.z = Mathf.DeltaAngle(currentRotation.z, destinationRotation.z);
		
		// Note: sqrMagnitude is better performance than Mathf.Abs().
		if (difference.sqrMagnitude > 0.001f) 
		{
			// Each physics step closes a fixed share of the remaining gap, so the turn eases out.
			// For example, RotationSpeed 5 with 0.02 s steps closes 10% of what is left per step.
			currentRotation += difference * RotationSpeed * Time.fixedDeltaTime;
		}
		else 
		{
			// Smooth transition is done. Set current rotation to destination
			currentRotation = destinationRotation;
		}

		transform.eulerAngles = currentRotation;
	}

	/// <summary>
	/// Sets the destination rotation.
	/// </summary>
	/// <param name="newDestinationRotation"> New destination rotation.</param>
	private void SetDestinationRotation(Vector3 newDestinationRotation)
	{
		// Reached only by name through SendMessage from CameraRotationPlatform, so renaming this
		// method silently stops the turns.
		destinationRotation = newDestinationRotation;
	}

	/// <summary>
	/// Resets the destination rotation to its default.
	/// </summary>
	private void ResetDestinationRotation()
	{
		// The default view, restored on a screenshot capture and whenever the corgi leaves a
		// rotation platform.
		destinationRotation = new Vector3(30.0f ,45.0f, 0.0f);
	}
}
