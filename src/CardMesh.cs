/*
 * Builds a quad of side 1 centred on the object whose corners map to the given uv rectangle,
 * showing that part of the material's texture; triangles 0-1-2 and 0-2-3 run clockwise as seen
 * from negative z.
 */
using UnityEngine;

// A unit quad showing a part of the texture; the object's scale sizes it.
public class CardMesh: MonoBehaviour
{
    public void Init(Material material, float uvMinX, float uvMinY, float uvMaxX, float uvMaxY)
    {
        var mesh = new Mesh();
        mesh.vertices = new[]
        {
            new Vector3(-0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f),
            new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f)
        };
        mesh.uv = new[]
        {
            new Vector2(uvMinX, uvMinY), new Vector2(uvMinX, uvMaxY),
            new Vector2(uvMaxX, uvMaxY), new Vector2(uvMaxX, uvMinY)
        };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshRenderer>().sharedMaterial = material;
    }
}
