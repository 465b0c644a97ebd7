// Stand-in for the Unity engine's camera and physics (UnityEngine): an orthographic camera looking
// along +z, and rays against axis-aligned box colliders.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>Where the ray enters the box; a box that holds the ray's origin is not hit.</summary>
        internal bool Hit(Ray ray, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            bool inside = true;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                // The box is centred on its object's position and sized by size alone; Unity's box
                // collider also has a center offset and turns and scales with its transform.
                float offset = ray.origin[i] - transform.position[i], half = size[i] / 2, d = ray.direction[i];
                inside &= Mathf.Abs(offset) <= half;
                if (d == 0)
                {
                    if (Mathf.Abs(offset) > half)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - offset) / d, t2 = (half - offset) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance);
        }

        /// <summary>The nearest enabled box of an active object within the distance, in the layer mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            float distance, nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && box.Hit(ray, out distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first enabled camera is taken; Unity's Camera.main takes the first enabled one
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width / 2f) / pixelsPerUnit, at.y + (position.y - Screen.height / 2f) / pixelsPerUnit, at.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3((position.x - at.x) * pixelsPerUnit + Screen.width / 2f, (position.y - at.y) * pixelsPerUnit + Screen.height / 2f, position.z - at.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(position);
            origin.z = transform.position.z;
            return new Ray(origin, Vector3.forward);
        }
    }
}
