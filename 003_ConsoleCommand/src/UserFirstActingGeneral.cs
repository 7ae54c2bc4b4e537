/*
 * Maps building IDs to general IDs in two separate tables. Add fills the first and GetGeneralID
 * reads it; Add2 and GetGeneralID2 do the same for the second. Adding an existing building ID
 * replaces its general.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStructType;
using Protocol.Plugin.Define;
using GAME;

public class UserFirstActingGeneral
{
	Dictionary<long, long> buildingDic = new Dictionary<long, long>();
    Dictionary<long, long> buildingDic2 = new Dictionary<long, long>();
	
    public UserFirstActingGeneral()
    {

    }

    public void Clear()
    {
		buildingDic.Clear();
    }

    public void Add(long buildingID, long generalID)
    {
        buildingDic[buildingID] = generalID;
    }


    public void Add2(long buildingID, long generalID2)
    {
        buildingDic2[buildingID] = generalID2;
    }

    
    /// <summary>
    /// 0 doubles as the "not found" result for an unknown building.
    /// </summary>
    public long GetGeneralID(long buildingID)
    {
        if (this.buildingDic.ContainsKey(buildingID))
        {
            return buildingDic[buildingID];
        }

        return 0;
    }

    public long GetGeneralID2(long buildingID)
    {
        if (this.buildingDic2.ContainsKey(buildingID))
        {
            return buildingDic2[buildingID];
        }

        return 0;
    }
}
