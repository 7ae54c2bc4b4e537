/*
 * In OnGUI, while the pick raycast hits, draws a cursor image at the mouse: the blocked image
 * where the map's mouse attribute is 0, the move image otherwise.
 */
using UnityEngine;

public class GUI_WorldCursor : MonoBehaviour {

    private Texture2D m_CursorImg;
    private Texture2D m_MoveImg;
    private Texture2D m_DontMoveImg;

    public bool    m_ShowCursor = false;

	// Use this for initialization
	void Start () {
        m_MoveImg = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/CURSOR/cursor_normal") as Texture2D;
        m_DontMoveImg = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/CURSOR/cursor_click_x") as Texture2D;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI()
    {
        m_ShowCursor = Cursor.visible;
        GUI.depth = GUI_DEPTH.COUSER;

        if ( PickRaycast.Instance.IsHit )
        {
            if (MapAttr_Move.GetInstance().GetMouseAttr() == 0)
            {
                m_CursorImg = m_DontMoveImg;
            }
            else
            {
                m_CursorImg = m_MoveImg;
            }

            // Input.mousePosition counts y from the bottom and GUI from the top; with screen
            // height 720 and mouse y 100, the image's top-left lands at y 620.
            GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, m_CursorImg.width, m_CursorImg.height), m_CursorImg);
        }
    }
}
