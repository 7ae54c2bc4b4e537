using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// Sits on the panel manager's object (always active) and runs, every frame, the windows of all
    /// live panels: a hidden window's panel is inactive, yet a window with AlwaysUpdate must go on.
    /// </summary>
    public class EzFormDriver : MonoBehaviour
    {
        private readonly List<EzFormPanel> m_Panels = new List<EzFormPanel>();

        void Update()
        {
            m_Panels.Clear();
            m_Panels.AddRange(EzFormPanel.s_Live);
            foreach (EzFormPanel panel in m_Panels)
            {
                if (panel != null && panel.form != null)
                {
                    panel.form.PanelUpdate();
                }
            }
        }

        void OnGUI()
        {
            m_Panels.Clear();
            m_Panels.AddRange(EzFormPanel.s_Live);
            foreach (EzFormPanel panel in m_Panels)
            {
                if (panel != null && panel.form != null)
                {
                    panel.form.PanelOnGUI();
                }
            }
        }
    }
}
