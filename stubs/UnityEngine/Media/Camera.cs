// Stand-in for the Unity engine: Camera with a real projection between world, viewport and screen.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Depth is defined here, while Unity's DepthTextureMode also has None, DepthNormals and
    /// MotionVectors.
    /// </summary>
    [Flags] public enum DepthTextureMode { Depth = 1 }

    public class Camera : Behaviour
    {
        float? fixedAspect;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float depth { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect
        {
            get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get => fixedAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); set => fixedAspect = value; }

        public static Camera main
        {
            get
            {
                var all = allCameras;
                return all.FirstOrDefault(c => c.CompareTag("MainCamera"));
            }
        }
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        Vector3 ToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;
        // Half extents of the view at distance z (one unit ahead for perspective).
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = ToLocal(position);
            var half = HalfView(l.z);
            if (Mathf.Abs(half.y) < 1e-12f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(l.x / half.x * 0.5f + 0.5f, l.y / half.y * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfView(position.z);
            return ToWorld(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            var r = pixelRect;
            return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            var r = pixelRect;
            return new Vector3(r.width > 0 ? (p.x - r.x) / r.width : 0f, r.height > 0 ? (p.y - r.y) / r.height : 0f, p.z);
        }
        public Ray ViewportPointToRay(Vector3 p)
        {
            var near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            var far = ViewportToWorldPoint(new Vector3(p.x, p.y, 1f));
            return new Ray(near, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near and far planes, each facing into the view volume.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 V(float x, float y, float z) => camera.ViewportToWorldPoint(new Vector3(x, y, z));
            Vector3 nbl = V(0, 0, n), nbr = V(1, 0, n), ntl = V(0, 1, n), ntr = V(1, 1, n);
            Vector3 fbl = V(0, 0, f), fbr = V(1, 0, f), ftl = V(0, 1, f), ftr = V(1, 1, f);
            var inside = V(0.5f, 0.5f, (n + f) * 0.5f);
            Plane P(Vector3 a, Vector3 b, Vector3 c) { var p = new Plane(a, b, c); return p.GetSide(inside) ? p : p.flipped; }
            return new[] { P(nbl, fbl, ftl), P(nbr, fbr, ftr), P(nbl, nbr, fbr), P(ntl, ntr, ftr), P(nbl, nbr, ntr), P(fbl, fbr, ftr) };
        }
    }
}
