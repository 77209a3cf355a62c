// Plain stand-in for Unity's cameras and ray casts: no physics simulation, rays against axis-aligned box colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The orthographic flag is never read: every ray starts at the camera position and
            // fans out by fieldOfView, while Unity casts parallel rays for an orthographic camera.
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((pos.x / Screen.width * 2f - 1f) * tan * aspect, (pos.y / Screen.height * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class LayerMask
    {
        public static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int GetMask(params string[] names) =>
            names.Select(n => Array.IndexOf(layers, n)).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public static class Physics
    {
        /// <summary>
        /// This overload tests every layer (~0); Unity's default mask leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity, ~0);

        /// <summary>The nearest box collider of an active object on a layer in the mask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0))
                foreach (BoxCollider box in g.components.OfType<BoxCollider>().Where(b => b.enabled))
                {
                    Vector3 c = box.transform.position + box.center, h = box.size / 2f;
                    float near = 0f, far = best;
                    if (Slab(origin.x, d.x, c.x - h.x, c.x + h.x, ref near, ref far) && Slab(origin.y, d.y, c.y - h.y, c.y + h.y, ref near, ref far)
                        && Slab(origin.z, d.z, c.z - h.z, c.z + h.z, ref near, ref far) && near < best)
                    {
                        best = near;
                        hit = new RaycastHit { point = origin + d * near, distance = near, collider = box };
                    }
                }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
