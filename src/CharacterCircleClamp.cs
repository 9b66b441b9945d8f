/*
 * Wraps a carousel item along one axis so the ring of characters loops. Start reads the shift
 * distance and axis from the parent Characters, and Update shifts the item whenever it passes 30
 * or 30 plus that distance.
 */
using UnityEngine;

public class CharacterCircleClamp : MonoBehaviour {
    private Vector3 position;
    private float movementDistance;
    private Characters.MovementAxis currentAxis;

    private void Start() {
        Characters chars = transform.parent.GetComponent<Characters>();
        // For example, with MinX at -30 the distance is -36, so x = 31 becomes -5 and x = -7,
        // below -6, becomes 29.
        movementDistance = chars.MinX - 6f;
        currentAxis = chars.Axis;
        position = transform.position;
    }

    private void Update() {
        position = transform.position;
        if (currentAxis == Characters.MovementAxis.x) {
            if (position.x > 30f)
                position.x += movementDistance;
            if (position.x < 30f + movementDistance)
                position.x -= movementDistance;
        }
        else if (currentAxis == Characters.MovementAxis.z) {
            if (position.z > 30f)
                position.z += movementDistance;
            if (position.z < 30f + movementDistance)
                position.z -= movementDistance;
        }
        transform.position = position;
    }
}
