// Stand-in for the Unity engine, written for this project from what its scripts call: box
// colliders, rays, triggers and a simple rigid body. Not a physics engine, and not Unity's code.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// A box around the world position, scaled by lossyScale; rotation is ignored.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 extent = Vector3.Scale(scale, size);
                return new Bounds(transform.position + Vector3.Scale(scale, center),
                    new Vector3(MathF.Abs(extent.x), MathF.Abs(extent.y), MathF.Abs(extent.z)));
            }
        }
    }

    public enum ForceMode { Impulse }

    /// <summary>
    /// Mass 1. A body that is not kinematic falls under gravity and moves by its velocity each fixed
    /// step.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddRelativeForce(float x, float y, float z, ForceMode mode)
        {
            velocity += transform.rotation * new Vector3(x, y, z);
        }

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode)
        {
            angularVelocity += transform.rotation * new Vector3(x, y, z);
        }

        internal void Step()
        {
            if (isKinematic)
                return;
            velocity += new Vector3(0f, -9.81f, 0f) * Time.fixedDeltaTime;
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest live collider on a layer of the mask that the ray enters within maxDistance;
        /// a collider that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider collider in Engine.Components<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                float distance = Enter(ray, collider.bounds);
                if (distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.origin + ray.direction * distance };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// How far along the ray it enters the box, or infinity when it misses or starts inside.
        /// </summary>
        private static float Enter(Ray ray, Bounds box)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (MathF.Abs(direction[axis]) < 1e-6f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return float.PositiveInfinity;
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / direction[axis];
                float t2 = (max[axis] - origin[axis]) / direction[axis];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near >= 0f && near <= far ? near : float.PositiveInfinity;
        }
    }
}
