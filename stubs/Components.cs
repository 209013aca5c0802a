// Stand-in for the Unity engine's assets, renderers, sound, particles, camera and box-collider
// physics: plain components that hold what the game sets. There is no renderer or sound device:
// a played sound is printed.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Host.Print("sound " + clip.name); }
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        /// <summary>
        /// Ignores the camera's enabled flag, so a disabled camera tagged MainCamera is still
        /// returned, whereas Unity returns only enabled ones.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
    }

    /// <summary>
    /// A box of size around the object's position, axis-aligned.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal static bool Overlap(Collider a, Collider b)
        {
            var d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) <= (a.size.x + b.size.x) / 2 && Math.Abs(d.y) <= (a.size.y + b.size.y) / 2 && Math.Abs(d.z) <= (a.size.z + b.size.z) / 2;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest box within maxDistance; direction must have length 1.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                // A box that holds the origin is hit at distance 0 here, whereas Unity's Raycast
                // never reports a collider that the ray starts inside.
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float low = c.transform.position[i] - c.size[i] / 2, high = low + c.size[i];
                    if (direction[i] == 0)
                    {
                        if (origin[i] < low || origin[i] > high) far = -1;
                        continue;
                    }
                    float t1 = (low - origin[i]) / direction[i], t2 = (high - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    maxDistance = near;
                    hitInfo.point = origin + direction * near;
                    found = true;
                }
            }
            return found;
        }
    }
}
