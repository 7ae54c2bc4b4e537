// Stand-in for the Curve Line Renderer plug-in: a line through the vertices it is given, of a
// width, with rounded corners (radius, angle step), drawn into the object's mesh renderer. It keeps
// its settings and vertices; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class CurveLineRenderer : MonoBehaviour
{
    public enum LineType { Simple }

    public LineType type = LineType.Simple;
    public bool reverseSideEnabled;
    public float width = 1f;
    public float radius;
    public float roundedAngle;

    readonly List<Vector3> m_Vertices = new List<Vector3>();

    public IList<Vector3> Vertices => m_Vertices;

    public void ClearVertices() => m_Vertices.Clear();

    public void SetVertices(List<Vector3> vertices)
    {
        m_Vertices.Clear();
        if (vertices != null) m_Vertices.AddRange(vertices);
    }
}
