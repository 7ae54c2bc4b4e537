// Stand-in for EZ GUI's panel manager: the object the UI's panels (windows) stand under. It keeps
// its panels, brings one in as the current one (dismissing the others), forgets a panel when told,
// and answers the front-most depth (z) of what stands under it, so that a new window can be put
// in front. Nearer the viewer is a smaller z.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    static UIPanelManager s_Instance;

    readonly List<UIPanelBase> m_Panels = new List<UIPanelBase>();
    UIPanelBase m_Current;

    /// <summary>Whether moving on from the last panel goes past the end (rather than wrapping to the first).</summary>
    public bool advancePastEnd;

    /// <summary>The first manager woken (the UI's own; a toolbar's pages have their own manager too).</summary>
    public static UIPanelManager instance
    {
        get { return s_Instance; }
    }

    public static UIPanelManager Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<UIPanelManager>();
    }

    public UIPanelBase CurrentPanel
    {
        get { return m_Current; }
    }

    public int Count
    {
        get { return m_Panels.Count; }
    }

    public void AddPanel(UIPanelBase panel)
    {
        if (panel != null && !m_Panels.Contains(panel)) m_Panels.Add(panel);
    }

    /// <summary>Forgets the panel of that name (the object stays; its owner destroys it).</summary>
    public void RemovePanel(string name)
    {
        for (int i = m_Panels.Count - 1; i >= 0; i--)
        {
            if (m_Panels[i] == null || m_Panels[i].name == name)
            {
                if (m_Panels[i] == m_Current) m_Current = null;
                m_Panels.RemoveAt(i);
            }
        }
    }

    /// <summary>Shows the panel as the current one and dismisses the others.</summary>
    public void BringIn(UIPanelBase panel)
    {
        AddPanel(panel);
        foreach (UIPanelBase p in m_Panels)
        {
            if (p != null && p != panel) p.Dismiss();
        }
        panel.BringIn();
        m_Current = panel;
    }

    public void BringIn(int index)
    {
        foreach (UIPanelBase p in m_Panels)
        {
            if (p != null && p.index == index)
            {
                BringIn(p);
                return;
            }
        }
    }

    public void BringIn(string name)
    {
        foreach (UIPanelBase p in m_Panels)
        {
            if (p != null && p.name == name)
            {
                BringIn(p);
                return;
            }
        }
    }

    /// <summary>The panel the pointer was last over (set when a control in it takes pointer input).</summary>
    public UIPanelBase MouseOverPanel { get; set; }

    /// <summary>Takes the object out of the manager: a panel on it is forgotten and it no longer stands under the manager.</summary>
    public void RemoveChild(GameObject child)
    {
        if (child == null) return;
        UIPanelBase panel = child.GetComponent<UIPanelBase>();
        if (panel != null)
        {
            m_Panels.Remove(panel);
            if (panel == m_Current) m_Current = null;
            if (panel == MouseOverPanel) MouseOverPanel = null;
        }
        if (child.transform.parent == transform) child.transform.parent = null;
    }

    /// <summary>Whether the panel is the front-most (smallest local z) of the shown objects under the manager.</summary>
    public bool IsTopMost(UIPanelBase panel)
    {
        if (panel == null || !panel.gameObject.activeSelf || panel.transform.parent != transform) return false;
        foreach (Transform child in transform)
        {
            if (child != panel.transform && child.gameObject.activeSelf && child.localPosition.z < panel.transform.localPosition.z) return false;
        }
        return true;
    }

    /// <summary>The smallest (front-most) local z of the shown objects under the manager; 0 when none.</summary>
    public float HighestZValue
    {
        get { return FrontZ(false); }
    }

    /// <summary>The smallest (front-most) local z of all objects under the manager, hidden ones too; 0 when none.</summary>
    public float HighestTopZValue
    {
        get { return FrontZ(true); }
    }

    float FrontZ(bool includeHidden)
    {
        float z = 0f;
        foreach (Transform child in transform)
        {
            if (!includeHidden && !child.gameObject.activeSelf) continue;
            if (child.localPosition.z < z) z = child.localPosition.z;
        }
        return z;
    }

    void Awake()
    {
        if (s_Instance == null) s_Instance = this;
    }

    void OnDestroy()
    {
        if (s_Instance == this) s_Instance = null;
    }
}
