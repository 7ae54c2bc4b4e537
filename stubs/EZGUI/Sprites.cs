// Stand-in for EZ GUI's sprite classes: SpriteRoot (a quad of a size, anchor and colour, cut
// from a texture by UVs), SimpleSprite, and the frame/animation records of packed sprites
// (CSpriteFrame, TextureAnim, UVAnimation) and Rect3D. Nothing is drawn.
using UnityEngine;

/// <summary>A rectangle in 3D: its four corners.</summary>
public struct Rect3D
{
    Vector3 m_tl, m_tr, m_br, m_bl;

    public Vector3 topLeft => m_tl;
    public Vector3 topRight => m_tr;
    public Vector3 bottomRight => m_br;
    public Vector3 bottomLeft => m_bl;

    public Rect3D(Vector3 tl, Vector3 tr, Vector3 bl) { m_tl = tl; m_tr = tr; m_bl = bl; m_br = tr + (bl - tl); }

    /// <summary>Takes the rectangle's corners (y up: yMax is the top).</summary>
    public void FromRect(Rect r)
    {
        m_tl = new Vector3(r.xMin, r.yMax, 0f);
        m_tr = new Vector3(r.xMax, r.yMax, 0f);
        m_br = new Vector3(r.xMax, r.yMin, 0f);
        m_bl = new Vector3(r.xMin, r.yMin, 0f);
    }

    /// <summary>Moves the corners through the matrix (a transform's local-to-world).</summary>
    public void MultFast(Matrix4x4 matrix)
    {
        m_tl = matrix.MultiplyPoint3x4(m_tl);
        m_tr = matrix.MultiplyPoint3x4(m_tr);
        m_br = matrix.MultiplyPoint3x4(m_br);
        m_bl = matrix.MultiplyPoint3x4(m_bl);
    }

    public Rect GetRect() => Rect.MinMaxRect(m_bl.x, m_bl.y, m_tr.x, m_tr.y);
}

/// <summary>One frame of a packed sprite: the UV rectangle it is cut from.</summary>
public class CSpriteFrame
{
    public Rect uvs = new Rect(0f, 0f, 1f, 1f);
    public Vector2 scaleFactor = new Vector2(0.5f, 0.5f);
    public Vector2 topLeftOffset = new Vector2(-1f, 1f);
    public Vector2 bottomRightOffset = new Vector2(1f, -1f);
}

/// <summary>A named run of frames: one state's look of a control.</summary>
public class TextureAnim
{
    public string name;
    public int loopCycles;
    public bool loopReverse;
    public float framerate = 15f;
    public string[] frameGUIDs = new string[0];
    public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];
}

/// <summary>A playable animation built from a TextureAnim's frames.</summary>
public class UVAnimation
{
    public string name;
    public int index;
    public float framerate = 15f;
    CSpriteFrame[] frames = new CSpriteFrame[0];
    int curFrame;

    public int FrameCount => frames.Length;
    public int CurFrame => curFrame;

    /// <summary>Takes the frames and settings of the TextureAnim, as the animation at that index.</summary>
    public void SetAnim(TextureAnim anim, int idx)
    {
        if (anim == null) return;
        name = anim.name;
        index = idx;
        framerate = anim.framerate;
        frames = anim.spriteFrames ?? new CSpriteFrame[0];
        curFrame = 0;
    }

    public CSpriteFrame GetCurrentFrame() => frames.Length > 0 ? frames[Mathf.Clamp(curFrame, 0, frames.Length - 1)] : null;

    public void SetCurrentFrame(int f) => curFrame = Mathf.Clamp(f, 0, Mathf.Max(frames.Length - 1, 0));
}

public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }

    public float width;
    public float height;
    public ANCHOR_METHOD anchor = ANCHOR_METHOD.TEXTURE_OFFSET;
    public Color color = Color.white;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    public bool hideAtStart;

    protected Material m_Material;
    protected bool m_hidden;

    public bool IsHidden() => m_hidden;

    public virtual void Hide(bool tf) => m_hidden = tf;

    public virtual void SetSize(float w, float h) { width = w; height = h; }

    public virtual void SetColor(Color c) => color = c;

    public void SetAnchor(ANCHOR_METHOD a) => anchor = a;

    public void SetUVs(Rect uv) => uvRect = uv;

    public Material GetMaterial() => m_Material;

    public void SetMaterial(Material m) => m_Material = m;

    /// <summary>Sizes the sprite, keeping its material.</summary>
    public virtual void Setup(float w, float h)
    {
        SetSize(w, h);
    }

    /// <summary>Sizes the sprite and takes the material it is drawn with.</summary>
    public virtual void Setup(float w, float h, Material material)
    {
        SetMaterial(material);
        SetSize(w, h);
    }

    /// <summary>The corner or centre the anchor puts at the object's position, as an offset of the quad.</summary>
    public Vector2 AnchorOffset
    {
        get
        {
            switch (anchor)
            {
                case ANCHOR_METHOD.UPPER_CENTER: return new Vector2(-width * 0.5f, 0f);
                case ANCHOR_METHOD.UPPER_RIGHT: return new Vector2(-width, 0f);
                case ANCHOR_METHOD.MIDDLE_LEFT: return new Vector2(0f, height * 0.5f);
                case ANCHOR_METHOD.MIDDLE_CENTER: return new Vector2(-width * 0.5f, height * 0.5f);
                case ANCHOR_METHOD.MIDDLE_RIGHT: return new Vector2(-width, height * 0.5f);
                case ANCHOR_METHOD.BOTTOM_LEFT: return new Vector2(0f, height);
                case ANCHOR_METHOD.BOTTOM_CENTER: return new Vector2(-width * 0.5f, height);
                case ANCHOR_METHOD.BOTTOM_RIGHT: return new Vector2(-width, height);
                default: return Vector2.zero;
            }
        }
    }

    protected virtual void Awake() { if (hideAtStart) m_hidden = true; }
}

public class SimpleSprite : SpriteRoot
{
    /// <summary>The name of the image the sprite shows.</summary>
    public string spriteName;

    /// <summary>A new object at the position carrying a SimpleSprite.</summary>
    public static SimpleSprite Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<SimpleSprite>();
    }

    /// <summary>Sizes the sprite and sets the image it shows.</summary>
    public void Setup(float w, float h, string sprite)
    {
        spriteName = sprite;
        SetSize(w, h);
    }

    /// <summary>Takes the sprite's object out of the scene.</summary>
    public void OnDestroy()
    {
        if (this != null && gameObject != null) Destroy(gameObject);
    }
}
