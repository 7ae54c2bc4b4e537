/*
 * Manages one link effect per party member, keyed by name. SetParty_LinkEffect registers a member
 * and its target position, and loads the shared link prefab from a bundle when it is not yet
 * present. AttachEffect instantiates that prefab under a dummy parented to the member's character
 * model. Update_Party_Link runs repeatedly, easing each dummy's look-at point from its old
 * position toward the latest one, and prunes attached entries whose effect object is gone. The
 * prefab field is shared by all entries, so once it is loaded, later members attach without
 * downloading.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPartyLinkEffect : NrTSingleton<CPartyLinkEffect> {
    private const string m_strfileDirectoryPath = "EffectUnit/";
    /// <summary>
    /// Local offsets of the effect under its dummy: z 3.0 while the character is riding and 1.5
    /// otherwise.
    /// </summary>
    public static Vector3 RideStateValues = new Vector3(0,0,3.0f);
    public static Vector3 NormalStateValues = new Vector3(0,0, 1.5f);
    private Dictionary<string, CPartyPosition> m_dicPartyLink;
    private GameObject m_gobjPrePartyLink;
    /// <summary>
    /// Scratch list of keys to remove. It is filled while the dictionary is enumerated and applied
    /// afterwards, because a Dictionary cannot be modified during a foreach.
    /// </summary>
    private List<string> _PartyDelete;

    private CPartyLinkEffect() 
	{ 
        m_dicPartyLink = new Dictionary<string, CPartyPosition>();
        m_gobjPrePartyLink = null;
        _PartyDelete = new List<string>();
    }
    ~CPartyLinkEffect() { }

    public void Clear()
    {
    }

    public void SetParty_LinkEffect(string Name, long _CID ,Vector3 _Position, bool bBattle)
    {
        // A zero position counts as "no position" and is ignored, which is the same test
        // Update_Party_Link uses to skip entries.
        if(Vector3.zero == _Position)
        {
            return;
        }

        if (m_dicPartyLink.ContainsKey(Name) == false)
        {
            TsLog.Log("SetParty_LinkEffect KeyName : " + Name);

            CPartyPosition _PartyPosition = new CPartyPosition();
            _PartyPosition.SetPosition(_Position);
            _PartyPosition.m_Name = Name;
            _PartyPosition.m_CID = _CID;
            _PartyPosition.m_bBattle = bBattle;

            // The entry is added before any download is requested. A second call with the same
            // name while the download is pending only updates the position and does not start
            // another download.
            m_dicPartyLink.Add(Name, _PartyPosition);

            if (m_gobjPrePartyLink)
            {
                AttachEffect(_PartyPosition);
            }
            else
            {
                // Each member added before the prefab arrives requests its own download with
                // itself as the callback state, so its own callback attaches it.
                RequestDownload(_OnDownloaded, _PartyPosition);
            }
        }
        else
        {
            CPartyPosition _PartyPosition = m_dicPartyLink[Name];
            // For known names only the target position changes, and Update_Party_Link does the
            // easing toward it.
            _PartyPosition.SetPosition(_Position);
        }
    }

    public void Update_Party_Link()
    {
        foreach (CPartyPosition _PartyPosition in m_dicPartyLink.Values)
        {
            if (_PartyPosition.m_propVecPosition == Vector3.zero)
                continue;

            // Throttles each entry to one refresh per 0.01 seconds of game time. A refresh time of
            // 0 means the entry was never refreshed, so its first pass always proceeds.
            if (_PartyPosition.m_sgRefreshTime > 0f && Time.time - _PartyPosition.m_sgRefreshTime < 0.01f)
                continue;
                
            if (null != _PartyPosition.m_gobjPartyLink)
            {
                // Skips the entry once the eased point has reached the target and the dummy has
                // not moved since the last re-aim.
                if (_PartyPosition.m_propVecPosition.Equals(_PartyPosition.m_CurrentVecPosition)
                    && _PartyPosition.m_effectDummy.transform.position.Equals(_PartyPosition.m_OldEffectDummyPosition))
                    continue;

                // The factor grows by elapsed seconds, so the ease from old to new position takes
                // about one second. Mathf.Lerp clamps the factor at 1. For example, at 60 fps each
                // frame adds about 0.0167.
                _PartyPosition.Current_Fade_TickCount += Time.deltaTime / 1.0f;

                _PartyPosition.m_CurrentVecPosition.x = Mathf.Lerp(_PartyPosition.m_VecOldPosition.x, _PartyPosition.m_propVecPosition.x, _PartyPosition.Current_Fade_TickCount);
                _PartyPosition.m_CurrentVecPosition.y = Mathf.Lerp(_PartyPosition.m_VecOldPosition.y, _PartyPosition.m_propVecPosition.y, _PartyPosition.Current_Fade_TickCount);
                _PartyPosition.m_CurrentVecPosition.z = Mathf.Lerp(_PartyPosition.m_VecOldPosition.z, _PartyPosition.m_propVecPosition.z, _PartyPosition.Current_Fade_TickCount);

                // Turning the dummy toward the eased point swings the effect parented under it.
                // The dummy's world position is recorded so that a move of the character triggers
                // a re-aim.
                NrUtil.SetLookAt(_PartyPosition.m_effectDummy, _PartyPosition.m_CurrentVecPosition);
                _PartyPosition.m_OldEffectDummyPosition = _PartyPosition.m_effectDummy.transform.position;
                _PartyPosition.m_sgRefreshTime = Time.time;
            }
            else
            {
                // Entries with no effect object are queued here, including entries still waiting
                // for their download or for a character.
                _PartyDelete.Add(_PartyPosition.m_Name);
            }
        }

        if (_PartyDelete.Count > 0)
        {
            foreach (string DeleteKey in _PartyDelete)
            {
                // Only entries that were once attached are removed, so entries still waiting on
                // the download survive the prune.
                if (m_dicPartyLink[DeleteKey].IsAssetDownloaded == true)
                    m_dicPartyLink.Remove(DeleteKey);
            }
            _PartyDelete.Clear();
        }
    }

    /// <summary>
    /// Loads the shared prefab with no member as state, so its completion stores the prefab but
    /// attaches no effect.
    /// </summary>
    void  _BundleDataLoad()
	{
		string fileName = "ef_party_line".ToLower();
		
		TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/" + m_strfileDirectoryPath + fileName + TsBundle.Option.extAsset);
		wItem.SetItemType (TsBundle.ItemType.Effect);
		wItem.SetCallback(_OnCompleteDownload, null);
		TsImmortal.bundleService.RequestDownloadCoroutine(wItem, default(TsBundle.DownGroup), true);		
	}	
	
	void _OnCompleteDownload( TsBundle.IDownloadedItem wItem, object obj)
	{
		if( null ==wItem.mainAsset)
		{
			TsLog.LogWarning( "wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}
		
		if( wItem.mainAsset is GameObject)
		{
            m_gobjPrePartyLink = wItem.mainAsset as GameObject;
            wItem.unloadImmediate = true;
		}
	}

    public void PartyLink_Delete(string name)
    {
        if (m_dicPartyLink.ContainsKey(name) == true)
        {
            // Both the effect and its dummy are destroyed, because the dummy hangs under the
            // character's model and would otherwise stay in the scene.
            Object.Destroy(m_dicPartyLink[name].m_gobjPartyLink);
            Object.Destroy(m_dicPartyLink[name].m_effectDummy);

            m_dicPartyLink.Remove(name);
        }
    }

    public void PartLink_DeleteAll()
    {
        // Removes every entry without calling Destroy, unlike PartyLink_Delete.
        m_dicPartyLink.Clear();

        TsLog.LogWarning("PartLink_DeleteAll ");
    }

    void AttachEffect(CPartyPosition _PartyPosition)
    {
        NrCharBase Char = null;

        // In battle the ID is looked up as a character unique, narrowed to short; outside battle
        // it is looked up as a CID. A missing character leaves IsAssetDownloaded false, so the
        // entry is kept.
        if (_PartyPosition.m_bBattle)
        {
            Char = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique((short)_PartyPosition.m_CID);
        }
        else
        {
            Char = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(_PartyPosition.m_CID);
        }
        if (Char == null) return;


        _PartyPosition.m_gobjPartyLink = (GameObject)Object.Instantiate(m_gobjPrePartyLink, Vector3.zero, Quaternion.identity);

        _PartyPosition.m_effectDummy = new GameObject("@PartyLinkDummy");
        if (null == _PartyPosition.m_effectDummy) return;

        // The dummy follows the character's base object, and the effect sits under the dummy, so
        // turning the dummy swings the effect around the character.
        _PartyPosition.m_effectDummy.transform.parent = Char.Get3DGraphicData().GetBaseObject().transform;

        _PartyPosition.m_gobjPartyLink.transform.parent = _PartyPosition.m_effectDummy.transform;

        _PartyPosition.m_effectDummy.transform.localPosition = Vector3.zero;
        _PartyPosition.m_gobjPartyLink.transform.localPosition = Vector3.zero;

        // If the graphic data is not a Nr3DCharActor, the method returns with the effect at the
        // dummy origin and IsAssetDownloaded still false.
        Nr3DCharActor Character = Char.Get3DGraphicData() as Nr3DCharActor;
        if(Character == null)
        {
            TsLog.LogWarning("DevComment2011/11/18/ : {0} ", Character);
            return;
        }

        if(Character.IsRideState() == true)
            _PartyPosition.m_gobjPartyLink.transform.localPosition = RideStateValues;
        else
            _PartyPosition.m_gobjPartyLink.transform.localPosition = NormalStateValues;

        _PartyPosition.IsAssetDownloaded = true;
        // Writes the same instance back under its name, where SetParty_LinkEffect has already
        // stored it.
        m_dicPartyLink[_PartyPosition.m_Name] = _PartyPosition;

        // The new effect starts with the character's current visibility, so a hidden character
        // gets a hidden link.
        bool bVisible = NrUtil.IsVisibleStateChar(Char.Get3DGraphicData().GetBaseObject().transform);
        NrUtil.ShowHideRecursively(_PartyPosition.m_effectDummy.transform, bVisible);
    }

    private void _OnDownloaded(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (null == obj)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : obj");
            return;
        }

        CPartyPosition generalInfo = obj as CPartyPosition;
        if (null == generalInfo)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : null == generalInfo");
        }

        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        if (wItem.mainAsset is GameObject)
        {
            m_gobjPrePartyLink = wItem.mainAsset as GameObject;
            wItem.unloadImmediate = true;
        }

        // Once the shared prefab is stored, the member passed as callback state gets its effect
        // attached.
        AttachEffect(generalInfo);
    }

    public void RequestDownload(TsBundle.PostProcPerItem callbackDelegate, object obj)
    {
        
        // The file name is a fixed literal, giving BUNDLE/EffectUnit/ followed by that name and
        // the bundle extension.
        string fileName = "ef_party_line".ToLower();

        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/" + m_strfileDirectoryPath + fileName + TsBundle.Option.extAsset);
        wItem.SetItemType(TsBundle.ItemType.Effect);
        wItem.SetCallback(callbackDelegate, obj);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    /// <summary>
    /// Re-aims every attached effect at its current eased point, with no throttle and no easing
    /// step.
    /// </summary>
    public void Update_Party_LinkForce()
    {
        foreach (CPartyPosition _PartyPosition in m_dicPartyLink.Values)
        {
            if(null != _PartyPosition.m_gobjPartyLink)
            {
                NrUtil.SetLookAt(_PartyPosition.m_effectDummy, _PartyPosition.m_CurrentVecPosition);
                _PartyPosition.m_OldEffectDummyPosition = _PartyPosition.m_effectDummy.transform.position;
            }
        }
    }
}
