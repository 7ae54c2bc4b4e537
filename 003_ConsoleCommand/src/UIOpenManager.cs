/*
 * A singleton holding state used before opening UI. Its one member, created in the private
 * constructor, remembers the last selected tab index for each string key.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIOpenManager : NrTSingleton<UIOpenManager>
{
    // UI 열기전에 사용되는 enum string들을 여기에 등록
    public UIOpenGeneralSelect PUIOPEN_generalselect;

    private UIOpenManager()
    {
        PUIOPEN_generalselect = new UIOpenGeneralSelect();
    }

    public void Clear()
    {
    }
}


public class UIOpenGeneralSelect
{
    Dictionary<string, int> m_DicLastSelected = new Dictionary<string, int>();
    public UIOpenGeneralSelect()
    {
    }

    /// <summary>
    /// Inserts a new key or overwrites an existing one, so the last call wins.
    /// </summary>
    public void SetSelectType(string _openKey, int _tabIdx)
    {
        if (m_DicLastSelected.ContainsKey(_openKey))
            m_DicLastSelected[_openKey] = _tabIdx;
        else
            m_DicLastSelected.Add(_openKey, _tabIdx);
    }

    /// <summary>
    /// Keys never set return 0, the same as tab 0.
    /// </summary>
    public int GetSelectedIdx(string _openKey)
    {
        int nIdx = 0;
        if (m_DicLastSelected.ContainsKey(_openKey))
            nIdx = m_DicLastSelected[_openKey];

        return nIdx;
    }
}
