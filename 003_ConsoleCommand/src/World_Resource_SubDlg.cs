/*
 * Manages a world-map marker for one resource unit, built from a prefab placed under the world
 * main dialog. Create instantiates and binds the widgets, then records the unit id. UseOn and
 * UseOff show or hide the marker and keep the in-use flag that IsUse exposes. UseOff also clears
 * the already-exist flag and releases every effect registered through AddEffect, so the same
 * instance can be shown again without stale effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GAME;
using Protocol.Plugin.Define;

public class World_Resource_SubDlg
{
	public UITexture DT_World_Resource_Base;
	public UISprite DT_ResourceName;
	public UILabel La_ResourceName;
	public UITexture DT_Resource;
	public UITextButton BT_Resource;
	public UILabel m_laUserName;
	public UILabel m_laGuildName;
	public UISprite m_dtUserName;
	public UISprite m_dtTaken;
	
	public DataBindContext dataBindContext;
	public GameObject goDlg;
	public UIWidget rootContainer;
	
	/// <summary>
	/// This flag changes only in UseOn and UseOff.
	/// </summary>
	bool bUse = false;
	public bool IsUse{get{return bUse;}}

    /// <summary>
    /// Holds -1 until Create assigns the real unit id.
    /// </summary>
    public long unitId = -1;
	/// <summary>
	/// Set by SetIsAlreadyExist and cleared by UseOff.
	/// </summary>
	public bool bIsAlreadyExist = false;
    public List<BaseEffect> effectList = new List<BaseEffect>();

	public void UseOn()
	{
		bUse = true;
		DT_World_Resource_Base.gameObject.SetActive(true);
		DT_ResourceName.gameObject.SetActive(true);
		La_ResourceName.gameObject.SetActive(true);
		DT_Resource.gameObject.SetActive(true);
		BT_Resource.gameObject.SetActive(true);
        // UseOn leaves the user-name backdrop and the taken sprite alone; only UserName_Visible
        // switches those.
        m_laUserName.gameObject.SetActive(true);
        m_laGuildName.gameObject.SetActive(true);
	}
	
	public void UseOff()
	{
		bUse = false;
		bIsAlreadyExist = false;
		DT_World_Resource_Base.gameObject.SetActive(false);
		DT_ResourceName.gameObject.SetActive(false);
		La_ResourceName.gameObject.SetActive(false);
		DT_Resource.gameObject.SetActive(false);
		BT_Resource.gameObject.SetActive(false);
        m_laUserName.gameObject.SetActive(false);
        m_laGuildName.gameObject.SetActive(false);

        // Each non-null effect is removed from BaseEffectManager by its instant-effect key. The
        // list is then cleared so that the next use starts empty.
        for (int i = 0; i < effectList.Count; ++i)
        {
            if (null != effectList[i])
            {
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
            }
        }

        effectList.Clear();
	}
    
    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }
    
	public void UserName_Visible(bool a_bShow)
	{
 		m_laUserName.gameObject.SetActive(a_bShow);
        m_laGuildName.gameObject.SetActive(a_bShow);
		m_dtUserName.gameObject.SetActive(a_bShow);
		m_dtTaken.gameObject.SetActive(a_bShow);
	}

	public void UserName_PositionZ(float z)
	{
		
	}
	
	public void CreateControl()
	{
		string strControlName = "World/DLG_World_Resource_mobile";
		
		// Loads the prefab from UI/World/DLG_World_Resource_mobile. The world main dialog must
		// already exist, because its result is dereferenced without a check.
		GameObject goControl = Resources.Load(string.Format("UI/{0}", strControlName)) as GameObject;
		goDlg = UnityEngine.Object.Instantiate(goControl, Vector3.zero, Quaternion.identity) as GameObject;
		World_Main_Dlg worldMain_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		// Passing false keeps the prefab's local values, so the marker sits relative to the world
		// main dialog.
		goDlg.transform.SetParent(worldMain_dlg.transform, false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		rootContainer = goDlg.GetComponent<UIWidget>();    

		DT_World_Resource_Base = dataBindContext.Get<UITexture>("DT_World_Resource_Base");
		
		// Offsets the base texture inside the marker root, while SetPos moves the root itself.
		DT_World_Resource_Base.transform.localPosition = new Vector3(-100, 100);
		
		DT_Resource = dataBindContext.Get<UITexture>("DT_Resource");
		DT_ResourceName = dataBindContext.Get<UISprite>("DT_ResourceName");
		La_ResourceName = dataBindContext.Get<UILabel>("La_ResourceName");
		BT_Resource = dataBindContext.Get<UITextButton>("BT_Resource");
		
		m_dtUserName = dataBindContext.Get<UISprite>("DT_UserName");
		m_laUserName = dataBindContext.Get<UILabel>("La_UserName");
		m_laGuildName = dataBindContext.Get<UILabel>("La_GuildName");
		m_dtTaken = dataBindContext.Get<UISprite>("DrawTexture_Taken");
	}
	
	public void SetPos(Vector2 _pos)
	{
		// Only x and y are used and z becomes 0, relative to the world main dialog.
		rootContainer.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}
	
	public void SetPosZ(float _z)
	{
	}
	
	public static World_Resource_SubDlg Create(long unitID)
	{
		World_Resource_SubDlg subDlg = new World_Resource_SubDlg();
		// The controls are built first, then the id is stored, so a returned marker always has its
		// widgets bound.
		subDlg.CreateControl();
        subDlg.unitId = unitID;
		return subDlg;
	}

    public void AddEffect(BaseEffect effect)
    {
        // Null effects are ignored, which is why UseOff still checks each entry for null.
        if (null != effect)
            effectList.Add(effect);
    }
}
