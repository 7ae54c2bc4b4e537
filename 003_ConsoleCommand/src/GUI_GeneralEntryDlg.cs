/*
 * Draws one background texture as a window, centered horizontally and resting on the bottom edge
 * of the screen.
 */
using UnityEngine;


class GUI_GeneralEntryDlg : BaseGUI {

    private Texture2D EntryDlg;
    private Rect BGRect = new Rect(0,0,0,0);

    protected override void Init()
    {
        EntryDlg = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/GENTRY/takethefield-general-listfix_Dlg_365x87") as Texture2D;

        float height = EntryDlg.height;
        float width = EntryDlg.width;
        Vector2 inputPt = new Vector2( Screen.width/2, Screen.height );
        // GUI y grows downward, so top = Screen.height − height; the rect keeps the screen size
        // read in Init.
        BGRect = new Rect( inputPt.x - (width/2), inputPt.y-height, width, height );

		Create(G_ID.GENTRY_DLG);
    }

    protected override void Start() { }
	
    protected override void DrawFrame( int _WindowID )
    {
        GUI.DrawTexture( BGRect, EntryDlg );
    }
}
