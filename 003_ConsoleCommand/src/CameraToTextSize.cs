/*
 * Puts a text on two child labels, Middle and Large, and shows Large when the main camera's
 * WorldCameraController distance exceeds 300, Middle otherwise. The text defaults to the parent's
 * name, and the color is applied only when it differs from the default. Update keeps looking for
 * the children until at least one is found.
 */
using UnityEngine;

public class CameraToTextSize : MonoBehaviour {

	private Camera myCamera = null;
	public string myText = string.Empty;
	public Color myColor = new Color(237f/255f, 230f/255f, 218f/255f);
    private TextMeshSetting MiddleSize = null;
    private TextMeshSetting LargeSize = null;
    bool Search = false;

	void Start () {
		if(myText == string.Empty)
		{
			myText = transform.parent.name;			
		}
		myCamera = Camera.main;
        MiddleSize = FindLabel("Middle");
        LargeSize = FindLabel("Large");

        // Comparing with the default color leaves each label's own color alone unless a different
        // one was assigned.
        if( MiddleSize )
        {   
            MiddleSize.SetContent( myText );
            if (myColor != new Color(237f/255f, 230f/255f, 218f/255f))
            {
                MiddleSize.SetTextColor(myColor);
            }
            Search = true;
        }
        if( LargeSize )
        {
            LargeSize.SetContent( myText );
            if( myColor != new Color(237f/255f, 230f/255f, 218f/255f) )
            {
                LargeSize.SetTextColor( myColor );
            }
            Search = true;
        }
       
        // Applies only to the children that were found.
        if( MiddleSize ) MiddleSize.SetRender( false );
        // Starts on Large whatever the distance; the first Update switches to Middle if the camera
        // is close.
        if( LargeSize ) LargeSize.SetRender( true );
	}


    private TextMeshSetting FindLabel( string childName )
    {
        Transform child = transform.Find( childName );
        return child ? child.GetComponent<TextMeshSetting>() : null;
    }

    void Update()
    {
        // Retries each frame until either child appears; after that the search stops, so a child
        // added later is not picked up.
        if( Search == false )
        {
            MiddleSize = FindLabel("Middle");
            LargeSize = FindLabel("Large");
            if( MiddleSize )
            {
                MiddleSize.SetContent( myText );
                if( myColor != new Color(237f/255f, 230f/255f, 218f/255f) )
                {
                    MiddleSize.SetTextColor( myColor );
                }
                Search = true;
            }
            if( LargeSize )
            {
                LargeSize.SetContent( myText );
                if( myColor != new Color(237f/255f, 230f/255f, 218f/255f) )
                {
                    LargeSize.SetTextColor( myColor );
                }
                Search = true;
            }
        }

       

        if( myCamera )
        {
            if( myCamera.GetComponent<WorldCameraController>().m_fDistance > 300.0f )
            {               
                // Switches only when the label to show is hidden; at distance 350 with no Large
                // child, nothing changes.
                if( LargeSize && LargeSize.isRender() == false )
                {    
                    if( MiddleSize ) MiddleSize.SetRender( false );
                    LargeSize.SetRender( true );
                }
            }
            else
            {
                if( MiddleSize && MiddleSize.isRender() == false )
                {    
                    MiddleSize.SetRender( true );
                    if( LargeSize ) LargeSize.SetRender( false );
                }
            }
        }
    }
    
}
