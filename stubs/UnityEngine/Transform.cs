// Stand-in for the Unity engine: the Transform hierarchy, with world placement through
// System.Numerics matrices.
using System.Collections;
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Local to world: scale, rotation and position, then the parent's.</summary>
        internal Numerics.Matrix4x4 Matrix =>
            Numerics.Matrix4x4.CreateScale(localScale.N) * Numerics.Matrix4x4.CreateFromQuaternion(localRotation.N) *
            Numerics.Matrix4x4.CreateTranslation(localPosition.N) * (_parent?.Matrix ?? Numerics.Matrix4x4.Identity);

        public Vector3 position
        {
            get => Vector3.From(Matrix.Translation);
            set
            {
                if (_parent == null) localPosition = value;
                else
                {
                    Numerics.Matrix4x4.Invert(_parent.Matrix, out Numerics.Matrix4x4 inverse);
                    localPosition = Vector3.From(Numerics.Vector3.Transform(value.N, inverse));
                }
            }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.From(Numerics.Quaternion.Inverse(_parent.rotation.N) * value.N);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale, false);

        /// <summary>Degrees in 0..360, read back from where the rotation turns forward, right and up.</summary>
        public Vector3 eulerAngles
        {
            // Only read here; Unity's eulerAngles can also be set.
            get
            {
                Vector3 f = rotation * Vector3.forward, r = rotation * new Vector3(1, 0, 0), u = rotation * Vector3.up;
                return new Vector3(Angle(System.MathF.Asin(Mathf.Clamp(-f.y, -1, 1))), Angle(System.MathF.Atan2(f.x, f.z)), Angle(System.MathF.Atan2(r.y, u.y)));
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Setting it keeps the world placement.</summary>
        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;

            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);

            if (!worldPositionStays) return;
            position = worldPosition;
            rotation = worldRotation;
            localScale = parent == null ? worldScale : Scale(worldScale, parent.lossyScale, true);
        }

        public Vector3 TransformPoint(Vector3 point) => Vector3.From(Numerics.Vector3.Transform(point.N, Matrix));

        /// <summary>Turns about the local axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        private static float Angle(float radians) => Mathf.Repeat(radians / Mathf.Deg2Rad, 360);

        private static Vector3 Scale(Vector3 a, Vector3 b, bool divide) =>
            Vector3.From(divide ? a.N / b.N : a.N * b.N);
    }
}
