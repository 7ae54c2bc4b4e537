/*
 * Wraps a Unity TextMesh and its MeshRenderer so other code can set the text, color, visibility
 * and position, while Update can fade the alpha and drift the text upward. Every color change goes
 * through m_Color and is then pushed to the renderer's material, and the upward drift snaps back
 * to the start position whenever alpha is exactly 1.
 */
using UnityEngine;

public class TextMeshSetting : MonoBehaviour
{
    private string m_String = string.Empty;
    private Color m_Color = Color.white;

    public bool m_FadeOut = false;
    
    public bool m_Move = false;
    private Vector3 m_tempPos = Vector3.zero;

    void Start()
    {
        m_String = "HI";
        // Start only stores the default color and the start position; the color reaches the
        // material at the first SetTextColor call or fade frame.
        m_Color = new Color(237.0f / 255.0f, 230.0f / 255.0f, 218.0f / 255.0f); 
        m_tempPos = transform.position;
    }

    public void SetRender(bool bShow)
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.enabled = bShow;
    }

    public bool isRender()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        return mr.enabled;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetPosition(Vector3 _Pos)
    {
        transform.position = _Pos;
    }

    public void AlignCenter()
    {
        // Renderer bounds are in world space, so this moves the object to the center of the drawn
        // text as Unity currently measures it.
        Bounds bound = GetComponent<MeshRenderer>().bounds;
        transform.position = bound.center;   
    }

	public void SetContent( string Text)
	{
        m_String = Text;
        this.GetComponent<TextMesh>().text = m_String;
	}

    public void SetContent(int Text)
    {
        m_String = Text.ToString();
        this.GetComponent<TextMesh>().text = m_String;
    }

    void SetTextColor()
    {
        // Renderer.material gives this renderer its own material instance, so the color change
        // does not spread to other meshes that share the material.
        GetComponent<MeshRenderer>().material.color = m_Color;
    }

    public void SetTextColor(Color value)
    {
        m_Color = value;
        SetTextColor();
    }

    public void SetTextColor(float r, float g, float b, float a)
    {
        m_Color.r = r;
        m_Color.g = g;
        m_Color.b = b;
        m_Color.a = a;
        SetTextColor();
    }

    public void SetTextColor(float r, float g, float b)
    {
        m_Color.r = r;
        m_Color.g = g;
        m_Color.b = b;
        m_Color.a = 1.0f;
        SetTextColor();
    }

    public void SetTextColor(Vector3 value)
    {
        m_Color.r = value.x;
        m_Color.g = value.y;
        m_Color.b = value.z;
        m_Color.a = 1.0f;
        SetTextColor();
    }    

    void Update()
    {
        if (m_FadeOut)
        {
            // Alpha drops by 0.01 each frame, so starting from 1 it reaches 0 after about 100
            // frames, then jumps back to 1 and the fade repeats.
            m_Color.a -= 0.01f;
            SetTextColor();
            if (m_Color.a <= 0.0f)
            {
                m_Color.a = 1.0f;
            }
        }
		
		if ( m_Move )
        {
            transform.Translate(0.0f, 0.02f, 0.0f);
            // The upward step of 0.02 per frame holds only while alpha is below 1; whenever alpha
            // equals exactly 1, including when no fade is running, the object is put back at the
            // position captured in Start.
            if (m_Color.a == 1.0f)
            {
                transform.position = m_tempPos;
            }
        }
    }    
}
