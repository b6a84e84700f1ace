/*
 * Draws a camera's view frustum as a gizmo wireframe. It takes the camera's six frustum planes,
 * finds each of the eight corners as the single point where three planes meet, then draws the near
 * rectangle, the far rectangle and the four edges that join them. The Gizmos calls only draw when
 * run from a gizmo callback such as OnDrawGizmos.
 */
using UnityEngine;

namespace FastShadowProjector
{
    public static class FSPDebugUtils
    {
        #region Public methods

        public static void DrawCameraFrustumPlanes (Camera camera)
        {
            // CalculateFrustumPlanes returns the planes in the order left, right, bottom, top,
            // near, far, so the CameraPlanes values used as indices must follow that same order.
            Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes (camera);
            // Each near corner is the meeting point of the near plane with one side plane and one
            // top or bottom plane; for example, near, left and bottom give the bottom-left corner.
            Vector3 nbl = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Near], frustumPlanes [(int)CameraPlanes.Frustum_Left], frustumPlanes [(int)CameraPlanes.Frustum_Bottom]);
            Vector3 nbr = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Near], frustumPlanes [(int)CameraPlanes.Frustum_Right], frustumPlanes [(int)CameraPlanes.Frustum_Bottom]);
            Vector3 nut = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Near], frustumPlanes [(int)CameraPlanes.Frustum_Right], frustumPlanes [(int)CameraPlanes.Frustum_Top]);
            Vector3 nul = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Near], frustumPlanes [(int)CameraPlanes.Frustum_Left], frustumPlanes [(int)CameraPlanes.Frustum_Top]);
            // The four lines run bottom-left, bottom-right, top-right, top-left and back, which
            // closes the near rectangle; the far rectangle follows the same order.
            Gizmos.DrawLine (nbl, nbr);
            Gizmos.DrawLine (nbr, nut);
            Gizmos.DrawLine (nut, nul);
            Gizmos.DrawLine (nul, nbl);
            Vector3 fbl = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Far],  frustumPlanes [(int)CameraPlanes.Frustum_Left], frustumPlanes [(int)CameraPlanes.Frustum_Bottom]);
            Vector3 fbr = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Far],  frustumPlanes [(int)CameraPlanes.Frustum_Right], frustumPlanes [(int)CameraPlanes.Frustum_Bottom]);
            Vector3 fut = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Far],  frustumPlanes [(int)CameraPlanes.Frustum_Right], frustumPlanes [(int)CameraPlanes.Frustum_Top]);
            Vector3 ful = FSPUtils.Get3PlaneConcurrencePoint (frustumPlanes [(int)CameraPlanes.Frustum_Far],  frustumPlanes [(int)CameraPlanes.Frustum_Left], frustumPlanes [(int)CameraPlanes.Frustum_Top]);
            Gizmos.DrawLine (fbl, fbr);
            Gizmos.DrawLine (fbr, fut);
            Gizmos.DrawLine (fut, ful);
            Gizmos.DrawLine (ful, fbl);
            // These lines join each near corner to the far corner from the same side planes, which
            // gives the frustum's four long edges.
            Gizmos.DrawLine (nbl, fbl);
            Gizmos.DrawLine (nbr, fbr);
            Gizmos.DrawLine (nut, fut);
            Gizmos.DrawLine (nul, ful);
        }

        #endregion
    }
}
