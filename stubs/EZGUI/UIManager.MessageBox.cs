// Stand-in for EZ GUI's UI manager, as the game's build had it: whether the system message box
// (the window that holds all input until it is answered) is up.
using UnityForms;

public partial class UIManager
{
    public bool IsSystemMessageBox()
    {
        return NrTSingleton<FormsManager>.Instance.IsShow(G_ID.SYSTEMMSGBOX_DLG);
    }
}
