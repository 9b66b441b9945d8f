using UnityEngine;

/// <summary>
/// Camera rotation platform.
/// </summary>
public class CameraRotationPlatform : Platform 
{
	/// <summary>
	/// Raises the jumped on event.
	/// </summary>
	/// <param name="corgi">Corgi.</param>
    public override void JumpedOn(Corgi corgi)
    {
        base.JumpedOn(corgi);

		//get the current camera rotation angles
		Vector3 cameraCurrentRotationAngles = Camera.main.transform.eulerAngles;
		
		//check which way we'll turn the camera - left, right or around
		switch (Random.Range(0,3)) 
		{
			case 0:
				// Range(0, 3) excludes 3, so a left quarter roll, a right quarter roll and a half
				// roll each have a one-in-three chance.
				cameraCurrentRotationAngles.z += 90;
				break;
			case 1:
				cameraCurrentRotationAngles.z -= 90;
				break;
			case 2:
                cameraCurrentRotationAngles.z += 180;
				break;
		}

		// Sent by name to the main camera's CameraRotation. The roll is added to the camera's live
		// angles, so a jump during a turn builds on the partial angle.
		Camera.main.SendMessage("SetDestinationRotation", cameraCurrentRotationAngles);
    }

	/// <summary>
	/// Raises the jumped off event.
	/// </summary>
	/// <param name="corgi">Corgi.</param>
	public override void JumpedOff(Corgi corgi)
    {
        base.JumpedOff(corgi);

		// Leaving this platform always sends the camera back to its default view.
		Camera.main.SendMessage("ResetDestinationRotation");
    }
}
