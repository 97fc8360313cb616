// Stand-in for the Unity engine (not Unity itself): screen, input, resources, cameras and physics,
// as plain state that the host sets and plain geometry in place of a renderer.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform;
        /// <summary>
        /// The program's own folder, not a player's data folder.
        /// </summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector2 mouseScrollDelta;
        public static Touch[] touches;
        public static bool[] mouseButtons;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => mouseButtons[button];
        /// <summary>
        /// An unset axis gives 0 here; Unity throws ArgumentException for an axis not set up in its
        /// Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        static Input() => Release();

        /// <summary>No touch, button, axis or scroll.</summary>
        public static void Release()
        {
            mouseScrollDelta = Vector2.zero;
            touches = new Touch[0];
            mouseButtons = new bool[3];
            axes.Clear();
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public static class Resources
    {
        /// <summary>The PNG file path.png in the Resources folder beside the program, or null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
                return null;
            byte[] png = File.ReadAllBytes(file);
            // Only the PNG header is read, width and height big-endian at bytes 16 and 20; no
            // pixels are loaded.
            return new Texture { name = path, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class ParticleSystem : Component { }

    public class Renderer : Behaviour { }

    /// <summary>A pinhole at its position looking along +Z; its rotation is ignored.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        Matrix4x4? projection;

        public Matrix4x4 projectionMatrix
        {
            get => projection ?? Perspective();
            set => projection = value;
        }

        Matrix4x4 Perspective()
        {
            float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), near = 0.3f, far = 1000;
            Matrix4x4 m = new Matrix4x4();
            m[0, 0] = f * Screen.height / Screen.width;
            m[1, 1] = f;
            m[2, 2] = -(far + near) / (far - near);
            m[2, 3] = -2 * far * near / (far - near);
            m[3, 2] = -1;
            return m;
        }

        // Pixels per unit of sideways offset at one unit of depth.
        internal float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            Vector3 d = worldPoint - cam.transform.position;
            return new Vector2(Screen.width / 2f + d.x * cam.focal / d.z, Screen.height / 2f + d.y * cam.focal / d.z);
        }

        /// <summary>The point of the rect's plane (constant z) under the screen pixel.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 eye = cam.transform.position;
            Vector3 ray = new Vector3((screenPoint.x - Screen.width / 2f) / cam.focal, (screenPoint.y - Screen.height / 2f) / cam.focal, 1);
            worldPoint = eye + ray * (rect.position.z - eye.z);
            // True even for a ray parallel to or behind the plane, where Unity returns false.
            return true;
        }
    }

    /// <summary>A box of size around its transform's position.</summary>
    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on the ray within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction / direction.magnitude;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled)
                    continue;
                Vector3 min = c.transform.position - c.size / 2, max = c.transform.position + c.size / 2;
                // near starts at 0, so a box holding the origin is hit there; Unity's Raycast
                // skips colliders the origin is inside.
                float near = 0, far = maxDistance;
                for (int a = 0; a < 3; a++)
                {
                    float t1 = (min[a] - origin[a]) / dir[a], t2 = (max[a] - origin[a]) / dir[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    maxDistance = near;
                    hitInfo = new RaycastHit { point = origin + dir * near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
