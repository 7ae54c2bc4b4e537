using UnityEngine;


using System.Net.Sockets;

public class Main : NrBehaviour{
    public int nSceneStatus = 0; // 진척도

    public bool m_ResolutionWindow = false;
	
	bool m_bSwitchMyCharInfoGUI = false;

    public void Start()
    {
        Global.Client.GetInstance();
    }

    public override void  Update(){
        NrTSingleton<NrUpdaeProcessor>.Instance.MainUpdate();
        
        // define this debug mode
        if (NrGlobalReference.Instance.IsDebugMode && Input.GetKeyDown(KeyCode.Escape))
        {
            m_ResolutionWindow = !m_ResolutionWindow;
        }

#if !STRIP_DEBUG_GUI
		if (NrGlobalReference.Instance.IsDebugMode && Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKey(KeyCode.RightShift))
		{
			m_bSwitchMyCharInfoGUI = !m_bSwitchMyCharInfoGUI;
		}
#endif
    }


    public override void OnGUI()
    {
        if (m_ResolutionWindow)
        {
            NrVersionController.OnVersion();
        }
#if !STRIP_DEBUG_GUI
		if( m_bSwitchMyCharInfoGUI )
		{
			NrTSingleton<NrCharacterManager>.Instance.DrawMyCharInfoGUI();
		}
#endif
    }
}
