// Stand-in for the Unity engine's physics, plainly: Rigidbody, Collider, SphereCollider,
// BoxCollider, PhysicMaterial, Collision, Ray, RaycastHit and Physics. Each fixed step,
// non-kinematic bodies move by their velocity with drag and turn by their angular velocity;
// spheres collide (elastically, by mass) with spheres and with static boxes in the pitch plane
// (x-y); trigger colliders report OnTriggerEnter/OnTriggerExit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        /// <summary>
        /// This stub has no FreezeRotationZ, FreezeRotation or FreezeAll, so turning about z can't
        /// be frozen; in Unity, FreezeRotationZ is the value 64.
        /// </summary>
        FreezeRotationX = 16, FreezeRotationY = 32,
        FreezePosition = 14
    }

    public sealed class Rigidbody : Component
    {
        Vector3 v, w;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        /// <summary>
        /// Nothing in this stub reads useGravity, so bodies never fall; Unity pulls down bodies
        /// that have it set.
        /// </summary>
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        bool kinematic;
        internal bool sleeping;

        public Vector3 velocity
        {
            get { return v; }
            set { v = value; if (value != Vector3.zero) sleeping = false; }
        }

        /// <summary>
        /// Nothing here caps the angular speed, unlike Unity, which limits it to the body's
        /// maxAngularVelocity.
        /// </summary>
        public Vector3 angularVelocity
        {
            get { return w; }
            set { w = value; if (value != Vector3.zero) sleeping = false; }
        }

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value) { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (kinematic) return;
            // The change lands in velocity at once, so reading velocity right after this call
            // already shows it; Unity applies added forces only at its next physics step.
            velocity += Physics.VelocityChange(force, mode, mass);
            sleeping = false;
        }

        /** A force away from the centre also turns the body (a solid sphere of the body's size). */
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            if (kinematic) return;
            AddForce(force, mode);
            Vector3 torque = Vector3.Cross(position - transform.position, force);
            angularVelocity += Physics.VelocityChange(torque, mode, mass * Inertia());
        }

        /** Taken as a solid sphere reaching as far as the body's colliders (0.5 without any). */
        float Inertia()
        {
            float r = 0f;
            foreach (Collider c in Physics.CollidersOf(this))
            {
                Bounds b = c.bounds;
                float reach = c is SphereCollider s ? s.WorldRadius : b.extents.magnitude;
                r = Math.Max(r, Vector3.Distance(b.center, transform.position) + reach);
            }
            if (r <= 0f) r = 0.5f;
            return 0.4f * r * r;
        }

        /** Casts the body's spheres along the direction; the first other collider hit. */
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider own in Physics.CollidersOf(this))
            {
                // The body's box colliders are skipped, so a body made only of boxes never hits
                // anything in this sweep; Unity sweeps those colliders too.
                if (!(own is SphereCollider s)) continue;
                RaycastHit h;
                if (Physics.Cast(new Ray(s.WorldCenter, direction), s.WorldRadius, maxDistance, this, out h)
                    && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }
    }

    /** A blank asset here: bounces are elastic whatever the material. */
    public sealed class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        /** The body this collider moves with: on its object or above it. */
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Bounds bounds { get; }

        internal abstract bool ContainsXY(Vector3 world);
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.position; } }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(2 * r, 2 * r, 2 * r)); } }

        internal override bool ContainsXY(Vector3 w)
        {
            Vector3 c = WorldCenter; float r = WorldRadius;
            return (w.x - c.x) * (w.x - c.x) + (w.y - c.y) * (w.y - c.y) <= r * r;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3[] WorldCorners()
        {
            Vector3[] corners = new Vector3[8];
            Vector3 h = size * 0.5f;
            for (int i = 0; i < 8; i++)
                corners[i] = transform.TransformPoint(new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
            return corners;
        }

        internal override Bounds bounds
        {
            get
            {
                Vector3[] c = WorldCorners();
                Vector3 min = c[0], max = c[0];
                foreach (Vector3 p in c)
                {
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /** The point nearest to p on or in the box, in world space; inside tells whether p is in it. */
        internal Vector3 Closest(Vector3 p, out bool inside)
        {
            Vector3 l = transform.InverseTransformPoint(p), h = size * 0.5f;
            inside = Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y && Math.Abs(l.z) <= h.z;
            Vector3 q = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return transform.TransformPoint(q);
        }

        internal override bool ContainsXY(Vector3 w)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(w.x, w.y, transform.position.z));
            return Math.Abs(l.x) <= size.x * 0.5f + 1e-4f && Math.Abs(l.y) <= size.y * 0.5f + 1e-4f;
        }
    }

    internal struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    /** What a script's OnCollisionEnter gets: the other object. */
    public sealed class Collision
    {
        internal Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

        internal Vector3 direction { get { return dir; } }

        internal Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        internal Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const float ContactMargin = 0.01f;

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        internal static Vector3 VelocityChange(Vector3 v, ForceMode mode, float mass)
        {
            return mode == ForceMode.Impulse ? v / mass : v / mass * Time.fixedDeltaTime;
        }

        internal static IEnumerable<Collider> CollidersOf(Rigidbody rb)
        {
            foreach (Collider c in rb.gameObject.GetComponentsInChildren<Collider>())
                if (c.attachedRigidbody == rb) yield return c;
        }

        static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in Engine.FindActiveOfType(typeof(Collider)))
                if (((Collider)o).enabled) list.Add((Collider)o);
            return list;
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.instanceId < b.instanceId ? (a, b) : (b, a);
        }

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
            overlapping = new HashSet<(Collider, Collider)>();
        }

        /** One fixed step of dt seconds. */
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Object o in Engine.FindActiveOfType(typeof(Rigidbody))) bodies.Add((Rigidbody)o);
            List<Collider> colliders = ActiveColliders();
            List<SphereCollider> spheres = new List<SphereCollider>();
            List<BoxCollider> boxes = new List<BoxCollider>();
            Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders)
            {
                bodyOf[c] = c.attachedRigidbody;
                if (c.isTrigger) continue;
                if (c is SphereCollider s) spheres.Add(s);
                else if (c is BoxCollider b) boxes.Add(b);
            }

            // Substeps keep a fast sphere from passing through a thin wall.
            float maxMove = 0f, minRadius = float.MaxValue;
            foreach (Rigidbody rb in bodies) if (Dynamic(rb)) maxMove = Math.Max(maxMove, rb.velocity.magnitude * dt);
            foreach (SphereCollider s in spheres) if (Dynamic(bodyOf[s])) minRadius = Math.Min(minRadius, s.WorldRadius);
            if (minRadius == float.MaxValue || minRadius <= 0f) minRadius = 0.5f;
            int steps = Math.Clamp(Mathf.CeilToInt(maxMove / (0.25f * minRadius)), 1, 20);
            float h = dt / steps;

            List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody rb in bodies) Integrate(rb, h, i == 0 ? dt : 0f);
                Collide(spheres, boxes, bodyOf, contacts);
            }

            foreach (Rigidbody rb in bodies)
            {
                if (!Dynamic(rb)) continue;
                if (0.5f * (rb.velocity.sqrMagnitude + rb.angularVelocity.sqrMagnitude) < 0.005f)
                {
                    rb.velocity = Vector3.zero;
                    rb.angularVelocity = Vector3.zero;
                    rb.sleeping = true;
                }
            }

            // OnCollisionEnter for pairs that touch now and did not before.
            HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>(contacts);
            // Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
            // OnCollisionExit, which scripts never get from this stub.
            foreach ((Collider a, Collider b) in contacts)
            {
                if (touching.Contains(Key(a, b))) continue;
                SendCollision(a, b, bodyOf);
                SendCollision(b, a, bodyOf);
            }
            // Pairs still close but not pressing keep their contact until they part.
            foreach ((Collider, Collider) k in touching)
                if (!nowTouching.Contains(k) && StillTouching(k.Item1, k.Item2)) nowTouching.Add(k);
            touching = nowTouching;

            Triggers(colliders, bodyOf);
        }

        static void Integrate(Rigidbody rb, float h, float dragDt)
        {
            if (!Dynamic(rb) || rb.sleeping) return;
            if (dragDt > 0f)
            {
                rb.velocity *= Mathf.Clamp01(1f - rb.drag * dragDt);
                rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dragDt);
            }
            RigidbodyConstraints k = rb.constraints;
            Vector3 v = rb.velocity, w = rb.angularVelocity;
            if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            rb.velocity = v; rb.angularVelocity = w;
            if (v != Vector3.zero) rb.transform.position += v * h;
            float speed = w.magnitude;
            if (speed > 1e-6f)
                rb.transform.rotation = Quaternion.AngleAxis(speed * h * Mathf.Rad2Deg, w / speed) * rb.transform.rotation;
        }

        static void Collide(List<SphereCollider> spheres, List<BoxCollider> boxes, Dictionary<Collider, Rigidbody> bodyOf,
            List<(Collider, Collider)> contacts)
        {
            for (int i = 0; i < spheres.Count; i++)
            {
                SphereCollider a = spheres[i];
                Rigidbody ra = bodyOf[a];
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider b = spheres[j];
                    Rigidbody rbB = bodyOf[b];
                    if (ra == rbB || (!Dynamic(ra) && !Dynamic(rbB))) continue;
                    Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
                    float sum = a.WorldRadius + b.WorldRadius;
                    if (Math.Abs(ca.z - cb.z) >= sum) continue;
                    Vector3 d = new Vector3(cb.x - ca.x, cb.y - ca.y, 0f);
                    float dist = d.magnitude;
                    if (dist >= sum) continue;
                    Vector3 n = dist > 1e-6f ? d / dist : Vector3.right;
                    float ia = Dynamic(ra) ? 1f / ra.mass : 0f, ib = Dynamic(rbB) ? 1f / rbB.mass : 0f;
                    Vector3 va = Dynamic(ra) ? ra.velocity : Vector3.zero, vb = Dynamic(rbB) ? rbB.velocity : Vector3.zero;
                    float pen = sum - dist;
                    if (ia > 0f) ra.transform.position -= n * (pen * ia / (ia + ib));
                    if (ib > 0f) rbB.transform.position += n * (pen * ib / (ia + ib));
                    float vn = Vector3.Dot(vb - va, n);
                    if (vn < 0f)
                    {
                        // This is a full elastic bounce whatever the material. Unity's default
                        // material has no bounciness, and this stub applies no friction, which
                        // Unity does apply.
                        float j2 = -2f * vn / (ia + ib);
                        if (ia > 0f) { ra.velocity -= n * (j2 * ia); ra.sleeping = false; }
                        if (ib > 0f) { rbB.velocity += n * (j2 * ib); rbB.sleeping = false; }
                    }
                    if (!contacts.Contains(Key(a, b))) contacts.Add(Key(a, b));
                }
                if (!Dynamic(ra)) continue;
                // Boxes act only as fixed walls. A box on a dynamic body is neither pushed nor
                // given velocity, and box against box never collides, unlike Unity, which resolves
                // both.
                foreach (BoxCollider box in boxes)
                {
                    if (bodyOf[box] == ra) continue;
                    Vector3 c = a.WorldCenter;
                    float r = a.WorldRadius;
                    bool inside;
                    Vector3 q = box.Closest(c, out inside);
                    Vector3 d = c - q;
                    if (inside || d.sqrMagnitude >= r * r) continue;
                    Vector3 flat = new Vector3(d.x, d.y, 0f);
                    // A touch from above or below (the pitch's floor) is no wall.
                    if (flat.magnitude < 0.5f * d.magnitude) continue;
                    Vector3 n = flat.normalized;
                    ra.transform.position += n * (r - d.magnitude);
                    Vector3 va = ra.velocity;
                    float vn = Vector3.Dot(va, n);
                    if (vn < 0f) { ra.velocity = va - n * (2f * vn); ra.sleeping = false; }
                    if (!contacts.Contains(Key(a, box))) contacts.Add(Key(a, box));
                }
            }
        }

        static bool StillTouching(Collider a, Collider b)
        {
            if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) return false;
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return false;
            return Overlap(a, b, ContactMargin);
        }

        static void SendCollision(Collider self, Collider other, Dictionary<Collider, Rigidbody> bodyOf)
        {
            Collision col = new Collision { collider = other };
            Engine.SendPhysics(self.gameObject, "OnCollisionEnter", col);
            Rigidbody rb = bodyOf[self];
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendPhysics(rb.gameObject, "OnCollisionEnter", col);
        }

        static void Triggers(List<Collider> colliders, Dictionary<Collider, Rigidbody> bodyOf)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = bodyOf[a], rbB = bodyOf[b];
                    if ((ra == null && rbB == null) || ra == rbB) continue;
                    if (!Overlap(a, b, 0f)) continue;
                    var key = Key(a, b);
                    now.Add(key);
                    if (!overlapping.Contains(key)) entered.Add(key);
                }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) k in overlapping)
                if (!now.Contains(k) && !k.Item1.destroyed && !k.Item2.destroyed && k.Item1.enabled && k.Item2.enabled
                    && k.Item1.gameObject.activeInHierarchy && k.Item2.gameObject.activeInHierarchy) exited.Add(k);
            overlapping = now;
            // No OnTriggerStay is sent, unlike Unity.
            foreach ((Collider a, Collider b) in entered) { SendTrigger(a, b, "OnTriggerEnter"); SendTrigger(b, a, "OnTriggerEnter"); }
            foreach ((Collider a, Collider b) in exited) { SendTrigger(a, b, "OnTriggerExit"); SendTrigger(b, a, "OnTriggerExit"); }
        }

        static void SendTrigger(Collider self, Collider other, string message)
        {
            Engine.SendPhysics(self.gameObject, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendPhysics(rb.gameObject, message, other);
        }

        /** Whether two colliders overlap (spheres and boxes; margin widens the test). */
        static bool Overlap(Collider a, Collider b, float margin)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Vector3 ca = sa.WorldCenter, cb = sb.WorldCenter;
                float sum = sa.WorldRadius + sb.WorldRadius + margin;
                if (Math.Abs(ca.z - cb.z) >= sum) return false;
                return (ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) < sum * sum;
            }
            if (a is BoxCollider && b is SphereCollider) return Overlap(b, a, margin);
            if (a is SphereCollider s && b is BoxCollider box)
            {
                Vector3 c = s.WorldCenter;
                bool inside;
                Vector3 q = box.Closest(c, out inside);
                float r = s.WorldRadius + margin;
                return inside || (c - q).sqrMagnitude < r * r;
            }
            if (a is BoxCollider ba && b is BoxCollider bb) return BoxesOverlap(ba, bb, margin);
            return false;
        }

        /** Separating axes in the x-y plane (the boxes' own x and y axes), plus their z ranges. */
        static bool BoxesOverlap(BoxCollider a, BoxCollider b, float margin)
        {
            Vector3[] pa = a.WorldCorners(), pb = b.WorldCorners();
            Bounds ba = a.bounds, bb = b.bounds;
            if (ba.max.z + margin <= bb.min.z || bb.max.z + margin <= ba.min.z) return false;
            Vector3[] axes = { Flat(a.transform.right), Flat(a.transform.rotation * Vector3.up), Flat(b.transform.right), Flat(b.transform.rotation * Vector3.up) };
            foreach (Vector3 ax in axes)
            {
                if (ax == Vector3.zero) continue;
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                foreach (Vector3 p in pa) { float d = Vector3.Dot(p, ax); minA = Math.Min(minA, d); maxA = Math.Max(maxA, d); }
                foreach (Vector3 p in pb) { float d = Vector3.Dot(p, ax); minB = Math.Min(minB, d); maxB = Math.Max(maxB, d); }
                if (maxA + margin <= minB || maxB + margin <= minA) return false;
            }
            return true;
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, v.y, 0f).normalized; }

        /** The collider under a screen point for the mouse messages: its x-y footprint holds the
         * point; the nearest to the camera wins. */
        internal static Collider PickAt(Camera cam, Vector3 screen)
        {
            Vector3 w = cam.ScreenToWorldPoint(screen);
            Collider best = null;
            float bestZ = float.MaxValue;
            foreach (Collider c in ActiveColliders())
            {
                if (c.gameObject.layer == 2 || !c.ContainsXY(w)) continue;
                float z = c.bounds.min.z;
                if (z < bestZ) { bestZ = z; best = c; }
            }
            return best;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            // Layer 2 is not left out here and there is no layer mask argument; Unity's Raycast,
            // by default, skips the Ignore Raycast layer.
            return Cast(ray, 0f, maxDistance, null, out hitInfo);
        }

        /** A ray (radius 0) or a sphere cast against the colliders, leaving out those of one body. */
        internal static bool Cast(Ray ray, float radius, float maxDistance, Rigidbody skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in ActiveColliders())
            {
                if (skip != null && c.attachedRigidbody == skip) continue;
                float t; Vector3 normal;
                if (!Hit(c, ray, radius, out t, out normal) || t > maxDistance) continue;
                if (any && t >= hitInfo.distance) continue;
                any = true;
                hitInfo = new RaycastHit { collider = c, distance = t, normal = normal, point = ray.GetPoint(t) - normal * radius };
            }
            return any;
        }

        static bool Hit(Collider c, Ray ray, float radius, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            if (c is SphereCollider s)
            {
                Vector3 oc = ray.origin - s.WorldCenter;
                float r = s.WorldRadius + radius;
                float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
                if (cc <= 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) return false;
                normal = (ray.GetPoint(t) - s.WorldCenter).normalized;
                return true;
            }
            BoxCollider box = (BoxCollider)c;
            Transform tr = box.transform;
            Vector3 o = tr.InverseTransformPoint(ray.origin);
            Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 sc = tr.lossyScale;
            Vector3 h = box.size * 0.5f + new Vector3(radius / Math.Max(Math.Abs(sc.x), 1e-6f), radius / Math.Max(Math.Abs(sc.y), 1e-6f), radius / Math.Max(Math.Abs(sc.z), 1e-6f));
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float s1 = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s1 = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s1; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f) return false;
            t = tmin;
            Vector3 ln = Vector3.zero;
            ln[axis] = sign;
            normal = tr.TransformDirection(ln).normalized;
            return true;
        }
    }
}
