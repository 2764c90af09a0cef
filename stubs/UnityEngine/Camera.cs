// Stand-in for Unity's UnityEngine.Camera (engine not available here): draws nothing; keeps its settings
// and does the projections the game and the UI use (world <-> viewport <-> screen, rays) from its
// transform's position and rotation (looking along its forward, +Z), its field of view or
// orthographic size and its viewport rect on the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The field of view stays at 60 degrees because nothing here sets it, whereas Unity's
        /// Camera has a settable fieldOfView; every perspective projection below uses 60.
        /// </summary>
        private float m_FieldOfView = 60f;
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        /// <summary>
        /// Depth is never set here and stays 0, unlike Unity's settable Camera.depth, so allCameras
        /// sorts only equal keys and, since List.Sort is unstable, returns no set order.
        /// </summary>
        private float m_Depth;
        private int m_CullingMask = -1;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        // The viewport rect, in fractions of the screen.
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
            set { m_Rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled) list.Add(c);
                list.Sort((a, b) => a.m_Depth.CompareTo(b.m_Depth));
                return list.ToArray();
            }
        }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        private void HalfExtents(out float halfW, out float halfH)
        {
            halfH = m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float scale = m_Orthographic ? 1f : (p.z != 0f ? 1f / p.z : 0f);
            return new Vector3(0.5f + 0.5f * p.x * scale / halfW, 0.5f + 0.5f * p.y * scale / halfH, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float z = position.z;
            float scale = m_Orthographic ? 1f : z;
            Vector3 p = new Vector3((position.x * 2f - 1f) * halfW * scale, (position.y * 2f - 1f) * halfH * scale, z);
            Transform t = transform;
            return t.position + t.rotation * p;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 direction = m_Orthographic ? t.forward : origin - t.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
