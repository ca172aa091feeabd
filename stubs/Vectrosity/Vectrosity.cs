// Small working replacement for the Vectrosity plug-in: the line, colour and camera members that
// IsoWorld and VectorCam use. Nothing is rendered; a drawn line keeps what was drawn.
using UnityEngine;

public class VectorLine
{
    public string name;
    public Vector3[] points;
    public Material material;
    public float width;
    public Color color = Color.white;
    public Vector3[] drawn;

    // Keeps the array it is given, so later writes to it change the line.
    public VectorLine( string name, Vector3[] points, Material material, float width )
    {
        this.name = name;
        this.points = points;
        this.material = material;
        this.width = width;
    }
}

public static class Vector
{
    public static Camera lineCamera;

    public static void DrawLine3D( VectorLine line )
    {
        line.drawn = (Vector3[])line.points.Clone();
    }

    public static void SetColor( VectorLine line, Color color )
    {
        line.color = color;
    }

    public static void SetCamera( Camera camera, CameraClearFlags clearFlags, bool useOrthographic )
    {
        camera.clearFlags = clearFlags;
        lineCamera = camera;
    }
}
