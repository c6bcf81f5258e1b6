// A stand-in for the Unity engine's meshes, textures and renderers. Nothing is rendered: they hold
// the mesh and the texture's pixels, so that the host can read what would be drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;

        /// <summary>
        /// Normals serve lighting alone, which the stand-in does not do.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object
    {
        private Color[] _pixels;

        public readonly int width;
        public readonly int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        /// <summary>
        /// Row by row from the bottom left, so pixel (x, y) is colors[y * width + x].
        /// </summary>
        public void SetPixels(Color[] colors)
        {
            _pixels = (Color[]) colors.Clone();
        }

        public void Apply()
        {
        }

        public Color GetPixel(int x, int y)
        {
            return _pixels[y * width + x];
        }
    }
}
