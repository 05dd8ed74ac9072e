// Stand-in for the engine: cameras, render settings, renderers, materials, shaders, sprites and
// gizmos. Nothing is drawn; values are kept so that the host can print them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        /// <summary>
        /// The first enabled camera tagged MainCamera in the loaded scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; }

        public static Color fogColor { get; set; }
    }

    public class Shader : Object
    {
        private static readonly string[] _builtIn = { "Standard", "Unlit/Color", "Unlit/Texture", "Sprites/Default" };
        private static readonly Dictionary<string, int> _propertyIds = new Dictionary<string, int>();

        /// <summary>
        /// Knows the built-in shaders only; null for any other name.
        /// </summary>
        public static Shader Find(string name)
        {
            return Array.IndexOf(_builtIn, name) >= 0 ? new Shader { name = name } : null;
        }

        public static int PropertyToID(string name)
        {
            if (!_propertyIds.TryGetValue(name, out int id))
            {
                id = _propertyIds.Count + 1;
                _propertyIds[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> _properties = new Dictionary<int, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _properties = new Dictionary<int, object>(source._properties);
        }

        public Shader shader { get; private set; }

        public void SetFloat(int nameID, float value) { _properties[nameID] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetColor(string name, Color value) { _properties[Shader.PropertyToID(name)] = value; }

        public float GetFloat(string name)
        {
            return _properties.TryGetValue(Shader.PropertyToID(name), out object value) ? (float)value : 0f;
        }

        public Color GetColor(string name)
        {
            return _properties.TryGetValue(Shader.PropertyToID(name), out object value) ? (Color)value : new Color(0f, 0f, 0f, 0f);
        }
    }

    /// <summary>
    /// material and materials hand out copies of the shared materials that belong to this
    /// renderer alone.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] _shared = new Material[0];
        private Material[] _own;

        public Material sharedMaterial
        {
            get { return _shared.Length > 0 ? _shared[0] : null; }
            set
            {
                _shared = new[] { value };
                _own = null;
            }
        }

        public Material material
        {
            get { return materials[0]; }
            // Only this renderer's own array is replaced, and sharedMaterial still returns the old
            // material. In Unity, the assigned material fills the first slot, which sharedMaterial
            // then also returns.
            set { _own = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (_own == null)
                    _own = Array.ConvertAll(_shared, shared => new Material(shared));
                return _own;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Draws nothing: each call is written to drawn, which the host prints after a scene-view
    /// pass.
    /// </summary>
    public static class Gizmos
    {
        public static readonly List<string> drawn = new List<string>();

        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            drawn.Add($"cube {center} size {size} {color}");
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawn.Add($"line {from} to {to} {color}");
        }
    }
}
