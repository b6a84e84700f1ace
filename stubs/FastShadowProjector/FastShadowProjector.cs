// Stand-in for Fast Shadow Projector: the global projector manager (shadow switch only, nothing is drawn), the frustum plane order and the three-plane intersection.
using UnityEngine;

public enum CameraPlanes { Frustum_Left, Frustum_Right, Frustum_Bottom, Frustum_Top, Frustum_Near, Frustum_Far }

public static class FSPUtils
{
    // The point where three planes (n·x + d = 0) meet; zero when two of them are parallel.
    public static Vector3 Get3PlaneConcurrencePoint(Plane p1, Plane p2, Plane p3)
    {
        Vector3 n1 = p1.normal, n2 = p2.normal, n3 = p3.normal;
        float det = Vector3.Dot(n1, Vector3.Cross(n2, n3));
        if (Mathf.Abs(det) < 1e-6f) return Vector3.zero;
        return (Vector3.Cross(n2, n3) * -p1.distance + Vector3.Cross(n3, n1) * -p2.distance + Vector3.Cross(n1, n2) * -p3.distance) / det;
    }
}

public class GlobalProjectorManager : MonoBehaviour
{
    static GlobalProjectorManager instance;
    public bool ShadowsOn { get; set; } = true;

    public static GlobalProjectorManager Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<GlobalProjectorManager>();
            if (instance == null) instance = new GameObject("GlobalProjectorManager").AddComponent<GlobalProjectorManager>();
        }
        return instance;
    }
}
