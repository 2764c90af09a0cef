// Stand-in for Unity's UnityEngine.Physics (engine not available here): raycasts, line casts and
// sphere casts against the live colliders' shapes, and the fixed step (called by the loop once per
// fixed step) that moves rigidbodies (pushing a moving body out of the solid colliders it entered)
// and sends OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit by name when a collider with a
// rigidbody overlaps another, as Unity does: trigger messages when one of the two is a trigger,
// collision messages when neither is and one body is not kinematic.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private struct Contact
        {
            internal Collider a;
            internal Collider b;
            internal bool trigger;
        }

        private static readonly Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        // --- queries ---

        private static List<Collider> LiveColliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.m_Enabled) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                list.Add(c);
            }
            return list;
        }

        private static List<RaycastHit> CastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 dir = direction.normalized;
            foreach (Collider c in LiveColliders(layerMask))
            {
                PhysicsShape s = c.GetShape();
                // A sphere cast skips every collider that the sphere already overlaps at its
                // start, because the origin lies inside the grown shape. Unity's SphereCastAll
                // returns those colliders with a distance of zero.
                if (radius > 0f) s = s.Inflate(radius);
                RaycastHit hit;
                if (PhysicsShape.Cast(c, s, origin, dir, maxDistance, out hit)) hits.Add(hit);
            }
            hits.Sort((x, y) => x.m_Distance.CompareTo(y.m_Distance));
            return hits;
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            if (hits.Count > 0)
            {
                hitInfo = hits[0];
                return true;
            }
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return First(CastAll(ray.origin, 0f, ray.direction, distance, layerMask), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            return CastAll(origin, 0f, direction, distance, layerMask).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return First(CastAll(start, 0f, d, d.magnitude, layerMask), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
        {
            return CastAll(origin, radius, direction, distance, layerMask).ToArray();
        }

        // --- the fixed step ---

        private static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                rb.Integrate(dt);

            // Every layer collides with every other layer here. Unity leaves out pairs whose
            // layers are unchecked in its layer collision matrix.
            List<Collider> all = LiveColliders(AllLayers);
            PhysicsShape[] shapes = new PhysicsShape[all.Count];
            Rigidbody[] bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++) bodies[i] = all[i].attachedRigidbody;
            Separate(all, bodies);
            for (int i = 0; i < all.Count; i++) shapes[i] = all[i].GetShape();

            Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < all.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j) continue;
                    // Pairs of two bodies are visited from the first one only.
                    if (bodies[j] != null && j < i) continue;
                    if (bodies[j] != null && (object)bodies[j] == bodies[i]) continue;
                    Collider a = all[i], b = all[j];
                    bool trigger = a.m_IsTrigger || b.m_IsTrigger;
                    if (!trigger)
                    {
                        bool dynamicA = !bodies[i].isKinematic;
                        bool dynamicB = bodies[j] != null && !bodies[j].isKinematic;
                        if (!dynamicA && !dynamicB) continue;
                    }
                    if (!PhysicsShape.Overlap(shapes[i], shapes[j])) continue;
                    Contact c;
                    c.a = a;
                    c.b = b;
                    c.trigger = trigger;
                    now[Key(a, b)] = c;
                }
            }

            List<KeyValuePair<string, Contact>> events = new List<KeyValuePair<string, Contact>>();
            foreach (KeyValuePair<(int, int), Contact> p in now)
            {
                Contact old;
                bool was = s_Contacts.TryGetValue(p.Key, out old) && old.trigger == p.Value.trigger;
                // A pair that is still touching always gets Stay here, while Unity sends no
                // OnCollisionStay for sleeping rigidbodies.
                string stage = was ? "Stay" : "Enter";
                events.Add(new KeyValuePair<string, Contact>((p.Value.trigger ? "OnTrigger" : "OnCollision") + stage, p.Value));
            }
            foreach (KeyValuePair<(int, int), Contact> p in s_Contacts)
            {
                if (now.ContainsKey(p.Key) && now[p.Key].trigger == p.Value.trigger) continue;
                Contact c = p.Value;
                // As in Unity, no exit message when a collider was disabled, deactivated or destroyed.
                if (!IsLive(c.a) || !IsLive(c.b)) continue;
                events.Add(new KeyValuePair<string, Contact>(c.trigger ? "OnTriggerExit" : "OnCollisionExit", c));
            }
            s_Contacts.Clear();
            foreach (KeyValuePair<(int, int), Contact> p in now) s_Contacts[p.Key] = p.Value;

            foreach (KeyValuePair<string, Contact> e in events)
            {
                Contact c = e.Value;
                if (c.trigger)
                {
                    Deliver(e.Key, c.a, c.b);
                    Deliver(e.Key, c.b, c.a);
                }
                else
                {
                    Deliver(e.Key, c.a, new Collision(c.b));
                    Deliver(e.Key, c.b, new Collision(c.a));
                }
            }
        }

        // A moving (not kinematic) body's solid colliders are pushed out of the solid colliders they
        // entered, along the axis of least overlap of their boxes, and stop moving into them.
        private static void Separate(List<Collider> all, Rigidbody[] bodies)
        {
            for (int i = 0; i < all.Count; i++)
            {
                Rigidbody rb = bodies[i];
                if (rb == null || rb.isKinematic || all[i].m_IsTrigger) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j || all[j].m_IsTrigger) continue;
                    if (bodies[j] != null && (object)bodies[j] == rb) continue;
                    PhysicsShape a = all[i].GetShape(), b = all[j].GetShape();
                    if (!PhysicsShape.Overlap(a, b)) continue;
                    int axis = -1;
                    float depth = float.PositiveInfinity, sign = 1f;
                    for (int k = 0; k < 3; k++)
                    {
                        float o = Mathf.Min(a.max[k], b.max[k]) - Mathf.Max(a.min[k], b.min[k]);
                        if (o < depth)
                        {
                            depth = o;
                            axis = k;
                            sign = (a.min[k] + a.max[k]) >= (b.min[k] + b.max[k]) ? 1f : -1f;
                        }
                    }
                    if (axis < 0 || depth <= 0f) continue;
                    Vector3 push = Vector3.zero;
                    push[axis] = sign * depth;
                    // The body is only moved, and its velocity cut on that axis. No friction,
                    // bounciness or rotation is applied, as Unity's solver would apply them.
                    rb.transform.position = rb.transform.position + push;
                    Vector3 v = rb.velocity;
                    if (v[axis] * sign < 0f)
                    {
                        v[axis] = 0f;
                        rb.velocity = v;
                    }
                }
            }
        }

        private static bool IsLive(Collider c)
        {
            return c != null && c.m_Enabled && c.gameObject.activeInHierarchy;
        }

        // The message goes to the collider's object and, when the body is on another object, to that one too.
        private static void Deliver(string message, Collider self, object argument)
        {
            if (self == null || self.gameObject == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && (object)rb.gameObject != go)
                rb.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }
    }
}
