// Stand-in for Unity's physics: rigidbodies integrated each fixed step, sphere and box colliders, the
// scene queries the scripts use, contact messages with a plain push-out response, wheel colliders and
// terrain data. Plain and computed from what it is given; not PhysX.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1, drag = 0, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public Vector3 centerOfMass;
        internal Vector3 v, w, force, torque;
        /// <summary>
        /// In this stub a body sleeps only after Sleep(), and it wakes only when its velocity or
        /// angular velocity is set or a force or torque is added. Unity also puts slow bodies to
        /// sleep by itself and wakes them when something touches them.
        /// </summary>
        [NonSerialized] internal bool sleeping;

        public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
        public Vector3 angularVelocity { get => w; set { w = value; sleeping = false; } }
        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;
        internal Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;

        public void AddForce(Vector3 f) { force += f; sleeping = false; }
        public void AddTorque(Vector3 t) { torque += t; sleeping = false; }
        public void AddForceAtPosition(Vector3 f, Vector3 at)
        {
            AddForce(f);
            torque += Vector3.Cross(at - worldCenterOfMass, f);
        }
        public void Sleep() { v = w = force = torque = Vector3.zero; sleeping = true; }
        internal Vector3 PointVelocity(Vector3 p) => v + Vector3.Cross(w, p - worldCenterOfMass);
        /// <summary>Moment of inertia of a solid ball as large as the body's largest of the step's shapes (0.5 at least).</summary>
        internal float Inertia(List<Collider> shapes)
        {
            // This stub uses one number for every axis. Unity derives a full inertia tensor, axis
            // by axis, from the shapes of the body's colliders and the body's mass.
            float r = Math.Max(0.5f, shapes.Where(c => c.attachedRigidbody == this).Select(c => c.Radius).DefaultIfEmpty(0.5f).Max());
            return 0.4f * mass * r * r;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.rigidbody; if (rb) return rb; } return null; }
        }
        internal virtual bool HasShape => false;
        internal virtual float Radius => 0;
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 ClosestPoint(Vector3 p) => Center;
        internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool HasShape => true;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal override float Radius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            var d = p - Center;
            return d.magnitude <= Radius ? p : Center + d.normalized * Radius;
        }
        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            var oc = ray.origin - Center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius * Radius;
            if (c <= 0) return false; // starts inside
            float disc = b * b - c;
            if (disc < 0 || b > 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            normal = (ray.GetPoint(distance) - Center).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool HasShape => true;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal Vector3 Half
        {
            get { var s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
        internal override float Radius => Half.magnitude;
        internal Vector3 ToLocal(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - Center);
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            var l = ToLocal(p); var h = Half;
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return Center + transform.rotation * l;
        }
        /// <summary>World-axis half extents of the rotated box.</summary>
        internal Vector3 WorldHalf
        {
            get
            {
                var h = Half; var r = transform.rotation;
                Vector3 a = r * new Vector3(h.x, 0, 0), b = r * new Vector3(0, h.y, 0), c = r * new Vector3(0, 0, h.z);
                return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
            }
        }
        internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            var inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - Center), d = inv * ray.direction, h = Half;
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z) return false; // starts inside
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f) { if (Math.Abs(oa[i]) > ha[i]) return false; continue; }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0) return false;
            distance = tmin;
            var n = Vector3.zero;
            float sign = -Math.Sign(da[axis]);
            if (axis == 0) n.x = sign; else if (axis == 1) n.y = sign; else n.z = sign;
            normal = transform.rotation * n;
            return true;
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
        public Collider collider;
    }

    /// <summary>A wheel: grounded when there is ground within radius plus suspension below it; while grounded
    /// its motor torque drives the attached body along the wheel's forward and it grips sideways.</summary>
    public class WheelCollider : Collider
    {
        public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque;
        [NonSerialized] internal float currentRpm;
        public float rpm => currentRpm;
        public bool isGrounded => GetGroundHit(out _);
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default;
            var body = attachedRigidbody;
            float reach = (radius + suspensionDistance) * transform.lossyScale.y;
            if (!Physics.Cast(new Ray(transform.position, -transform.up), reach, body, out var found)) return false;
            hit.point = found.point; hit.collider = found.collider;
            return true;
        }
        /// <summary>
        /// In this stub the wheel gives no suspension or support force, and the wheel itself never
        /// collides, so the body rests on its other colliders. The grip is a full sideways stop,
        /// and rpm is read from the body's motion. Unity's wheel holds the body up with its spring
        /// and damper, slips by its friction curves and spins a simulated wheel of its own.
        /// </summary>
        internal void Drive(List<Collider> shapes)
        {
            var body = attachedRigidbody;
            if (!body) return;
            float r = radius * transform.lossyScale.y;
            var at = body.PointVelocity(transform.position);
            currentRpm = Vector3.Dot(at, transform.forward) / (2 * Mathf.PI * r) * 60;
            if (!isGrounded) return;
            if (motorTorque != 0) body.AddForceAtPosition(transform.forward * (motorTorque / r), transform.position);
            // the grip: an impulse at the wheel that stops the body sliding along the wheel's right there
            Vector3 side = transform.right, arm = Vector3.Cross(transform.position - body.worldCenterOfMass, side);
            float inertia = body.Inertia(shapes), impulse = -Vector3.Dot(at, side) / (1 / body.mass + arm.sqrMagnitude / inertia);
            body.v += side * (impulse / body.mass);
            body.w += arm * (impulse / inertia);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform { get { var rb = rigidbody; return rb ? rb.transform : collider ? collider.transform : null; } }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider, bool)> contacts = new HashSet<(Collider, Collider, bool)>();

        /// <summary>The live components of that kind on the scene's active objects.</summary>
        internal static IEnumerable<T> Live<T>() where T : Component =>
            Engine.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().Where(c => c).ToArray());
        static IEnumerable<Collider> Shapes() => Live<Collider>().Where(c => c.HasShape);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Shapes().Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Cast(ray, distance, null, out hit);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) =>
            Cast(new Ray(origin, direction), float.PositiveInfinity, null, out hit);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) =>
            Cast(new Ray(origin, direction), distance, null, out _);

        /// <summary>Nearest hit along the ray, triggers included, skipping colliders of the ignored body.</summary>
        internal static bool Cast(Ray ray, float maxDistance, Rigidbody ignore, out RaycastHit hit)
        {
            hit = default;
            float best = maxDistance;
            bool any = false;
            foreach (var c in Shapes())
            {
                if (ignore && c.attachedRigidbody == ignore) continue;
                if (c.Raycast(ray, out var d, out var n) && d <= best)
                {
                    best = d; any = true;
                    hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
                }
            }
            return any;
        }

        /// <summary>One fixed step: wheels, forces and gravity into velocities, velocities into the
        /// transforms, then contacts with their push-out and their messages.</summary>
        internal static void Simulate(float dt)
        {
            var shapes = Shapes().ToList();
            foreach (var wheel in Live<WheelCollider>()) wheel.Drive(shapes);
            foreach (var rb in Live<Rigidbody>())
            {
                if (rb.isKinematic || rb.sleeping) { rb.force = rb.torque = Vector3.zero; continue; }
                rb.v += (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt;
                rb.v *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.w += rb.torque / rb.Inertia(shapes) * dt;
                rb.w *= Mathf.Clamp01(1 - rb.angularDrag * dt);
                rb.force = rb.torque = Vector3.zero;
                var com = rb.worldCenterOfMass;
                var turn = Quaternion.AngleAxis(rb.w.magnitude * dt * Mathf.Rad2Deg, rb.w);
                rb.transform.rotation = rb.w.sqrMagnitude > 0 ? turn * rb.transform.rotation : rb.transform.rotation;
                rb.transform.position = com + rb.v * dt + turn * (rb.transform.position - com);
            }

            var now = new HashSet<(Collider, Collider, bool)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider a = shapes[i], b = shapes[j];
                    Rigidbody ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
                    if (ra == rbB) continue; // same body, or both static
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (!ra || ra.isKinematic) && (!rbB || rbB.isKinematic)) continue;
                    if (!Penetration(a, b, out var n, out var depth)) continue;
                    now.Add((a, b, trigger));
                    if (!trigger) Resolve(ra, rbB, n, depth);
                }

            foreach (var pair in now)
                Notify(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Notify(pair, "Exit");
            contacts = now;
        }

        /// <summary>
        /// In this stub contacts move positions and change linear velocity only, never angular
        /// velocity. Unity's contacts also set bodies spinning about the contact points.
        /// </summary>
        static void Resolve(Rigidbody a, Rigidbody b, Vector3 n, float depth)
        {
            bool da = a && !a.isKinematic, db = b && !b.isKinematic;
            float share = da && db ? 0.5f : 1;
            if (da) a.transform.position += n * (depth * share);
            if (db) b.transform.position -= n * (depth * share);
            if (da && db)
            {
                float rel = Vector3.Dot(a.v - b.v, n);
                if (rel >= 0) return;
                float j = -rel / (1 / a.mass + 1 / b.mass);
                a.v += n * (j / a.mass); b.v -= n * (j / b.mass);
                var slip = Friction(a.v - b.v, n, -rel) / 2;
                a.v -= slip; b.v += slip;
            }
            else if (da) a.v = Stop(a.v, n);
            else if (db) b.v = Stop(b.v, -n);
        }

        /// <summary>Takes away the velocity into the surface, and as much sliding as friction allows.</summary>
        static Vector3 Stop(Vector3 v, Vector3 n)
        {
            float into = Math.Min(0, Vector3.Dot(v, n));
            v -= n * into;
            return v - Friction(v, n, -into);
        }

        const float friction = 0.6f;
        static Vector3 Friction(Vector3 v, Vector3 n, float normalChange)
        {
            var slide = v - n * Vector3.Dot(v, n);
            float m = slide.magnitude;
            return m < 1e-6f ? Vector3.zero : slide * Math.Min(1, friction * normalChange / m);
        }

        static void Notify((Collider a, Collider b, bool trigger) pair, string phase)
        {
            Send(pair.a, pair.b, pair.trigger, phase);
            Send(pair.b, pair.a, pair.trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject, collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Whether a and b overlap, with the normal that pushes a out of b and the depth.</summary>
        static bool Penetration(Collider a, Collider b, out Vector3 n, out float depth)
        {
            n = Vector3.up; depth = 0;
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                // In this stub two boxes are tested by their world-axis bounds, so a rotated box
                // collides as the larger axis-aligned box that encloses it. Unity tests the exact
                // oriented boxes.
                Vector3 d = ba.Center - bb.Center, ha = ba.WorldHalf, hb = bb.WorldHalf;
                float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y), oz = ha.z + hb.z - Math.Abs(d.z);
                if (ox <= 0 || oy <= 0 || oz <= 0) return false;
                if (oy <= ox && oy <= oz) { depth = oy; n = new Vector3(0, Math.Sign(d.y) >= 0 ? 1 : -1, 0); }
                else if (ox <= oz) { depth = ox; n = new Vector3(Math.Sign(d.x) >= 0 ? 1 : -1, 0, 0); }
                else { depth = oz; n = new Vector3(0, 0, Math.Sign(d.z) >= 0 ? 1 : -1); }
                return true;
            }
            if (a is BoxCollider && b is SphereCollider)
            {
                bool hit = Penetration(b, a, out n, out depth);
                n = -n;
                return hit;
            }
            // a is a sphere
            Vector3 c = a.Center;
            float r = a.Radius;
            if (b is SphereCollider)
            {
                var d = c - b.Center;
                depth = r + b.Radius - d.magnitude;
                n = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
                return depth > 0;
            }
            var box = (BoxCollider)b;
            var q = box.ClosestPoint(c);
            if ((q - c).sqrMagnitude > 1e-12f)
            {
                depth = r - Vector3.Distance(q, c);
                n = (c - q).normalized;
                return depth > 0;
            }
            // the centre is inside the box: leave by the nearest face
            Vector3 l = box.ToLocal(c), h = box.Half;
            float px = h.x - Math.Abs(l.x), py = h.y - Math.Abs(l.y), pz = h.z - Math.Abs(l.z);
            Vector3 local;
            if (py <= px && py <= pz) { depth = py + r; local = new Vector3(0, l.y >= 0 ? 1 : -1, 0); }
            else if (px <= pz) { depth = px + r; local = new Vector3(l.x >= 0 ? 1 : -1, 0, 0); }
            else { depth = pz + r; local = new Vector3(0, 0, l.z >= 0 ? 1 : -1); }
            n = box.transform.rotation * local;
            return true;
        }
    }

    public struct TreeInstance
    {
        public Vector3 position;
    }

    public class TerrainData : Object
    {
        public Vector3 size;
        public TreeInstance[] treeInstances = new TreeInstance[0];
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public Terrain leftNeighbor, topNeighbor, rightNeighbor, bottomNeighbor;
        public static Terrain activeTerrain => Physics.Live<Terrain>().FirstOrDefault();
        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
        {
            leftNeighbor = left; topNeighbor = top; rightNeighbor = right; bottomNeighbor = bottom;
        }
    }
}
