/*
 * Displays another player's castle marker on the world map: a base texture with a castle image and
 * button, a guild name and flag, a level badge, and name labels in a plain and a job variant.
 * Create instantiates the prefab under the world main dialog and binds each control. It also
 * reparents each control under DT_World_User_Base. UseOn and UseOff toggle the controls and the
 * in-use flag. While hidden, UseOff also releases every effect added through AddEffect.
 * SetUserName only works after UseOn, because it returns early while bUse is false. It then
 * chooses which name variant and job decorations are visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class World_MainUser_SubDlg
{
	public bool IsUse
	{
		get
		{
			return bUse;
		}
	}
	
	/// <summary>
	/// Activates both the plain and the job name controls; a later SetUserName call hides whichever
	/// one does not apply. DT_MG, La_MG and DT_BuffIcon are not touched here.
	/// </summary>
	public void UseOn()
	{
		bUse = true;
		
		DT_World_User_Base.gameObject.SetActive(true);
		La_GuildName.gameObject.SetActive(true);
		DT_Castle.gameObject.SetActive(true);
		BT_Castle.gameObject.SetActive(true);
		DT_Icon.gameObject.SetActive(true);
		DT_LvPanel.gameObject.SetActive(true);
		DT_LvC.gameObject.SetActive(true);
		DT_LvL.gameObject.SetActive(true);
		DT_LvR.gameObject.SetActive(true);
		DT_GuildFlag.gameObject.SetActive(true);
		DT_UserName.gameObject.SetActive(true);
		DT_UserName_MG.gameObject.SetActive(true);
		La_UserName.gameObject.SetActive(true);
		La_UserName_MG.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Besides hiding the controls, removes each non-null effect from BaseEffectManager by its
	/// instant-effect key and then clears the list, so effects are not kept across reuse.
	/// </summary>
	public void UseOff()
	{
		bUse = false;
		
		DT_World_User_Base.gameObject.SetActive(false);
		DT_UserName.gameObject.SetActive(false);
		DT_UserName_MG.gameObject.SetActive(false);
		La_UserName.gameObject.SetActive(false);
		La_UserName_MG.gameObject.SetActive(false);
		La_GuildName.gameObject.SetActive(false);
		DT_Castle.gameObject.SetActive(false);
		BT_Castle.gameObject.SetActive(false);
		DT_Icon.gameObject.SetActive(false);
		DT_LvPanel.gameObject.SetActive(false);
		DT_LvC.gameObject.SetActive(false);
		DT_LvL.gameObject.SetActive(false);
		DT_LvR.gameObject.SetActive(false);
		DT_GuildFlag.gameObject.SetActive(false);

		for (int loop = 0; loop < effectList.Count; ++loop)
		{
			if (effectList[loop] != null) {
				
				BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[loop].GetInstantEffectKey());
			}
		}
		
		effectList.Clear();
	}
	
	public UITexture DT_World_User_Base;
	UISprite DT_UserName;
	UISprite DT_UserName_MG;
	UISprite DT_MG;
	UILabel La_UserName;
	UILabel La_UserName_MG;
	UILabel La_MG;
	public UILabel La_GuildName;
	public UITexture DT_Castle;
	public UITextButton BT_Castle;
	public UISprite DT_Icon;
	public UISprite DT_LvPanel;
	public UITexture DT_LvC;
	public UITexture DT_LvL;
	public UITexture DT_LvR;
	public UITexture DT_GuildFlag;
	public UITexture DT_BuffIcon;
	
	/// <summary>
	/// Set by UseOn and cleared by UseOff; SetUserName does nothing while it is false.
	/// </summary>
	bool bUse = false;
	
	/// <summary>
	/// Filled by AddEffect, which skips null entries; emptied by UseOff.
	/// </summary>
	public List<BaseEffect> effectList = new List<BaseEffect>();
	
	public DataBindContext	dataBindContext = null;
	public GameObject		goDlg = null;
	public UIWidget			widget;
	
	/// <summary>
	/// Each bound control is moved under DT_World_User_Base's transform, so it follows that
	/// texture's placement. Every control named here must exist in the prefab, since each lookup
	/// result is dereferenced at once.
	/// </summary>
	public void CreateControl()
	{
		string dlg = "World/DLG_World_MainUser_mobile";
		
		GameObject prefab = Resources.Load(string.Format("UI/{0}", dlg)) as GameObject;
		
		goDlg = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		World_Main_Dlg Parent = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		goDlg.transform.SetParent(Parent.transform,false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();

		DT_World_User_Base = dataBindContext.Get<UITexture>("DT_World_User_Base");

		DT_Castle = dataBindContext.Get<UITexture>("DT_Castle");

		DT_Castle.transform.parent = DT_World_User_Base.transform;

		DT_UserName = dataBindContext.Get<UISprite>("DT_UserName");
		
		DT_UserName.transform.parent = DT_World_User_Base.transform;

		DT_UserName_MG = dataBindContext.Get<UISprite>("DT_UserName_MG");

		DT_UserName_MG.transform.parent = DT_World_User_Base.transform;

		DT_MG = dataBindContext.Get<UISprite>("DT_MG");

		DT_MG.transform.parent = DT_World_User_Base.transform;


		La_UserName = dataBindContext.Get<UILabel>("La_UserName");

		La_UserName.transform.parent = DT_World_User_Base.transform;

		La_UserName_MG = dataBindContext.Get<UILabel>("La_UserName_MG");

		La_UserName_MG.transform.parent = DT_World_User_Base.transform;

		La_MG = dataBindContext.Get<UILabel>("La_MG");

		La_MG.transform.parent = DT_World_User_Base.transform;

		La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");

		La_GuildName.transform.parent = DT_World_User_Base.transform;

		DT_Icon = dataBindContext.Get<UISprite>("DT_Icon");

		DT_Icon.transform.parent = DT_World_User_Base.transform;

		BT_Castle = dataBindContext.Get<UITextButton>("BT_Castle");

		BT_Castle.transform.parent = DT_World_User_Base.transform;

		DT_LvPanel = dataBindContext.Get<UISprite>("DT_LvPanel");

		DT_LvPanel.transform.parent = DT_World_User_Base.transform;

		DT_LvC = dataBindContext.Get<UITexture>("DT_LvC");

		DT_LvC.transform.parent = DT_World_User_Base.transform;

		DT_LvL = dataBindContext.Get<UITexture>("DT_LvL");

		DT_LvL.transform.parent = DT_World_User_Base.transform;

		DT_LvR = dataBindContext.Get<UITexture>("DT_LvR");

		DT_LvR.transform.parent = DT_World_User_Base.transform;

		DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");

		DT_GuildFlag.transform.parent = DT_World_User_Base.transform;

		DT_BuffIcon = dataBindContext.Get<UITexture>("DT_Bufficon");
		
		DT_BuffIcon.transform.parent = DT_World_User_Base.transform;
	}
	
	
	/// <summary>
	/// Moves the whole prefab instance, which carries the base texture and all reparented controls.
	/// </summary>
	public void SetPos(Vector2 _pos)
	{
		goDlg.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}
	
	public void SetPosZ(float _z)
	{
	}
	
	public static World_MainUser_SubDlg Create()
	{
		World_MainUser_SubDlg dlg = new World_MainUser_SubDlg();
		dlg.CreateControl();
		
		return dlg;
	}
	
	public void AddEffect(BaseEffect effect)
	{
		if (effect != null)
		{
			effectList.Add(effect);
		}
	}
	
	
	/// <summary>
	/// Same digit split as the level badge elsewhere, e.g. 15 shows "I_Level_1" and "I_Level_5".
	/// With a level of 1 or more, DT_LvPanel's own active state is left unchanged and only the
	/// digit textures switch.
	/// </summary>
	public void SetBuildingLevelPanel(int level)
	{
		if (level < 1)
		{
			if (DT_LvPanel != null && DT_LvPanel.gameObject.activeSelf)
			{
				DT_LvPanel.gameObject.SetActive(false);
			}
			DT_LvC.gameObject.SetActive(false);
			DT_LvL.gameObject.SetActive(false);
			DT_LvR.gameObject.SetActive(false);
			return;
		}
		
		if (DT_LvPanel != null)
		{
			string atlas = "I_Level_";
			
			if (level < 10)
			{
				DT_LvC.gameObject.SetActive(true);
				DT_LvL.gameObject.SetActive(false);
				DT_LvR.gameObject.SetActive(false);
				
				string str = string.Format("{0}{1}", atlas, level);
				
				DT_LvC.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(str);
			}
			else
			{
				DT_LvC.gameObject.SetActive(false);
				DT_LvL.gameObject.SetActive(true);
				DT_LvR.gameObject.SetActive(true);
				

				string str = string.Empty;
				
				str = string.Format("{0}{1}", atlas, level / 10);
				DT_LvL.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(str);
				
				str = string.Format("{0}{1}", atlas, level % 10);
				DT_LvR.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(str);
			}
		}
	}
	
	
	/// <summary>
	/// HasJob picks the variant: with a job, the MG sprite, MG name label and job-name label show;
	/// without one, only the plain name sprite and label show. The name gets the colour prefix from
	/// text key "1107", and the job name gets the one from "1611". Both name labels receive the
	/// same text, so switching variants later needs no new text.
	/// </summary>
	public void SetUserName( string _userName, short _jobID, long _charID )
	{
		if( !bUse )
			return;

		bool bJob = NrTSingleton<MGMGManager>.Instance.HasJob(_jobID, _charID);

		string color = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
		
		_userName =  string.Format("{0}{1}", color, _userName);


		if( DT_UserName != null)
			DT_UserName.gameObject.SetActive( !bJob );
		
		if( DT_UserName_MG != null)
			DT_UserName_MG.gameObject.SetActive( bJob );
		
		if( La_UserName != null)
		{
			La_UserName.gameObject.SetActive( !bJob );
			La_UserName.text = _userName;
		}
		
		if( La_UserName_MG != null)
		{
			La_UserName_MG.gameObject.SetActive( bJob );
			La_UserName_MG.text = _userName;
		}

		if( La_MG != null)
		{
			// Without a job, La_MG keeps its previous text but is hidden below.
			if( bJob )
			{
				string strJobName = NrTSingleton<MGMGManager>.Instance.GetJobName( _jobID, false, _charID );
				color = NrTSingleton<CTextParser>.Instance.GetTextColor("1611");
				
				strJobName =  string.Format("{0}{1}", color, strJobName);

				La_MG.text = strJobName;
			}
			
			La_MG.gameObject.SetActive( bJob );
		}
		
		// The sprite name comes from the job grade for this job and character pair and is only
		// updated when a job exists.
		if( DT_MG != null)
		{
			if( bJob )
			{
				string strName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique( _jobID, _charID );
				DT_MG.spriteName = strName;
			}
			DT_MG.gameObject.SetActive( bJob );
		}
	}
}
