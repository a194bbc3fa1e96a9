// Part of the stand-in for the Unity engine: ray casts against the enabled colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        // The nearest hit along the ray within maxDistance among colliders on the layers of layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool bFound = false;
            foreach (RaycastHit hit in CastAll(ray, maxDistance, layerMask))
            {
                if (!bFound || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    bFound = true;
                }
            }
            return bFound;
        }

        private static List<RaycastHit> CastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> lisHits = new List<RaycastHit>();
            foreach (Collider collider in Collider.LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                RaycastHit hit;
                if (collider.RaycastShape(ray, maxDistance, out hit))
                {
                    lisHits.Add(hit);
                }
            }
            return lisHits;
        }
    }
}
