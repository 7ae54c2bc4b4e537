/*
 * Loads one text group named "initialize" from a bundled Resources asset and serves lookups from
 * it alone. LoadTextList_TXT fills the group once. ReLoad clears the flag so the next call loads
 * it again.
 */
using System;
using UnityEngine;
using ValtaNix;
using Object = System.Object;

public class TableTextBeforePatch : NrTSingleton<TableTextBeforePatch>
{
    private bool _isLoaded = false;

    //=====================================================================================
    // 
    //        생성자
    // 
    //=====================================================================================
    private TableTextBeforePatch() { }

    public bool GetLoad
    {
        get { return _isLoaded; }
    }

    /// <summary>
    /// Only resets the flag. Nothing is reloaded until LoadTextList_TXT is called again.
    /// </summary>
    public void ReLoad()
    {
        _isLoaded = false;
    }

    public void LoadTextList_TXT()
    {
        if (_isLoaded)
        {
            return;
        }

        TextAsset textAsset = Resources.Load("Fenbetix/Korea/Mobile/Valdatec/text_initialize") as TextAsset;
        // Registers the group name in the manager and then fills that group from the asset's text.
        NTextManager.Instance.RegistTextGroup("initialize");
        NTextManager.Instance.LoadTextGroupFromContext("initialize", textAsset.text);

        _isLoaded = true;
    }


    /// <summary>
    /// initialize TextGroup에서 지정한 TextKey에 해당하는 row의 text를 찾아 반환한다.
    /// </summary>
    public string GetText(string strTextKey)
    {
        return NTextManager.Instance.GetText("initialize", strTextKey);
    }
}
