/*
 * Stores dungeon section records by dungeon id and then section id. It also holds military hunt
 * rewards keyed by their sort value, and per-section limit records. One lazily created shared
 * instance serves them. Limit records must be set before sections are added, because AddData skips
 * any section pair that already has a limit record. Field lookups return a fixed default when the
 * dungeon or section is absent. Minimap requests download a single bundle, and the download
 * callback loads the texture named by the section's MINIMAP_PATH and hands it to the caller's
 * delegate.
 */
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityForms;

public class DUNGEON_SECTION_Manager
{
    public delegate void OnDownloadedMiniMaptexture(Texture2D texture2D);
    /// <summary>
    /// Created on the first Get_Instance call; objects built with the public constructor are
    /// separate and are not stored here.
    /// </summary>
    static DUNGEON_SECTION_Manager s_cInstance = null;
    // { key = short(DUNGEON_ID), value = { key = byte(SECTION_ID), value = DUNGEON_SECTION }}
    private SortedDictionary<short, SortedDictionary<byte, DUNGEON_SECTION>>  m_maCollection = null;
    /// <summary>
    /// Keyed by military_sort; AddMilitaryHuntData fills it and only stores records whose
    /// military_action is above zero.
    /// </summary>
    private SortedDictionary<int, MILITARYHUNT_REWARD> m_maMilitaryMap = new SortedDictionary<int , MILITARYHUNT_REWARD>();
	/// <summary>
	/// Dungeon id, then section id, to limit record; a pair present here is refused by AddData.
	/// </summary>
	private SortedDictionary<short, SortedDictionary<byte, LIMITINFO_MAP>> m_dicLimit = new SortedDictionary<short, SortedDictionary<byte, LIMITINFO_MAP>>();
    //------------------------------ 인스턴스 ------------------------------------------------------
    public DUNGEON_SECTION_Manager()
    {
        m_maCollection = new SortedDictionary<short, SortedDictionary<byte, DUNGEON_SECTION>>();
        m_maMilitaryMap = new SortedDictionary<int, MILITARYHUNT_REWARD>();

        // All three maps start empty here, so a new instance holds no data until the Add and Set
        // methods are called.
        this.Clear();
    }
   

    /// <summary>
    /// The getters hand out these same dictionary objects, so anyone holding one sees it emptied
    /// too.
    /// </summary>
    public void Clear()
    {
        m_maCollection.Clear();
        m_maMilitaryMap.Clear();
        m_dicLimit.Clear();
    }
     public static DUNGEON_SECTION_Manager Get_Instance()
    {
        if (s_cInstance == null)
        {
            s_cInstance = new DUNGEON_SECTION_Manager();
        }
        return s_cInstance;
    }


    /// <summary>
    /// Returns the live dictionary rather than a copy; edits made through it change what every
    /// lookup here returns.
    /// </summary>
    public SortedDictionary<short, SortedDictionary<byte, DUNGEON_SECTION>> Get_Collection()
    {
        return m_maCollection;
    }

    public SortedDictionary<int, MILITARYHUNT_REWARD> Get_MilitaryMap()
    {
        return m_maMilitaryMap;
    }

    /// <summary>
    /// Returns null when no reward has this sort key.
    /// </summary>
    public MILITARYHUNT_REWARD Get_MilitaryMap(int key)
    {
        if (m_maMilitaryMap.ContainsKey(key))
        {
            return m_maMilitaryMap[key];
        }

        return null;
    }
    /// <summary>
    /// Scans the rewards in ascending sort-key order and returns the first one matching both ids.
    /// If several rewards share a section, the one with the smallest military_sort is returned;
    /// null is returned when none match.
    /// </summary>
    public MILITARYHUNT_REWARD Get_MilitaryMap(short dun_id, byte sec_id)
    {
        foreach (var iter  in  m_maMilitaryMap.Keys)
        {
            var value = m_maMilitaryMap[iter];
            if (value == null)
                continue;
            if (value.dun_id == dun_id && value.sec_id == sec_id)
            {

                return value;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the dungeon's live section map, or null when the dungeon has no stored sections.
    /// </summary>
    public SortedDictionary<byte, DUNGEON_SECTION> Get_Value(short a_shDungeonID)
    {
        if (m_maCollection.ContainsKey(a_shDungeonID))
        {
            return m_maCollection[a_shDungeonID];
        }

        return null;
    }

	/// <summary>
	/// Counts dungeons, not sections; a dungeon with three sections adds one.
	/// </summary>
	public int Get_Count()
	{
		return m_maCollection.Count;
	}

    /// <summary>
    /// Returns null if either the dungeon or the section is missing.
    /// </summary>
    public DUNGEON_SECTION Get_Value(short a_shDungeonID, byte a_bySectionID)
    {
        if (m_maCollection.ContainsKey(a_shDungeonID) &&
            m_maCollection[a_shDungeonID].ContainsKey(a_bySectionID))
        {
            return m_maCollection[a_shDungeonID][a_bySectionID];
        }

        return null;
    }

	/// <summary>
	/// Lazy iterator that yields sections by ascending dungeon id and then section id; changing the
	/// collection while it is enumerated makes the SortedDictionary enumerator throw.
	/// </summary>
	public IEnumerable Get_IEnumerable_Value()
	{
		foreach (KeyValuePair<short, SortedDictionary<byte, DUNGEON_SECTION>> secIDPair in m_maCollection)
		{
			foreach(KeyValuePair<byte, DUNGEON_SECTION> sectionPair in secIDPair.Value)
			{
				yield return sectionPair.Value;
			}
		}
	}
    /// <summary>
    /// The ids and callback travel to the download callback as its state object. The same 512-wide
    /// bundle is requested for every section, and the texture inside it is picked later from the
    /// section's path. The delegate runs only if that texture is found.
    /// </summary>
    public void RequestMiniMap(short a_shDungeonID, byte a_bySectionID, OnDownloadedMiniMaptexture onEvent)
    {
        _RequestData reqData = new _RequestData();
        reqData.dungeonID = a_shDungeonID;
        reqData.sectionID = a_bySectionID;
        reqData.onEvent = onEvent;

        // width:512 height:640 요청
        TsBundle.WWWItem wwwItem = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/MiniMap/CityMiniMap_512.assetbundle", null);
        wwwItem.SetItemType(TsBundle.ItemType.USER_ASSETB);
        wwwItem.SetLoadAll(false);
        wwwItem.SetCallback(OnDownloadMiniMap, reqData);

        TsImmortal.bundleService.RequestDownloadCoroutine(wwwItem, TsBundle.DownGroup.RUNTIME, true);
    }

    /// <summary>
    /// If the bundle cannot be accessed or the state is not a _RequestData, it returns without
    /// calling the delegate and without logging.
    /// </summary>
    void OnDownloadMiniMap(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (!wItem.canAccessAssetBundle) return;

        var reqData = obj as _RequestData;
        if (reqData == null) return;

        OnMiniMapProc(reqData, wItem);
    }

    /// <summary>
    /// Logs a warning whenever no Texture2D reaches the delegate: the section is unknown, the
    /// bundle lacks the named asset, or the asset is not a texture.
    /// </summary>
    void OnMiniMapProc(_RequestData reqData, TsBundle.IDownloadedItem wItem)
    {
        bool bContain = false;

        if (m_maCollection.ContainsKey(reqData.dungeonID) &&
            m_maCollection[reqData.dungeonID].ContainsKey(reqData.sectionID))
        {
            string path = m_maCollection[reqData.dungeonID][reqData.sectionID].MINIMAP_PATH;
			// The asset name is the second '/'-separated segment: "MiniMap/dun_01" gives "dun_01",
			// and "a/b/c" gives "b". A path with no '/' makes temp[1] throw
			// IndexOutOfRangeException.
			string[] temp = path.Split('/');
			path = temp[1];
            if (wItem.safeBundle.Contains(path)) 
            {
                var asset = wItem.safeBundle.LoadAsset(path) as Texture2D;

                if (asset != null)
                {
                    reqData.onEvent(asset);
                    bContain = true;
                }
            }
        }

        if (!bContain)
        {
            TsLog.LogWarning("MiniMap is null.");
        }
    }


    /// <summary>
    /// Uses the same second-segment rule as the download callback, and falls back to
    /// "minimap_empty" when the section is unknown.
    /// </summary>
    public string GetMiniMapName(short shDungeonID, byte bySectionID)
    {
        string strTexName = "minimap_empty";

        if (m_maCollection.ContainsKey(shDungeonID) &&
            m_maCollection[shDungeonID].ContainsKey(bySectionID))
        {
            string path = m_maCollection[shDungeonID][bySectionID].MINIMAP_PATH;
			string[] temp = path.Split('/');
			strTexName = temp[1];

        }

        return strTexName;
    }


    /// <summary>
    /// Returns 100 when the section is unknown.
    /// </summary>
    public byte GetMinimapViewRate(short a_shDungeonID, byte a_bySectionID)
    {
        byte byViewRate = 100;

        if (m_maCollection.ContainsKey(a_shDungeonID) &&
            m_maCollection[a_shDungeonID].ContainsKey(a_bySectionID))
        {
            byViewRate = m_maCollection[a_shDungeonID][a_bySectionID].MINIMAP_VIEW_RATE;
        }

        return byViewRate;
    }

    /// <summary>
    /// Returns 0 when the section is unknown.
    /// </summary>
    public short GetDungeonSize(short a_shDungeonID, byte a_bySectionID)
    {
        short shSize = 0;

        if (m_maCollection.ContainsKey(a_shDungeonID) &&
            m_maCollection[a_shDungeonID].ContainsKey(a_bySectionID))
        {
            shSize = m_maCollection[a_shDungeonID][a_bySectionID].DUN_SIZE;
        }

        return shSize;
    }

    /// <summary>
    /// Returns 0 when the section is unknown.
    /// </summary>
    public byte GetOxType(short a_shDungeonID, byte a_bySectionID)
    {
        byte byType = 0;

        if (m_maCollection.ContainsKey(a_shDungeonID) &&
            m_maCollection[a_shDungeonID].ContainsKey(a_bySectionID))
        {
            byType = m_maCollection[a_shDungeonID][a_bySectionID].OX_TYPE;
        }

        return byType;
    }

    /// <summary>
    /// Only difficulties 0 through 4 index MON_LEVEL. For example, difficulty 2 returns
    /// MON_LEVEL[2], while difficulty 5 or an unknown section returns 0.
    /// </summary>
    public int GetMonsterLevel(short a_shDungeonID, byte a_bySectionID, byte a_byDifficulty)
    {
        int nLevel = 0;

        if (m_maCollection.ContainsKey(a_shDungeonID) &&
            m_maCollection[a_shDungeonID].ContainsKey(a_bySectionID))
        {
            if (0 <= a_byDifficulty && a_byDifficulty < 5)
            {
                nLevel = m_maCollection[a_shDungeonID][a_bySectionID].MON_LEVEL[a_byDifficulty];
            }
        }

        return nLevel;
    }

    /// <summary>
    /// The limit check must come first. For each dungeon and section pair, the first record kept
    /// wins, and later duplicates are dropped without any log or alert.
    /// </summary>
    public void AddData(DUNGEON_SECTION data)
    {
		if (GetLimitData(data.DUN_ID, data.SEC_ID) != null)
		{
			TsLog.Log("DUNGEON_SECTION LIMIT SKIP [dun_ID:" + data.DUN_ID + "], [sec_ID:" + data.SEC_ID + "]");
			return;
		}

        // A dungeon's inner map is created when its first section arrives.
        if (false == m_maCollection.ContainsKey(data.DUN_ID))
        {
            m_maCollection.Add(data.DUN_ID, new SortedDictionary<byte, DUNGEON_SECTION>());
        }

        SortedDictionary<byte, DUNGEON_SECTION> dicSectonInfo = m_maCollection[data.DUN_ID];

        if (false == dicSectonInfo.ContainsKey(data.SEC_ID))
        {
            dicSectonInfo.Add(data.SEC_ID, data);
        }
    }

    /// <summary>
    /// Records with military_action of zero or less are ignored. A repeated military_sort keeps the
    /// first record and raises an on-screen alert showing the dungeon id and sort value.
    /// </summary>
    public void AddMilitaryHuntData(MILITARYHUNT_REWARD data)
    {
        if (data.military_action > 0)
        {
            if (!m_maMilitaryMap.ContainsKey(data.military_sort))
            {
                m_maMilitaryMap.Add(data.military_sort, data);
            }
            else
            {
                string strCaption = string.Format("militaryhunt_reward 중복된 데이타 DunID = {0} MILITARY_SORT = {1}"
                    , data.dun_id.ToString(), data.military_sort.ToString());

                NrTSingleton<FormsManager>.Instance.iCreater.NrMainSystem_Alert(strCaption);          
            }
        }
    }

	/// <summary>
	/// For an unknown section it returns the ids as text with no separator before the section part.
	/// For example, dungeon 3 and section 1 give "sDungeonID = 3bySectionID1".
	/// </summary>
	public string GetSectionName(short sDungeonID,byte bySectionID)
	{
		DUNGEON_SECTION section = this.Get_Value(sDungeonID, bySectionID);
		if (section == null)
			return "sDungeonID = " + sDungeonID.ToString() + "bySectionID" + bySectionID.ToString();

		string sectionName = NrTSingleton<TableText>.Instance.GetText(section.LANG_TYPE, section.LANG_IDX);
		return sectionName;
	}

	/// <summary>
	/// The inner Add throws ArgumentException when the same dungeon and section pair is set twice.
	/// Call this before AddData so that AddData can exclude the pair.
	/// </summary>
	public void SetLimitData(LIMITINFO_MAP kData)
	{
		if (!m_dicLimit.ContainsKey(kData.DungeonID))
		{
			m_dicLimit.Add(kData.DungeonID, new SortedDictionary<byte, LIMITINFO_MAP>());
		}

		SortedDictionary<byte, LIMITINFO_MAP> dicSectionInfo = m_dicLimit[kData.DungeonID];
		dicSectionInfo.Add(kData.SectionID, kData);
	}

	/// <summary>
	/// Returns null when no limit is set for the pair.
	/// </summary>
	public LIMITINFO_MAP GetLimitData(short DungeonID, byte SectionID)
	{
		if (m_dicLimit.ContainsKey(DungeonID) && m_dicLimit[DungeonID].ContainsKey(SectionID) )
		{
			return m_dicLimit[DungeonID][SectionID];
		}

		return null;
	}

    /// <summary>
    /// Returns the section's UseMobile value, or 0 for an unknown section, including one that
    /// AddData skipped because of a limit.
    /// </summary>
    public byte CanMobile(short DungeonID, byte SectionID)
    {
        DUNGEON_SECTION kData = Get_Value(DungeonID, SectionID);
        if (kData != null)
            return kData.UseMobile;

        return 0;
    }
    
    #region Private Methods
    /// <summary>
    /// Carries the ids and callback through the bundle download as the untyped callback state.
    /// </summary>
    private class _RequestData
    {
        public short dungeonID;
        public byte sectionID;
        public OnDownloadedMiniMaptexture onEvent;
    }
    #endregion
}
