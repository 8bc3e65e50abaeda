// A stand-in for the Unity engine: a renderer that draws nothing and keeps the last frame's draw
// calls (Graphics.draws, the stand-in's own), and placeholder assets, sound and UI images.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        /// <summary>A placeholder material holds no textures.</summary>
        public Texture GetTexture(string name) => null;
    }

    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetVector(string name, Vector3 value) => values[name] = value;
        public void SetMatrix(string name, Matrix4x4 value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    /// <summary>A draw call as the renderer was given it, with the property block as it stood then.</summary>
    public class Draw
    {
        public Mesh mesh;
        public Camera camera;
        public Dictionary<string, object> properties;
    }

    public static class Graphics
    {
        public static readonly List<Draw> draws = new List<Draw>();

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer,
            Camera camera, int submeshIndex, MaterialPropertyBlock properties) =>
            draws.Add(new Draw { mesh = mesh, camera = camera, properties = new Dictionary<string, object>(properties.values) });
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
        public Sprite sprite;
        public bool preserveAspect;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }
}
