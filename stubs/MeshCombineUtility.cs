// Small working replacement for the MeshCombineUtility script that CombineChildren calls.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // One new mesh: each instance's vertices, normals and uv moved by its matrix, and the
    // triangles of its sub-mesh, re-indexed. Strips are not made; the triangles serve the same.
    public static Mesh Combine( MeshInstance[] combines, bool generateStrips )
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        foreach( MeshInstance combine in combines )
        {
            Mesh mesh = combine.mesh;
            int offset = vertices.Count;
            for( int i = 0; i < mesh.vertices.Length; i++ )
            {
                vertices.Add( combine.transform.MultiplyPoint3x4( mesh.vertices[i] ) );
                normals.Add( i < mesh.normals.Length ? combine.transform.MultiplyVector( mesh.normals[i] ).normalized : Vector3.zero );
                uv.Add( i < mesh.uv.Length ? mesh.uv[i] : new Vector2( 0, 0 ) );
            }
            foreach( int index in mesh.GetTriangles( combine.subMeshIndex ) )
                triangles.Add( index + offset );
        }
        Mesh combined = new Mesh();
        combined.vertices = vertices.ToArray();
        combined.normals = normals.ToArray();
        combined.uv = uv.ToArray();
        combined.triangles = triangles.ToArray();
        return combined;
    }
}
