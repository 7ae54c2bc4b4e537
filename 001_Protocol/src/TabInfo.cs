/*
 * Serializable per-tab record: index, name, uint callback, linked GameObjects and UITabBar button
 * status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class TabInfo
{
    public uint index;

    public  string tabName;

    public  System.Action<uint> callback;

    public List<GameObject> activeGo_List;

    public UITabBar.TabBtnStatus status;
}
