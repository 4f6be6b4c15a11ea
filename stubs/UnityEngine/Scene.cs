// Stand-in for the Unity engine (not Unity's code): camera, physics and rendering state. Nothing is
// drawn: the frame stays blank in the camera's clear colour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        Matrix4x4? projection;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return Player.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public Matrix4x4 projectionMatrix
        {
            // The clip planes are fixed at 0.3 and 1000, Unity's defaults, whereas Unity takes
            // them from the camera's nearClipPlane and farClipPlane.
            get { return projection ?? Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, 0.3f, 1000f); }
            set { projection = value; }
        }

        // A perspective ray from the camera through a screen point (pixels, y counting from the bottom).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float x = (2f * position.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
            float y = (2f * position.y / Screen.height - 1f) * tan;
            // The ray starts at the camera's position, while Unity starts it on the near clip
            // plane. It also ignores any projectionMatrix that was set.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // The nearest enabled collider of an active object along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Player.Live(typeof(Collider)))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return enabled && gameObject.activeInHierarchy && Hit(ray, maxDistance, ref hitInfo);
        }

        internal virtual bool Hit(Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world box from center, size and lossyScale; the rotation is ignored.
        internal override bool Hit(Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { middle.x - Math.Abs(half.x), middle.y - Math.Abs(half.y), middle.z - Math.Abs(half.z) };
            float[] hi = { middle.x + Math.Abs(half.x), middle.y + Math.Abs(half.y), middle.z + Math.Abs(half.z) };
            // A ray whose origin lies inside the box keeps near at 0 and axis at -1, so it counts
            // as a hit at distance 0 with normal -direction; Unity's raycasts do not detect a
            // collider the ray starts inside.
            float near = 0f, far = maxDistance;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float enter = Math.Min(t1, t2), leave = Math.Max(t1, t2);
                if (enter > near)
                {
                    near = enter;
                    axis = i;
                    sign = d[i] > 0 ? -1f : 1f;
                }
                far = Math.Min(far, leave);
                if (near > far)
                {
                    return false;
                }
            }
            hitInfo.distance = near;
            hitInfo.point = ray.GetPoint(near);
            hitInfo.normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : axis == 2 ? new Vector3(0, 0, sign) : -ray.direction;
            hitInfo.collider = this;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        bool own;
        public bool enabled = true;

        // The first read gives the renderer its own copies of its materials.
        public Material material
        {
            get { return materials[0]; }
            set { shared = new[] { value }; own = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    shared = shared.Select(m => new Material(m)).ToArray();
                    own = true;
                }
                return (Material[])shared.Clone();
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class Sprite : Object
    {
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly HashSet<string> keywords = new HashSet<string>();
        internal readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        public int renderQueue = 2000;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            keywords = new HashSet<string>(source.keywords);
            tags = new Dictionary<string, string>(source.tags);
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetInt(string name, int value)
        {
            floats[name] = value;
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }

        public void SetOverrideTag(string tag, string value)
        {
            tags[tag] = value;
        }
    }

    public sealed class GUISkin : Object
    {
    }

    public static class GUI
    {
        // True on the frame the mouse goes down inside the rect (GUI y counts from the top).
        public static bool Button(Rect position, string text)
        {
            // Nothing is drawn and the text is ignored; Unity's button returns true once the mouse
            // is released over it, not when it is pressed.
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Empty: nothing is laid out or drawn, unlike Unity, which places and draws the label.
        /// </summary>
        public static void Label(string text)
        {
        }
    }
}
