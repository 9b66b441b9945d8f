using UnityEngine;

/// <summary>
/// Camera zoom out.
/// </summary>
public class CameraZoomOut : MonoBehaviour 
{
	/// <value>If this instance is zooming out.</value>
	private bool isZoomingOut;

	/// <value>The speed of the transition from the current distance to the target distance.</value>
	public float TransitionSpeed;

	/// <summary>
	/// The current distance of the camera.
	/// </summary>
	private float currentDistance;

	/// <summary>
	/// The target distance of the camera.
	/// </summary>
	private float targetDistance;

	/// <summary>
	/// The camera component.
	/// </summary>
	private Camera cameraComponent;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Get the camera component.

		cameraComponent = GetComponent<Camera>();
		
		// The zoom changes orthographicSize, so this camera is expected to be orthographic. A
		// larger size shows more of the scene.
		currentDistance = cameraComponent.orthographicSize;
		
		// Set the target distance.
		
		targetDistance = 16.0f;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// The zoom out starts when a screenshot capture is signalled. Nothing in this class zooms
		// back in.
		CaptureScreenshot.OnCaptureScreenshot += ZoomOut;
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		CaptureScreenshot.OnCaptureScreenshot -= ZoomOut;
	}

	/// <summary>
	/// Start zooming out the camera.
	/// </summary>
	private void ZoomOut()
	{
		isZoomingOut = true;
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	private void FixedUpdate()
	{
		// Check to see if we're currently zooming out for our transition.

		if (isZoomingOut)
		{
			// Find the difference between the two distances.
			float distanceDifference = targetDistance - currentDistance;
			
			if (Mathf.Abs(distanceDifference) > 0.01f)
			{
				// Eases toward 16 by a share of the remaining difference each step. Once within
				// 0.01 it snaps to the target and stops.
				currentDistance += distanceDifference * TransitionSpeed * Time.fixedDeltaTime;
			}
			else 
			{
				// Smooth transition is done. Set the distance to the target.
				currentDistance = targetDistance;

				// Done zooming out.

				isZoomingOut = false;
			}

			// The size is written only while zooming, from the value read in Start onward.
			cameraComponent.orthographicSize = currentDistance;
		}
	}
}
