/*
 * Treats each folder under Native/Android/korea as a server and reads its buildsetting.txt. It
 * shows the chosen server with an IMGUI dropdown, and on Next saves the choice to PlayerPrefs and
 * loads SceneLogin. ServerValue parses one folder, and ServerSelector holds the list and the
 * selected index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValtaNix;
using System.IO;

public class ServerValue
{
    public string _szFilePath;

    public string _szServerName;
    public string _szType;
    public string _szRecourseUrl;
    public string _szPackage;
    
    public ServerValue( string szP )
    {
        // Backslashes become forward slashes, so the stored file path uses forward slashes only.
        // The last folder segment becomes the server name.
        szP = szP.Replace( '\\', '/' );
        _szServerName = new DirectoryInfo( szP ).Name;

        ReadSettingFile( szP );
    }
    private static readonly string BUILD_SETTING_FILE = "buildsetting.txt";
    private void ReadSettingFile( string szPath )
    {
        _szFilePath = Path.Combine( szPath, BUILD_SETTING_FILE ).Replace( '\\', '/' );
        // When the file is missing, the error is logged and the type, package and resource URL
        // stay null, so the OnGUI labels show only their captions.
        if( File.Exists( _szFilePath ) == false )
        {
            Debug.LogError( " ===== Error Couldn't found 'buildsetting.txt' file check it!, error path = " + szPath );
            return;
        }

        FileStream kStream = new FileStream( _szFilePath, FileMode.Open );
        StreamReader reader = new StreamReader( kStream );
        string szMessage = reader.ReadToEnd();
        NDataReader kPacket = new NDataReader();
        // The three fields are set only when the text parses; otherwise they stay null.
        if( kPacket.LoadFrom( szMessage ) == true )
        {
            _szType = (string)kPacket[ "Service" ][ "type" ];
            _szPackage = (string)kPacket[ "service" ][ "package" ];
            _szRecourseUrl = (string)kPacket[ "resource" ][ "url" ];
        }

        reader.Close();
        kStream.Close();
    }
}

public class ServerSelector : MonoBehaviour
{
    List<ServerValue> _values = new List<ServerValue>();
    int _nSelectedIdx = 0;
    private ServerValue _value;
    bool _bInitialize = false;
    bool _bIsOpen = false;
    float fY;
    void Awake()
    {
        MoveToScene( false );
        Initailize();
    }
    
	private void OnGUI()
	{
        if( _bInitialize == false )
            return;

        // OnGUI can run several times a frame, so the row position restarts at zero on each pass.
        // Labels advance 21 pixels and buttons advance 31.
        fY = 0;
        GUI.Label( new Rect( 0, fY, 1000, 20 ), "Server Name = " + _value._szServerName );
        fY += 21;
        GUI.Label( new Rect( 0, fY, 1000, 20 ), "Server Type = " + _value._szType );
        fY += 21;
        GUI.Label( new Rect( 0, fY, 1000, 20 ), "Package = " + _value._szPackage );
        fY += 21;
        GUI.Label( new Rect( 0, fY, 1000, 20 ), "Resource IP = " + _value._szRecourseUrl );
        fY += 21;
        if ( GUI.Button( new Rect( 0, fY, 200, 30 ), _value._szServerName + " ▼" ) )
        {
            _bIsOpen = !_bIsOpen;
        }
        fY += 31;
        if ( _bIsOpen )
        {
            for ( int nIdx = 0; nIdx < _values.Count; ++nIdx )
            {
                // The current server's button is drawn disabled so it cannot be picked again.
                // GUI.enabled is reset to true after the loop so later controls stay clickable.
                if ( _nSelectedIdx == nIdx )
                {
                    GUI.enabled = false;
                }
                else
                {
                    GUI.enabled = true;
                }

                if ( GUI.Button( new Rect( 0, fY, 200, 30 ), _values[ nIdx ]._szServerName ) )
                {
                    if( _nSelectedIdx != nIdx )
                        OnClickButton( nIdx );
                }
                fY += 31;
            }

            GUI.enabled = true;

        }

        if ( GUI.Button( new Rect( Screen.width - 200, Screen.height - 50, 200, 50  ), "Next" ) ) 
        {
            MoveToScene( true ); 
        }
	}

    private void Initailize()
    {
        string path = Application.dataPath + "/../Native/Android/korea";
        // Each subfolder becomes one ServerValue, in the order Directory.GetDirectories returns
        // them.
        string[] aDirs = Directory.GetDirectories( path );
        ServerValue value = null;
        for( int i = 0; i < aDirs.Length; ++i )
        {
            value = new ServerValue( aDirs[i] );
            _values.Add( value );
        }

        // The saved index is reused as is, so it must be lower than the folder count; with no
        // folders, or fewer folders than when it was saved, the list lookup throws.
        _nSelectedIdx = PlayerPrefs.GetInt( "ServerSave", 0 );
        _value = _values[ _nSelectedIdx ];

        _bInitialize = true;
    }
    
    private void OnClickButton( int nIdx )
    {
        _bIsOpen = false;
        _nSelectedIdx = nIdx;
        _value = _values[ _nSelectedIdx ];
    }

    /// <summary>
    /// Only a Next click passes true, which stores the index and the chosen buildsetting.txt path;
    /// in both cases SceneLogin is loaded.
    /// </summary>
    private void MoveToScene( bool bIsAvailable )
    {
        if( bIsAvailable == true )
        {
            PlayerPrefs.SetInt( "ServerSave", _nSelectedIdx  );
            PlayerPrefs.SetString( "SelectServerPath", _value._szFilePath );
        }
        SceneManager.LoadScene("SceneLogin");
    }

}
