using UnityEngine;

/// <summary>
/// Turns the chase object around its parent about the y axis. Platforms change its direction and
/// speed through SendMessage, so these method names must stay as they are.
/// </summary>
public class ChaseObjectRotation : MonoBehaviour {
    /// <value>Degrees a second.</value>
    public float RotationSpeed;

    private float currentSpeed;
    private float direction = 1f;

    private void Start() {
        currentSpeed = RotationSpeed;
    }

    private void Update() {
        transform.RotateAround(transform.parent.position, Vector3.up, direction * currentSpeed * Time.deltaTime);
    }

    private void ReverseRotation() {
        direction = -direction;
    }

    private void HalfSpeed() {
        currentSpeed *= 0.5f;
    }

    private void SpeedUp() {
        currentSpeed *= 2f;
    }

    /// <summary>
    /// Restores RotationSpeed and keeps the direction.
    /// </summary>
    private void NormalSpeed() {
        currentSpeed = RotationSpeed;
    }
}
