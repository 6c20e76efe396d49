// Stand-in for the Unity engine: plain physics on world axis-aligned boxes. Rays and sphere casts,
// gravity with push-out from solid colliders, and trigger enter and exit; no collisions between two
// Rigidbodies, no spin, no friction.
using System;
using System.Collections.Generic;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world box around the shape's corners.</summary>
        public Bounds bounds
        {
            // The box is computed even while the collider is disabled, whereas Unity gives an
            // empty box for a disabled collider.
            get
            {
                var corners = Corners().Select(corner => transform.TransformPoint(corner).N).ToList();
                return new Bounds { min = Vector3.From(corners.Aggregate(Numerics.Vector3.Min)), max = Vector3.From(corners.Aggregate(Numerics.Vector3.Max)) };
            }
        }

        public Vector3 ClosestPoint(Vector3 position) => Vector3.From(Numerics.Vector3.Clamp(position.N, bounds.min.N, bounds.max.N));

        internal abstract IEnumerable<Vector3> Corners();

        internal static IEnumerable<Vector3> BoxCorners(Vector3 center, Vector3 size)
        {
            for (int i = 0; i < 8; i++)
                yield return center + new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, (((i >> 2) & 1) - 0.5f) * size.z);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override IEnumerable<Vector3> Corners() => BoxCorners(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override IEnumerable<Vector3> Corners() =>
            BoxCorners(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2));
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override IEnumerable<Vector3> Corners() => sharedMesh.vertices;
    }

    public class Mesh
    {
        public Vector3[] vertices = { };
        public int[] triangles = { };
    }

    public enum RigidbodyInterpolation { None, Interpolate }

    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        public void AddForce(Vector3 force) => linearVelocity += force / mass * Engine.FrameTime;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new();

        /// <summary>
        /// The default mask takes every layer here, whereas Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0) =>
            SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);

        /// <summary>
        /// The nearest enabled collider whose bounds, grown by the radius, the ray enters within
        /// maxDistance; those whose grown bounds hold the origin are skipped.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
                                      int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (Collider collider in Engine.Live<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                if (collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;

                Bounds box = collider.bounds;
                box.min -= Vector3.one * radius;
                box.max += Vector3.one * radius;
                if (box.Contains(origin)) continue;

                float enter = 0, exit = maxDistance;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < box.min[i] || origin[i] > box.max[i]) exit = -1;
                        continue;
                    }
                    float a = (box.min[i] - origin[i]) / direction[i], b = (box.max[i] - origin[i]) / direction[i];
                    enter = MathF.Max(enter, MathF.Min(a, b));
                    exit = MathF.Min(exit, MathF.Max(a, b));
                }
                if (enter > exit) continue;

                maxDistance = enter;
                // With a radius above zero the point is where the sphere's centre meets the grown
                // box, not the contact point on the collider's surface that Unity reports.
                hitInfo = new RaycastHit { collider = collider, point = origin + direction * enter };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Gravity and velocity move each non-kinematic Rigidbody, which is then pushed out of solid
        /// colliders without a Rigidbody along the axis of least overlap; then trigger enter and exit.
        /// </summary>
        internal static void Step()
        {
            var colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
            var solid = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null).Select(c => c.bounds).ToList();

            foreach (Rigidbody body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.linearVelocity.y -= 9.81f * Engine.FrameTime;
                body.position += body.linearVelocity * Engine.FrameTime;

                foreach (Collider own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                {
                    Bounds ownBox = own.bounds;
                    foreach (Bounds box in solid)
                    {
                        Vector3 overlap = Overlap(ownBox, box);
                        if (overlap is not { x: > 0, y: > 0, z: > 0 }) continue;

                        int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : overlap.y < overlap.z ? 1 : 2;
                        Vector3 push = Vector3.zero;
                        push[axis] = ownBox.center[axis] < box.center[axis] ? -overlap[axis] : overlap[axis];
                        body.position += push;
                        body.linearVelocity[axis] = 0;
                        ownBox.min += push;
                        ownBox.max += push;
                    }
                }
            }

            var touching = new HashSet<(Collider, Collider)>();
            // Only a collider on an object with a Rigidbody, paired with a trigger elsewhere,
            // counts here. So a trigger carrying a Rigidbody that meets a plain static collider
            // raises nothing, while Unity sends the trigger messages for it.
            foreach (Collider own in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (Collider trigger in colliders.Where(c => c.isTrigger && c.gameObject != own.gameObject))
                    if (Overlap(own.bounds, trigger.bounds) is { x: > 0, y: > 0, z: > 0 }) touching.Add((own, trigger));

            foreach ((Collider own, Collider trigger) in touching.Except(_touching)) Tell("OnTriggerEnter", own, trigger);
            foreach ((Collider own, Collider trigger) in _touching.Except(touching))
                if (!own.gameObject._destroyed && !trigger.gameObject._destroyed) Tell("OnTriggerExit", own, trigger);
            _touching = touching;
        }

        private static Vector3 Overlap(Bounds a, Bounds b) => Vector3.From(Numerics.Vector3.Min(a.max.N, b.max.N) - Numerics.Vector3.Max(a.min.N, b.min.N));

        /// <summary>Both objects' scripts hear of the other collider.</summary>
        private static void Tell(string message, Collider own, Collider trigger)
        {
            foreach ((Collider to, Collider other) in new[] { (own, trigger), (trigger, own) })
                foreach (MonoBehaviour script in to.gameObject._components.OfType<MonoBehaviour>().Where(s => s._awoken)) Engine.Send(script, message, other);
        }
    }
}
