// Stand-in for UnityEngine.Mesh: holds vertices, triangles and uv; nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }

        public void RecalculateNormals()
        {
        }
    }
}
