// Stand-in for Unity's physics: colliders as axis-aligned boxes (rotation and scale ignored),
// sphere overlaps, raycasts and a Rigidbody that moves by its velocity. No physics engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 HalfSize()
        {
            return Vector3.one * 0.5f;
        }
        internal virtual Vector3 Center()
        {
            return transform.position;
        }
        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = Center(), h = HalfSize();
            min = c - h;
            max = c + h;
        }
        internal bool Overlaps(Collider other)
        {
            Box(out Vector3 a0, out Vector3 a1);
            other.Box(out Vector3 b0, out Vector3 b1);
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
        }
        internal bool Live()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 HalfSize()
        {
            return size * 0.5f;
        }
        internal override Vector3 Center()
        {
            return transform.position + center;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 HalfSize()
        {
            // A capsule is taken as its upright bounding box, radius by half height by radius,
            // always along y; Unity tests the rounded shape along the collider's direction axis.
            return new Vector3(radius, height / 2f, radius);
        }
        internal override Vector3 Center()
        {
            return transform.position + center;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>
        /// Velocity changes at once by force times fixedDeltaTime over mass; Unity, in its default
        /// Force mode, applies that change during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        // The switched-on colliders of shown objects on the mask's layers; -1 takes every layer.
        internal static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is Collider col && col.enabled)
                        {
                            yield return col;
                        }
                    }
                }
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider col in Colliders(layerMask))
            {
                col.Box(out Vector3 min, out Vector3 max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(col);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }

        // A collider that holds the origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool any = false;
            foreach (Collider col in Colliders(layerMask))
            {
                col.Box(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i])
                        {
                            far = -1f;
                        }
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near >= 0f && near <= far && near <= best)
                {
                    best = near;
                    any = true;
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = col };
                }
            }
            return any;
        }
    }
}
