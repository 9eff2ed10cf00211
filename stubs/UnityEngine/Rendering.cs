// Stand-in for the Unity engine: meshes, renderers, text and UI, with no renderer behind them.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        int[] triangleArray = new int[0];
        Vector2[] uvArray = new Vector2[0];

        // Each getter hands back a copy and each setter takes one, as in the engine.
        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])triangleArray.Clone(); }
            set { triangleArray = (int[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvArray.Clone(); }
            set { uvArray = (Vector2[])value.Clone(); }
        }

        public Bounds bounds { get; private set; }

        public void RecalculateBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            foreach (Vector3 vertex in vertexArray)
            {
                min = new Vector3(Math.Min(min.x, vertex.x), Math.Min(min.y, vertex.y), Math.Min(min.z, vertex.z));
                max = new Vector3(Math.Max(max.x, vertex.x), Math.Max(max.y, vertex.y), Math.Max(max.z, vertex.z));
            }
            bounds = new Bounds { extents = (max - min) / 2 };
        }

        // There is no renderer to light the mesh, so there are no normals to work out.
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material ownMaterial = new Material();
        Renderer materialOwner;

        // The renderer's own copy: a renderer copied from a prefab starts from a copy of the prefab's material.
        public Material material
        {
            get
            {
                if (materialOwner != this)
                {
                    ownMaterial = new Material { color = ownMaterial.color };
                    materialOwner = this;
                }
                return ownMaterial;
            }
            set
            {
                ownMaterial = value;
                materialOwner = this;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill;

        // Held between 0 and 1, as in the engine.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}
