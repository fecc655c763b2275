// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Camera.
// Real projection from the Transform (looks along +Z, left-handed), Screen size in pixels (origin bottom-left) and the viewport rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A camera that only maps points and rays between world, viewport and screen, using its
    /// Transform, the Screen size and its rect. Nothing is drawn here, so cullingMask and
    /// farClipPlane are only stored, whereas in Unity they limit which layers the camera renders
    /// and how far it sees.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float m_fAspect = -1f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindAllActive<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> l = new List<Camera>();
                foreach (Camera c in Object.FindAllActive<Camera>()) if (c.enabled) l.Add(c);
                // In drawing order, as Unity keeps them: by depth, then as created.
                Camera[] t = l.ToArray();
                int[] n = new int[t.Length];
                for (int i = 0; i < n.Length; i++) n[i] = i;
                Array.Sort(n, (a, b) => t[a].depth != t[b].depth ? t[a].depth.CompareTo(t[b].depth) : a.CompareTo(b));
                return Array.ConvertAll(n, i => t[i]);
            }
        }

        public Rect pixelRect
        {
            get
            {
                float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y), x1 = Mathf.Clamp01(rect.xMax), y1 = Mathf.Clamp01(rect.yMax);
                return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
            }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }

        // Width / height of the pixel rect unless set.
        public float aspect
        {
            get { if (m_fAspect > 0f) return m_fAspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
            set { m_fAspect = value; }
        }
        public void ResetAspect() { m_fAspect = -1f; }

        // Half width and half height of the view at distance z along forward.
        void Half(float z, out float hw, out float hh)
        {
            hh = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            hw = hh * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hw, hh; Half(v.z, out hw, out hh);
            return new Vector3((v.x / hw + 1f) * 0.5f, (v.y / hh + 1f) * 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float hw, hh; Half(p.z, out hw, out hh);
            return transform.position + transform.rotation * new Vector3((2f * p.x - 1f) * hw, (2f * p.y - 1f) * hh, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }

        // The ray starts on the near plane.
        public Ray ViewportPointToRay(Vector3 p)
        {
            Vector3 o = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }
}
