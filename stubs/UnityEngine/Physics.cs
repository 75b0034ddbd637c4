// Stand-in of the Unity engine: cameras, box colliders, raycasts, rigidbodies and layers. It
// renders nothing and simulates no collisions and no gravity.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        public static Camera main
        {
            get { return Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's height at the given depth.</summary>
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            var local = new Vector3((position.x / Screen.width * 2 - 1) * half * aspect, (position.y / Screen.height * 2 - 1) * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            return new Vector3((local.x / (half * aspect) + 1) / 2 * Screen.width, (local.y / half + 1) / 2 * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    /// <summary>A box around the transform's position; the rotation is ignored.</summary>
    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class BoxCollider2D : Component
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public BoxCollider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider on a layer in layerMask, within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (BoxCollider box in Host.Live<BoxCollider>())
            {
                float distance;
                // The ray's origin may be inside a box: near then stays 0 and the hit is at the
                // origin, unlike Unity, which does not detect colliders the ray starts in.
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && Enter(box, ray, out distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Enter(BoxCollider box, Ray ray, out float distance)
        {
            // The box's size ignores the transform's scale, unlike Unity, which scales it by the
            // lossy scale.
            Vector3 centre = box.transform.position + box.center;
            float[] o = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (Math.Abs(o[i]) > half[i])
                        far = -1;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction, the 2D collider holding origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read, so any direction gives this result, unlike Unity, which
            // casts along it.
            return new RaycastHit2D
            {
                collider = Host.Live<BoxCollider2D>().FirstOrDefault(b =>
                    Math.Abs(origin.x - b.transform.position.x - b.offset.x) <= b.size.x / 2 &&
                    Math.Abs(origin.y - b.transform.position.y - b.offset.y) <= b.size.y / 2)
            };
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool freezeRotation;

        /// <summary>Velocity grows by force / mass over Unity's fixed step of 0.02 s.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }

        /// <summary>Unity's built-in layers and this project's own (Tags and Layers: 8 Ground, 9 Robot).</summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Robot" }, layerName ?? "");
        }
    }
}
