/*
 * A platform that swings ±2 units along x at 3 units per second while it is Idle. Start reserves
 * both extreme spots as well as the centre, and TriggerTransitionOut frees all three. JumpedOn
 * parents the corgi so it rides along until JumpedOff releases it.
 */
using UnityEngine;

public class SideToSidePlatform : Platform {
    private const float movementSpeed = 3f;
    private const float movementDistance = 2f;

    private enum MovementState { LeftToRight, RightToLeft };
    private MovementState movementState;
    private GameObject reservationSpaceLeft;
    private GameObject reservationSpaceRight;

    public override void Start() {
        base.Start();
        movementState = MovementState.LeftToRight;

        Vector3 reservationSpacePosition = destinationPosition;
        reservationSpacePosition.x += movementDistance;
        reservationSpaceRight = Instantiate(PlatformSpaceReservation, reservationSpacePosition, Quaternion.identity) as GameObject;

        reservationSpacePosition = destinationPosition;
        reservationSpacePosition.x -= movementDistance;
        reservationSpaceLeft = Instantiate(PlatformSpaceReservation, reservationSpacePosition, Quaternion.identity) as GameObject;
    }

    public override void Idle() {
        // Runs first so the tail platform still spawns its successor while swinging.
        base.Idle();
        if (movementState == MovementState.LeftToRight) {
            currentPosition.x += movementSpeed * Time.fixedDeltaTime;
            // Passing an edge clamps to it and reverses; the second block then runs in the same
            // step and moves back 3 × fixedDeltaTime.
            if (currentPosition.x > destinationPosition.x + movementDistance) {
                movementState = MovementState.RightToLeft;
                currentPosition.x = destinationPosition.x + movementDistance;
            }
        }

        if (movementState == MovementState.RightToLeft) {
            currentPosition.x -= movementSpeed * Time.fixedDeltaTime;
            if (currentPosition.x < destinationPosition.x - movementDistance) {
                movementState = MovementState.LeftToRight;
                currentPosition.x = destinationPosition.x - movementDistance;
            }
        }
        transform.position = currentPosition;
    }

    public override void JumpedOn(Corgi corgi) {
        base.JumpedOn(corgi);
        corgi.transform.parent = transform;
        // The destination is local, 0.6 above the platform's centre, so the target moves with the
        // platform.
        corgi.SetDestination(new Vector3(0f, 0.6f, 0f));
    }

    public override void JumpedOff(Corgi corgi) {
        base.JumpedOff(corgi);
        corgi.transform.parent = null;
    }

    public override void TriggerTransitionOut() {
        base.TriggerTransitionOut();
        Destroy(reservationSpaceRight);
        Destroy(reservationSpaceLeft);
    }
}
