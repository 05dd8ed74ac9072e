// Stand-in for the engine: axis-aligned box colliders, ray casts, trigger contacts and the
// rigidbody torque that the game's scripts call. Rotation and scale of boxes are ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 extents
        {
            get { return size / 2f; }
        }

        internal Vector3 Min
        {
            get { return transform.position + center - extents; }
        }

        internal Vector3 Max
        {
            get { return transform.position + center + extents; }
        }
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct LayerMask
    {
        private static readonly string[] _layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "levelElements" };

        private int _mask;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }

        /// <summary>
        /// The project's layers by name; -1 for a name it does not have.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(_layerNames, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { _mask = mask };
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> _contacts = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, -1);
        }

        /// <summary>
        /// The nearest box within maxDistance whose layer is in the mask, triggers included; a box
        /// that holds the origin is never hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                float distance = Entry(box.Min, box.Max, origin, d);
                if (distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { distance = distance, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Calls OnTriggerEnter on both objects of each trigger pair whose boxes began to overlap
        /// since the last check.
        /// </summary>
        internal static void FindTriggerContacts()
        {
            var boxes = new List<BoxCollider>(Colliders());
            var contacts = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i];
                    BoxCollider b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                        contacts.Add((a, b));
                }
            }
            HashSet<(BoxCollider, BoxCollider)> previous = _contacts;
            _contacts = contacts;
            foreach ((BoxCollider a, BoxCollider b) in contacts)
            {
                if (previous.Contains((a, b)))
                    continue;
                SendTrigger(a.gameObject, b);
                SendTrigger(b.gameObject, a);
            }
        }

        private static IEnumerable<BoxCollider> Colliders()
        {
            foreach (GameObject gameObject in Scene.AllObjects())
            {
                if (!gameObject.activeInHierarchy)
                    continue;
                foreach (Component component in gameObject._components)
                {
                    if (component is BoxCollider box)
                        yield return box;
                }
            }
        }

        private static void SendTrigger(GameObject target, Collider other)
        {
            foreach (Component component in target._components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour._live)
                    behaviour.Send("OnTriggerEnter", other);
            }
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        /// <summary>
        /// Distance along the ray to where it enters the box, or MaxValue when it misses or starts
        /// inside.
        /// </summary>
        private static float Entry(Vector3 min, Vector3 max, Vector3 origin, Vector3 d)
        {
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            float[] o = { origin.x, origin.y, origin.z };
            float[] v = { d.x, d.y, d.z };
            bool inside = true;
            float enter = 0f;
            float exit = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                inside &= o[axis] >= lo[axis] && o[axis] <= hi[axis];
                if (Math.Abs(v[axis]) < 1e-8f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis])
                        return float.MaxValue;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / v[axis];
                float t2 = (hi[axis] - o[axis]) / v[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return inside || enter > exit ? float.MaxValue : enter;
        }
    }

    public enum ForceMode
    {
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7f;

        public Vector3 angularVelocity { get; set; }

        /// <summary>
        /// Adds the torque, turned into world axes, times the frame time; the result stays within
        /// maxAngularVelocity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 velocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
            if (velocity.magnitude > maxAngularVelocity)
                velocity = velocity.normalized * maxAngularVelocity;
            angularVelocity = velocity;
        }
    }
}
