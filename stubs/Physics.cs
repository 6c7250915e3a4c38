// Stand-in for the Unity engine (UnityEngine): the plainest physics the game's scripts need.
// Bodies fall and take forces without rotating, colliders are axis-aligned boxes, and overlaps
// that begin send OnTriggerEnter or OnCollisionEnter; there is no contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        Vector3 force;

        /// <summary>
        /// The position is ignored, so the push only adds to the force used at the next Step and
        /// never turns the body, unlike Unity, where a force applied off the centre of mass also
        /// adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => this.force += force;
        /// <summary>
        /// Every point gets the body's own velocity, unlike Unity, which also adds the part that
        /// comes from angularVelocity about the centre of mass.
        /// </summary>
        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity;

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal abstract Bounds box { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds box => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class Collision
    {
        public Transform transform { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Road", "Item" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => GameObject.Active<Collider>().FindAll(c => c.enabled);

        // The nearest box in the mask that the ray enters within maxDistance; a ray starting inside a box misses it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            direction = direction.normalized;
            foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Bounds box = c.box;
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float a = (box.center[i] - box.extents[i] - origin[i]) / direction[i];
                    float b = (box.center[i] + box.extents[i] - origin[i]) / direction[i];
                    if (a > b) (a, b) = (b, a);
                    if (a > near) (near, axis) = (a, i);
                    far = Math.Min(far, b);
                }
                if (axis < 0 || near > far || near >= hitInfo.distance) continue;
                Vector3 normal = Vector3.zero;
                if (axis == 0) normal.x = -Math.Sign(direction.x);
                else if (axis == 1) normal.y = -Math.Sign(direction.y);
                else normal.z = -Math.Sign(direction.z);
                hitInfo = new RaycastHit { point = origin + direction * near, normal = normal, distance = near };
            }
            return hitInfo.distance <= maxDistance;
        }

        internal static void Simulate(float dt)
        {
            GameObject.Active<Rigidbody>().ForEach(body => body.Step(dt));
            List<Collider> colliders = Colliders();
            List<Rigidbody> bodies = colliders.ConvertAll(c => c.GetComponentInParent<Rigidbody>());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA == bodyB || !Overlap(a.box, b.box)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter", b);
                        b.gameObject.Send("OnTriggerEnter", a);
                    }
                    else
                    {
                        Vector3 relative = Velocity(bodyB) - Velocity(bodyA);
                        a.gameObject.Send("OnCollisionEnter", new Collision { transform = b.transform, relativeVelocity = relative });
                        b.gameObject.Send("OnCollisionEnter", new Collision { transform = a.transform, relativeVelocity = -relative });
                    }
                }
            touching = now;
        }

        static Vector3 Velocity(Rigidbody body) => body == null ? Vector3.zero : body.velocity;

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(a.center[i] - b.center[i]) > a.extents[i] + b.extents[i]) return false;
            return true;
        }
    }
}
