using UnityEngine;

/// <summary>
/// The water surface: a cols x rows grid of heights that spread to their neighbours and die away,
/// written into the z of the mesh vertices.
/// </summary>
public class rippleSharp : MonoBehaviour {

    public int cols;
    public int rows;

    Mesh mesh;
    Vector3[] vertices;

    // Two height buffers: the current heights and the previous ones, swapped every step.
    float[] buffer1;
    float[] buffer2;

    // Each step keeps this share of the waves, so a splash dies away.
    float damping = 0.97f;
    // How far a pebble pushes the surface down.
    float splashDepth = 1.0f;

    // Use this for initialization
    void Start ()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        buffer1 = new float[cols * rows];
        buffer2 = new float[cols * rows];
    }

    void FixedUpdate ()
    {
        // The next height is half the sum of the four neighbours minus the previous height, damped;
        // it is written over the previous one, which is no longer needed.
        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < cols; x++)
            {
                float sum = Height(x - 1, y) + Height(x + 1, y) + Height(x, y - 1) + Height(x, y + 1);
                buffer2[y * cols + x] = (sum / 2 - buffer2[y * cols + x]) * damping;
            }
        }
        float[] swap = buffer1;
        buffer1 = buffer2;
        buffer2 = swap;

        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i].z = buffer1[i];
        }
        mesh.vertices = vertices;
    }

    // Beyond the edge of the grid the water stays flat.
    float Height(int x, int y)
    {
        if (x < 0 || y < 0 || x >= cols || y >= rows)
        {
            return 0.0f;
        }
        return buffer1[y * cols + x];
    }

    /// <summary>
    /// Pushes the surface down at the vertex nearest the hit point; a point off the water changes
    /// nothing.
    /// </summary>
    public void Bloop(RaycastHit hit)
    {
        // The grid spans -0.5 to 0.5 of the object's local x and y.
        float x = (hit.point.x - transform.position.x) / transform.localScale.x;
        float y = (hit.point.y - transform.position.y) / transform.localScale.y;
        if (x < -0.5f || x > 0.5f || y < -0.5f || y > 0.5f)
        {
            return;
        }
        int col = (int)((x + 0.5f) * (cols - 1) + 0.5f);
        int row = (int)((y + 0.5f) * (rows - 1) + 0.5f);
        buffer1[row * cols + col] = -splashDepth;
    }
}
