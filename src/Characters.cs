using UnityEngine;

/// <summary>
/// Scrolls its items along Axis with a finger's drag. Once the finger lifts it settles on the
/// nearest multiple of the item distance, so that one item stands in the selector.
/// </summary>
public class Characters : MonoBehaviour {
    public enum MovementAxis { x, z }

    private const float itemDistance = 6f;
    /// <value>Units moved by a pixel of drag.</value>
    private const float dragSpeed = 0.02f;
    private const float settleSpeed = 10f;

    public MovementAxis Axis;

    /// <value>The last item's place along Axis when the first stands at 0.</value>
    public float MinX;

    private void Update() {
        Vector3 position = transform.localPosition;
        float distance = Axis == MovementAxis.x ? position.x : position.z;
        for (int i = 0; i < Input.touches.Length; i++) {
            if (Input.touches[i].phase == TouchPhase.Moved)
                distance += Input.touches[i].deltaPosition.x * dragSpeed;
        }
        if (Input.touches.Length == 0) {
            float target = Mathf.RoundToInt(distance / itemDistance) * itemDistance;
            distance += (target - distance) * settleSpeed * Time.deltaTime;
            if (Mathf.Abs(target - distance) < 0.01f)
                distance = target;
        }
        if (Axis == MovementAxis.x)
            position.x = distance;
        else
            position.z = distance;
        transform.localPosition = position;
    }
}
