using UnityEngine;

/// <summary>
/// Front to back platform.
/// </summary>
public class FrontToBackPlatform : Platform 
{
	/// Movement state types
	private enum MovementState
    {
        FrontToBack,
        BackToFront
    };

	/// <value>The movement speed.</value>
	private const float movementSpeed = 3.0f;

	/// <value>The movement distance.</value>
	private const float movementDistance = 2.0f;
	
	/// <value>The current state.</value>
	private MovementState movementState;

	/// <value>The reservtion space for the platform.</value>
	private GameObject reservationSpaceFront;

	/// <value>The reservtion space for the platform.</value>
	private GameObject reservationSpaceBack;

	/// <summary>
	/// Start this instance.
	/// </summary>
    public override void Start()
    {
        base.Start();

		movementState = MovementState.FrontToBack;

		// Read after base.Start. One reservation is placed at each end of the travel, 2 units
		// either side of destinationPosition in z.
		Vector3 reservationSpacePosition = destinationPosition;
		reservationSpacePosition.z += movementDistance;
		
		reservationSpaceFront = Instantiate(PlatformSpaceReservation, 
		                               reservationSpacePosition, Quaternion.identity) as GameObject;
		
		reservationSpacePosition = destinationPosition;
		reservationSpacePosition.z -= movementDistance;
		
		reservationSpaceBack = Instantiate(PlatformSpaceReservation, 
		                                    reservationSpacePosition, Quaternion.identity) as GameObject;
	}
	
	/// <summary>
	/// Idle state.
	/// </summary>
	public override void Idle()
    {
        base.Idle();

        if (movementState == MovementState.FrontToBack)
        {
			// Moves 3 units per second, so each 4-unit sweep takes about 1.33 s.
			currentPosition.z -= movementSpeed * Time.fixedDeltaTime;
		
			if (currentPosition.z < destinationPosition.z - movementDistance)
			{
				movementState = MovementState.BackToFront;
			
				// Clamping to the end stops overshoot from building up. The next check is not an
				// else, so on the turning step the platform also moves back.
				currentPosition.z = destinationPosition.z - movementDistance;
			}
		}

		if (movementState == MovementState.BackToFront)
        {
			currentPosition.z += movementSpeed * Time.fixedDeltaTime;
			
			if (currentPosition.z > destinationPosition.z + movementDistance)
			{
				movementState = MovementState.FrontToBack;
				
				currentPosition.z = destinationPosition.z  + movementDistance;
			}
		}

		// Written every Idle step, so any other change to this transform's position is
		// overwritten.
		transform.position = currentPosition;
	}

	/// <summary>
	/// Raises the jumped on event.
	/// </summary>
	/// <param name="corgi">Corgi.</param>
    public override void JumpedOn(Corgi corgi)
    {
        base.JumpedOn(corgi);

		// Parenting lets the corgi ride the platform. Its landing target is then local (0, 0.6,
		// 0), on top of the platform's centre.
		corgi.transform.parent = this.transform;
		corgi.SetDestination (new Vector3(0.0f, 0.6f, 0.0f));
	}

	/// <summary>
	/// Raises the jumped off event.
	/// </summary>
	/// <param name="corgi">Corgi.</param>
	public override void JumpedOff(Corgi corgi)
    {
        base.JumpedOff(corgi);

		// Unparented so the platform's movement no longer carries the corgi after it leaves.
		corgi.transform.parent = null;
	}

	/// <summary>
    /// Triggers the transition out.
    /// </summary>
	public override void TriggerTransitionOut()
    {
        base.TriggerTransitionOut();

        // The reservations are removed when the platform transitions out.
        Destroy(reservationSpaceFront);
		Destroy(reservationSpaceBack);
    }
}
