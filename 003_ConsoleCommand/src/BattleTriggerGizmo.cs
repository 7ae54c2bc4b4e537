/*
 * In the editor, while the object is selected, draws a translucent cube of side fGizmosize at the
 * midpoint of its shared mesh's vertices 0 and 3.
 */
using UnityEngine;

[ExecuteInEditMode()]

public class BattleTriggerGizmo: MonoBehaviour  {

    public int iCellIndex;
    public float fGizmosize = 8.0f;
    public Color m_GizmoColor = new Color( 1f, 0f, 1f, 0.5f); // Default : 보라색.

    void OnDrawGizmosSelected(){

        MeshFilter meshfilter = GetComponent< MeshFilter >();

        Mesh themesh = null;
        themesh = meshfilter.sharedMesh;
        Vector3[] vertices = themesh.vertices;
        // Needs at least four vertices.
        Vector3 vec = (vertices[0] + vertices[3]) / 2f;

        Gizmos.color = this.m_GizmoColor;
        Gizmos.DrawCube( vec, new Vector3( fGizmosize, fGizmosize, fGizmosize ));

    }
}
