/*
 * Keeps a list of icon windows and lays out the visible ones in a row next to the action-power
 * dialog. Icons join and leave the list through AddIcon and RemoveIcon. The EventCapture methods
 * wrap these two calls and then rebuild the layout. Each form is looked up in FormsManager every
 * time it is needed, so missing or hidden forms take up no space. The Show and Hide methods change
 * form visibility but leave the list as it is.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NewResource;
using UnityForms;

class IconUIManager : NrTSingleton<IconUIManager>
{
    public enum ePosType : byte
    {
        ePOSTYPE_NONE = 0,
        ePOSTYPE_LEFT,
        ePOSTYPE_RIGHT,
    };

    List<IconData> m_listIcon_RightPos = new List<IconData>();
    List<IconData> m_listIcon_LeftPos = new List<IconData>();
    /// <summary>
    /// List order sets placement: the first entry sits nearest the anchor.
    /// </summary>
    List<IconData> m_listIcon_Mobile = new List<IconData>();

    private IconUIManager()
    {
    }
    ~IconUIManager()
    {
    }
    public void Clear()
    {
    }
    void Rearrange()
    {
        Rearrange_Mobile();
    }
     public void Rearrange_Mobile()
    {
        IconData iconData = null;
        EzForm iconForm = null;

        // First pass adds up the widths of the icons that will actually be drawn.
        float fTotalWidth = 0.0f;

        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            iconData = this.m_listIcon_Mobile[i];

            if (iconData == null)
                continue;

            iconForm = FormsManager.Instance.GetForm(iconData.ICONWINID);
            if (iconForm == null)
                continue;
            if (iconForm.Visible == false)
                continue;
            fTotalWidth += iconForm.GetSize().x;
        }

        // Centred start, e.g. screen width 1280 and total 200 give 540; this applies only when the
        // action-power dialog is absent.
        float fPos_X = GUICamera.width / 2.0f - fTotalWidth / 2.0f;

        UnityEngine.Vector2 vPos = new UnityEngine.Vector2(fPos_X, 0);

        DLG_ActionPower dlgActionPower = FormsManager.Instance.GetForm(G_ID.ACTIONPOWER_DLG) as DLG_ActionPower;
        if (dlgActionPower != null)
        {
            // When the dialog exists, its position replaces the centred start, so the row grows
            // leftward from the dialog.
            vPos = new UnityEngine.Vector2(dlgActionPower.GetLocation().x, dlgActionPower.GetLocationY());
        }

        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            iconData = this.m_listIcon_Mobile[i];

            if (iconData == null)
                continue;

            iconForm = FormsManager.Instance.GetForm(iconData.ICONWINID);
            if (iconForm == null)
                continue;
            if (iconForm.Visible == false)
                continue;

            // Each icon's right edge sits at the running x, which then moves left by that width.
            // From x 540 with widths 100 and 80, the icons land at 440 and 360.
            iconForm.SetLocation(vPos.x - iconForm.GetSize().x, vPos.y, G_UI_LAYER.CHAR_PORTRAIT);
            vPos.x -= iconForm.GetSize().x;
        }
    }
     public void EventCaptureShowIcon(EzForm _Icon)
     {
         AddIcon(_Icon.ICON_POSTYPE, (G_ID)_Icon.WindowID, (G_ID)_Icon.MyMainWindowID);

         // Layout is rebuilt after every add so positions follow the new list.
         Rearrange();
     }

     public void EventCaptureHideIcon( G_ID _IconWinID)
     {
         RemoveIcon(_IconWinID);

         Rearrange();
     }
    public void AddIcon(byte _postype, G_ID _IconWinID, G_ID _MainWinID)
    {
        IconData iconData = new IconData(_IconWinID,_MainWinID);
        // A new IconData is built on each call, so duplicates are skipped only when IconData
        // equality matches on the same IDs.
        if (this.m_listIcon_Mobile.Contains(iconData) == false)
        {
            this.m_listIcon_Mobile.Add(iconData);
        }
    }
    public bool RemoveIcon(G_ID _IconWinID)
    {
        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            if (this.m_listIcon_Mobile[i] == null)
                continue;

            if (this.m_listIcon_Mobile[i].ICONWINID == _IconWinID)
            {
                // Only the first matching entry is removed; true is also returned when nothing
                // matched.
                return this.m_listIcon_Mobile.Remove(this.m_listIcon_Mobile[i]);
            }
        }

        return true;
    }
    public void ShowIcon()
    {
        EzForm iconForm = null;

        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            if (this.m_listIcon_Mobile[i] != null)
            {
                iconForm = FormsManager.Instance.GetForm((G_ID)this.m_listIcon_Mobile[i].ICONWINID);

                if (iconForm != null)
                {
                    // Each form's own IsShowIcon decides whether it is shown or hidden.
                    if (iconForm.IsShowIcon() == true)
                    {
                        iconForm.Show();
                    }
                    else
                    {
                        iconForm.Hide();
                    }
                }
            }
        }
    }
    public void HideIcon()
    {
        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            if (this.m_listIcon_Mobile[i] != null)
            {
                FormsManager.Instance.Hide((G_ID)this.m_listIcon_Mobile[i].ICONWINID);
            }
        }
    }

    /// <summary>
    /// The excepted icon keeps its current visibility rather than being shown.
    /// </summary>
    public void HideIconExcept(G_ID iconWinId)
    {
        for (int i = 0; i < this.m_listIcon_Mobile.Count; i++)
        {
            if (this.m_listIcon_Mobile[i] != null)
            {
                if (this.m_listIcon_Mobile[i].ICONWINID != iconWinId)
                {
                    FormsManager.Instance.Hide((G_ID)this.m_listIcon_Mobile[i].ICONWINID);
                }
            }
        }
    }
}
