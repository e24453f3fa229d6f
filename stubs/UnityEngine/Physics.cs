// A plain stand-in for the Unity engine: cameras, rays against axis-aligned boxes, the character controller.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A fixed field of view of 60 degrees and an aspect of 16:9.
    public class Camera : Behaviour
    {
        static readonly float tan = MathF.Tan(30 * Mathf.Deg2Rad);

        Vector3 Ahead(Vector3 v) => transform.rotation * new Vector3((v.x - 0.5f) * 2 * tan * 16 / 9, (v.y - 0.5f) * 2 * tan, 1);

        public Ray ViewportPointToRay(Vector3 v) => new Ray(transform.position, Ahead(v));

        public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position + Ahead(v) * v.z;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    // An axis-aligned box round its transform's position.
    public class BoxCollider : Collider
    {
        public Vector3 center, size;
    }

    public class CharacterController : Component
    {
        /// <summary>
        /// The motion is added straight to the position, with no collision, sliding or step
        /// handling and no CollisionFlags result, unlike Unity's controller.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public static class Physics
    {
        // Every box the ray enters within maxDistance; a box the ray starts inside is not hit.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                    continue;
                // The box ignores its transform's rotation and scale, unlike Unity's BoxCollider,
                // which turns and scales with its transform.
                Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (d == 0)
                    {
                        if (o < min[i] || o > max[i])
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float near = ((d > 0 ? min[i] : max[i]) - o) / d, far = ((d > 0 ? max[i] : min[i]) - o) / d;
                    if (near > enter)
                    {
                        enter = near;
                        face = i;
                    }
                    exit = MathF.Min(exit, far);
                }
                if (enter < 0 || enter > exit || enter > maxDistance)
                    continue;
                var normal = new float[3];
                normal[face] = -MathF.Sign(ray.direction[face]);
                hits.Add(new RaycastHit { point = ray.origin + ray.direction * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter, collider = box });
            }
            return hits.ToArray();
        }
    }
}
