// Part of the stand-in for Unity's physics (engine not available here): the world shape of a collider,
// either a world-aligned box or a capsule (a segment with a radius; a sphere is a capsule of no
// length), with the overlap and ray tests the Physics stand-in needs.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only world-aligned boxes and capsules exist, so a rotated box or a mesh collider can only be
    /// approximated. In Unity, colliders follow their transform's rotation and mesh colliders keep
    /// their mesh's shape.
    /// </summary>
    internal struct PhysicsShape
    {
        internal bool isBox;
        internal Vector3 min;
        internal Vector3 max;
        internal Vector3 a;
        internal Vector3 b;
        internal float r;

        internal static PhysicsShape Box(Vector3 min, Vector3 max)
        {
            PhysicsShape s = new PhysicsShape();
            s.isBox = true;
            s.min = min;
            s.max = max;
            return s;
        }

        internal static PhysicsShape Capsule(Vector3 a, Vector3 b, float r)
        {
            PhysicsShape s = new PhysicsShape();
            s.a = a;
            s.b = b;
            s.r = r;
            Vector3 e = new Vector3(r, r, r);
            s.min = Vector3.Min(a, b) - e;
            s.max = Vector3.Max(a, b) + e;
            return s;
        }

        // The shape grown by a radius (for sphere casts).
        internal PhysicsShape Inflate(float radius)
        {
            if (isBox)
            {
                Vector3 e = new Vector3(radius, radius, radius);
                return Box(min - e, max + e);
            }
            return Capsule(a, b, r + radius);
        }

        private static bool BoundsOverlap(PhysicsShape x, PhysicsShape y)
        {
            return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y && x.min.z <= y.max.z && x.max.z >= y.min.z;
        }

        internal static bool Overlap(PhysicsShape x, PhysicsShape y)
        {
            if (!BoundsOverlap(x, y)) return false;
            if (x.isBox && y.isBox) return true;
            if (!x.isBox && !y.isBox)
            {
                Vector3 p, q;
                SegmentSegment(x.a, x.b, y.a, y.b, out p, out q);
                float rr = x.r + y.r;
                return (p - q).sqrMagnitude <= rr * rr;
            }
            PhysicsShape box = x.isBox ? x : y;
            PhysicsShape cap = x.isBox ? y : x;
            return SegmentBoxDistanceSq(cap.a, cap.b, box.min, box.max) <= cap.r * cap.r;
        }

        private static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return Vector3.Min(Vector3.Max(p, min), max);
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = Vector3.Dot(ab, ab);
            if (len < 1e-12f) return a;
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
            return a + ab * t;
        }

        // Squared distance between a segment and a box, by alternating closest points (both convex).
        private static float SegmentBoxDistanceSq(Vector3 a, Vector3 b, Vector3 min, Vector3 max)
        {
            Vector3 p = ClosestOnSegment((min + max) * 0.5f, a, b);
            Vector3 q = Clamp(p, min, max);
            for (int i = 0; i < 8; i++)
            {
                Vector3 np = ClosestOnSegment(q, a, b);
                Vector3 nq = Clamp(np, min, max);
                if ((np - p).sqrMagnitude < 1e-12f && (nq - q).sqrMagnitude < 1e-12f) break;
                p = np;
                q = nq;
            }
            return (p - q).sqrMagnitude;
        }

        // Closest points p (on p1-q1) and q (on p2-q2) of two segments.
        private static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            const float eps = 1e-12f;
            if (a <= eps && e <= eps)
            {
                c1 = p1;
                c2 = p2;
                return;
            }
            if (a <= eps)
            {
                s = 0f;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= eps)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom != 0f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((b - c) / a);
                    }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        internal bool Contains(Vector3 p)
        {
            if (isBox) return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
            return (p - ClosestOnSegment(p, a, b)).sqrMagnitude < r * r;
        }

        // A ray (dir normalised) against the shape. As in Unity, a ray starting inside the shape does not hit it.
        internal static bool Cast(Collider collider, PhysicsShape s, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (s.Contains(origin)) return false;
            float t;
            if (s.isBox)
            {
                if (!RayBox(origin, dir, s.min, s.max, out t)) return false;
            }
            else
            {
                if (!RayCapsule(origin, dir, s.a, s.b, s.r, out t)) return false;
            }
            if (t < 0f || t > maxDistance) return false;
            // Only the collider and the distance are set. Unity also fills in the hit point and
            // the surface normal, which this test does not compute.
            hit.m_Collider = collider;
            hit.m_Distance = t;
            return true;
        }

        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tHit)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            tHit = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = min[i], hi = max[i];
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            tHit = tmin < 0f ? 0f : tmin;
            return true;
        }

        private static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(d, oc);
            float cc = Vector3.Dot(oc, oc) - r * r;
            float h = b * b - cc;
            t = 0f;
            if (h < 0f) return false;
            t = -b - (float)Math.Sqrt(h);
            return t >= 0f;
        }

        private static bool RayCapsule(Vector3 ro, Vector3 rd, Vector3 pa, Vector3 pb, float r, out float t)
        {
            Vector3 ba = pb - pa, oa = ro - pa;
            float baba = Vector3.Dot(ba, ba);
            float bard = Vector3.Dot(ba, rd);
            float baoa = Vector3.Dot(ba, oa);
            float rdoa = Vector3.Dot(rd, oa);
            float oaoa = Vector3.Dot(oa, oa);
            float qa = baba - bard * bard;
            t = 0f;
            if (baba > 1e-12f && qa > 1e-9f * baba)
            {
                float qb = baba * rdoa - baoa * bard;
                float qc = baba * oaoa - baoa * baoa - r * r * baba;
                float h = qb * qb - qa * qc;
                if (h < 0f) return false;
                float tc = (-qb - (float)Math.Sqrt(h)) / qa;
                float y = baoa + tc * bard;
                if (y > 0f && y < baba)
                {
                    t = tc;
                    return tc >= 0f;
                }
            }
            // The end caps (or the whole shape, for a sphere or a ray along the axis).
            float t1, t2 = 0f;
            bool h1 = RaySphere(ro, rd, pa, r, out t1);
            bool h2 = false;
            if (baba > 1e-12f) h2 = RaySphere(ro, rd, pb, r, out t2);
            if (!h1 && !h2) return false;
            t = h1 && h2 ? Math.Min(t1, t2) : (h1 ? t1 : t2);
            return true;
        }
    }
}
