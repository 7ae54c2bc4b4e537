// Stand-in for the text-mesh behaviour the world labels derive from: it keeps the label's text
// and colour in a TextMesh on its object and whether it is shown.
using UnityEngine;

public class MonoTextMesh : MonoBehaviour
{
    protected TextMesh m_TextMesh;

    protected TextMesh Mesh => m_TextMesh != null ? m_TextMesh : (m_TextMesh = GetComponent<TextMesh>() ?? gameObject.AddComponent<TextMesh>());

    public string Content => Mesh.text;

    public void SetContent(string text) => Mesh.text = text;

    public void SetTextColor(Color c) => Mesh.color = c;

    /// <summary>Shows or hides the label's renderer.</summary>
    public void SetRender(bool show)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null) r.enabled = show;
    }
}
