/*
 * A mobile server-info dialog centred horizontally at the top of the screen. Update makes its
 * Button_Button8 blink by toggling the button's visibility once per second of game time.
 */
using UnityEngine;
using UnityForms;
using TsBundle;
using Protocol;
using Protocol.Plugin.Define;

public class DLG_InternetConnect : EzForm 
{
    UnityForms.Button btServerInfo;
    float mTime;
    
	public override void InitializeComponent()
	{
		UIBaseFileManager.EUIBASE_FILE_LIST euiBaseFileList = UIBaseFileManager.EUIBASE_FILE_LIST.DLG_ServerInfo_mobile;
        G_ID gID = G_ID.SERVERINFO_DLG;
        EzForm ezForm = this as EzForm;

        string assetPath = "Main/DLG_ServerInfo_mobile";
        this.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref ezForm, assetPath, gID, false);

        SetLocation(0f, 0f);
        SetScreenCenter();
        SetLocation(GetLocation().x, 0);
    }

    public override void SetComponent()
    {
    	btServerInfo = GetControl("Button_Button8") as UnityForms.Button;
    }

    public override void Update()
    {
        // mTime starts at 0, so the first toggle happens when Time.time reaches one second.
        if( Time.time < mTime + 1f )
        {
            return;
        }

        mTime = Time.time;

        if (btServerInfo.Visible)
        {
            btServerInfo.Visible = false;
        }
        else
        {
            btServerInfo.Visible = true;
        }
    }
}
