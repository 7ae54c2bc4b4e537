/*
 * Holds a list of WAR_GUILD_INFO entries together with an integer count.
 */
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class ResourceInfo
{
    public List<WAR_GUILD_INFO> warInfo = new List<WAR_GUILD_INFO>();
    public int count = 0;
}
