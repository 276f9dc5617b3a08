using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    void Start()
    {
        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (filter != null)
        {
            // Reading filter.mesh gives this object its own mesh instance, so the shared mesh
            // asset is left unchanged.
            Mesh mesh = filter.mesh;

            // 1. Reverse normals
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
                normals[i] = -normals[i];
            mesh.normals = normals;

            // 2. Flip triangle winding for each submesh
            for (int sub = 0; sub < mesh.subMeshCount; sub++)
            {
                int[] triangles = mesh.GetTriangles(sub);
                // Swapping two indices reverses the winding, for example (0,1,2) becomes (1,0,2).
                // Culling follows winding and lighting follows normals, so both are flipped.
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    // Swap clockwise/counterclockwise order
                    int temp = triangles[i];
                    triangles[i] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, sub);
            }
        }

        // ✅ Now assign a Mesh Collider so it can actually block the player
        GetComponent<MeshCollider>().sharedMesh = filter.mesh;
    }
}
