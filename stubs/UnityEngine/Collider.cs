// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Collider, BoxCollider, SphereCollider.
// Real ray tests: an oriented box (center/size scaled by lossyScale, turned by the rotation) and a sphere (radius by the largest scale axis).
// A ray starting inside a collider does not hit it, as in Unity.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || !gameObject.activeInHierarchy || !RayTest(ray, distance, out hitInfo)) return false;
            hitInfo.collider = this;
            return true;
        }

        internal virtual bool RayTest(Ray ray, float distance, out RaycastHit hit) { hit = default(RaycastHit); return false; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool RayTest(Ray ray, float distance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Transform t = transform; Quaternion rot = t.rotation, inv = Quaternion.Inverse(rot); Vector3 s = t.lossyScale;
            Vector3 c = Vector3.Scale(center, s), h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            // Box frame: axes of the rotation, origin at the box centre, world units.
            Vector3 o = inv * (ray.origin - t.position) - c, d = inv * ray.direction;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity; int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f || tMin > distance) return false;
            Vector3 lp = o + d * tMin, n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            // Face coordinates: u along x (z on an x face), v along y (z on a y face), 0..1 from the negative edge.
            int ua = axis == 0 ? 2 : 0, va = axis == 1 ? 2 : 1;
            hit.textureCoord = new Vector2(h[ua] > 0f ? (lp[ua] + h[ua]) / (2f * h[ua]) : 0f, h[va] > 0f ? (lp[va] + h[va]) / (2f * h[va]) : 0f);
            hit.point = ray.GetPoint(tMin);
            hit.normal = rot * n;
            hit.distance = tMin;
            return true;
        }

        public override Bounds bounds
        {
            get
            {
                Transform t = transform; Vector3 s = t.lossyScale, c = Vector3.Scale(center, s), h = Vector3.Scale(size, s) * 0.5f;
                Bounds b = new Bounds(t.position + t.rotation * c, Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.position + t.rotation * (c + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
                return b;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        void World(out Vector3 c, out float r)
        {
            Transform t = transform; Vector3 s = t.lossyScale;
            c = t.position + t.rotation * Vector3.Scale(center, s);
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override bool RayTest(Ray ray, float distance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 c; float r; World(out c, out r);
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            if (q < 0f) return false;
            float disc = b * b - q;
            if (disc < 0f) return false;
            float tHit = -b - (float)Math.Sqrt(disc);
            if (tHit < 0f || tHit > distance) return false;
            hit.point = ray.GetPoint(tHit);
            hit.normal = (hit.point - c).normalized;
            hit.distance = tHit;
            return true;
        }

        public override Bounds bounds { get { Vector3 c; float r; World(out c, out r); return new Bounds(c, Vector3.one * (2f * r)); } }
    }
}
