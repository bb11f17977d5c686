/*
 * Draws a wobbling quad. The four inspector points are captured at start as rest positions. Each
 * frame, every corner drifts toward a random target within 40 units of its rest position, picks a
 * new target on arrival, and the mesh is rebuilt. The component also runs in edit mode.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class DialogBack : MonoBehaviour
{
    public Vector2 point1;
    public Vector2 point2;
    public Vector2 point3;
    public Vector2 point4;

    private MeshFilter meshFilter;
    private Mesh mesh;
    private Vector2[] initPoints;
    private Vector2[] points;
    private Vector2[] destPoints;

    private void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        mesh = new Mesh();
        meshFilter.mesh = mesh;

        // The points are copied only here, so editing point1 to point4 later has no effect until
        // Start runs again.
        initPoints = new Vector2[] { point1, point2, point3, point4 };
        points = new Vector2[] { point1, point2, point3, point4 };
        destPoints = new Vector2[] { point1, point2, point3, point4 };
    }

    private void OnDestroy()
    {
        // Immediate, because Destroy is refused in edit mode.
        DestroyImmediate(mesh);
    }

    private void UpdateMesh()
    {
        Vector3[] vertices = new Vector3[] { 
            points[0], 
            points[1], 
            points[2], 
            points[3] 
        };
        Vector2[] uv = new Vector2 [] { 
            new Vector2 (0, 0),
            new Vector2 (1, 0),
            new Vector2 (1, 1),
            new Vector2 (0, 1)
        };
        // Two triangles, 1-0-2 and 3-2-0, share the diagonal from point1 to point3. The UVs map
        // point1 to point4 onto the texture corners counter-clockwise, starting bottom left.
        int[] triangles = new int[]{
            1, 
            0, 
            2, 
            3, 
            2, 
            0
        };

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();      
    }

    private void Update()
    {
        float len = 40;
        // Unscaled time keeps the wobble going while the game is paused. At 60 frames per second,
        // each corner moves 1 unit per frame.
        float speed = Time.unscaledDeltaTime * 60;

        for (int i = 0; i < 4; i++) {
            points[i] = Vector2.MoveTowards(points[i], destPoints[i], speed);
            if (Vector2.Distance(points[i], destPoints[i]) <= speed) {
                // Each axis offset is -40 + 80 * r for r in [0, 1], so the target lands in an
                // 80-wide square around the rest point; r = 0.25 gives an offset of -20.
                destPoints[i] = initPoints[i] + new Vector2(-len + len * UnityEngine.Random.Range(0.0f, 1.0f) * 2, -len + len * UnityEngine.Random.Range(0.0f, 1.0f) * 2);
            }
        }

        UpdateMesh();
    }
}
