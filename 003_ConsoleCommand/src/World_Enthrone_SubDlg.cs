/*
 * Drives the floating info panel for one enthrone building on the world map. Create picks the
 * capital or state-castle prefab from the building kind and binds its widgets, and UseOn and
 * UseOff then toggle the panel. Between those calls the panel shows damage pop-ups and effects,
 * and refreshes the castle name and countdowns from unitInfo. UseOff also disables the panel's
 * tk2d object when tk2dID is not negative, and removes the effects added through AddEffect, so the
 * panel can be reused. The start offsets taken in CreateControl let each damage pop-up return to
 * its place every time it plays.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;
using Teldetec.Framework.Stage;

using UnityEngine;

public class World_Enthrone_SubDlg : FieldObject
{

	/// <summary>
	/// Size of the dead-soldier sprite, label and offset arrays; CreateControl binds widgets
	/// numbered 01 to 04 into slots 0 to 3.
	/// </summary>
	public const int MAX_LABEL_DEAD_NUM = 4;
	const float viewDamageShowDelay = 2.5f;
	const float viewDamageShowTime = 3f;
	
	// Control 선언.
	public UITexture			DT_World_Enthrone_Base;
	public UISprite[]			DT_DeadSoldier = new UISprite[MAX_LABEL_DEAD_NUM];	
	public UITexture			DT_Enthrone;

	public UITextButton			BT_Enthrone;

	public UILabel[]			La_DeadSoldier =new UILabel[MAX_LABEL_DEAD_NUM];
	public UILabel				La_TimeExplain;
	public UILabel				La_Time;
	public UISprite				DT_TimeBG;

	public UILabel				La_LimitTime;
	public UILabel				La_LimitTimeExplain_C;

	public UILabel				La_CastleName;

	public UITexture			DT_GuildFlag;
	public UILabel				La_GuildName;
    public UISprite             DT_UserName;

	/// <summary>
	/// Offsets of each dead-soldier label and sprite from the form, measured once in CreateControl
	/// and used to reset positions after a pop-up has floated up.
	/// </summary>
	public Vector3[]			startPosLa = new Vector3[MAX_LABEL_DEAD_NUM];
	public Vector3[]			startPosDt = new Vector3[MAX_LABEL_DEAD_NUM];

	private bool				bUse;

	public long					unitId = -1;
	public int					buildingKind;
	public bool					bIsAlreadyExist;

	public long					tk2dID;

	public List<BaseEffect>		effectList = new List<BaseEffect>();

	/// <summary>
	/// Must be set before UpdateEnthroneTime, GetGuildID or GetProtectTime give results; the
	/// refresh skips it when its unique differs from buildingKind.
	/// </summary>
	public WORLDMAP_UNIT_INFO	unitInfo=null;

	public bool IsUse
	{
		get{ return bUse; }
	}

	/// <summary>
	/// Layers 2 and 3 start hidden each time the panel comes into use; ShowBattleMark later toggles
	/// layer 2 on its own.
	/// </summary>
	public void UseOn()
	{
		bUse = true;
		Show();
		
		SetShowLayer(2, false);
		SetShowLayer(3, false);
	}

	public void UseOff()
	{
		bUse = false;
		bIsAlreadyExist = false;

		Hide();

		if(tk2dID >= 0 )
		{
			NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(tk2dID, false);
		}

		// Effects are removed through the effect manager by key before the list is emptied, so a
		// reused panel starts with none.
		for( int i = 0 ; i < effectList.Count ; ++i )
		{
			if( effectList[i] != null )
			{
				BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
			}
		}

		effectList.Clear();
	}
	public void ShowBattleMark(bool _show)
	{
		SetShowLayer(2, _show);
	}

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}

	public void CreateControl()
	{
		UIBaseFileManager uiFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		
		string strDlg = string.Empty;

		SUB_G_ID eSubID = SUB_G_ID.NONE;

		if( buildingKind == (int)ENTHRONE_BUILDING_KIND.CAPITAL )
		{
			strDlg = "World/DLG_World_Enthrone_Capital_mobile";
			eSubID = SUB_G_ID.SUBDLG_WORLD_ENTHRONE_CAPITAL;
		}
		else
		{
			strDlg = "World/DLG_World_Enthrone_StateCastle_Mobile";
			eSubID = SUB_G_ID.SUBDLG_WORLD_ENTHRONE_STATECASTLE;
		}

		// If the prefab fails to load, nothing below runs and every widget field stays unbound.
		if (!Create<World_Main_Dlg>(eSubID, G_ID.WORLD_MAIN_DLG, strDlg))
		{
			return;
		}

		DT_Enthrone = dataBindContext.Get<UITexture>("DT_Enthrone");

		BT_Enthrone = dataBindContext.Get<UITextButton>("BT_Enthrone");


		for (int i = 0; i < MAX_LABEL_DEAD_NUM; ++i )
		{
			DT_DeadSoldier[i] = dataBindContext.Get<UISprite>("DT_DeadSoldier0" + (i+1));
			// The offset is form minus widget, so form position minus this offset later gives back
			// the same spot even after the form moved.
			startPosDt[i] = this.formUI.transform.position - DT_DeadSoldier[i].transform.position;
			DT_DeadSoldier[i].gameObject.SetActive(false);
			DT_DeadSoldier[i].alpha=1;
			La_DeadSoldier[i] = dataBindContext.Get<UILabel>("La_DeadSoldier0" + (i+1 ));
			startPosLa[i] = this.formUI.transform.position - La_DeadSoldier[i].transform.position;
			La_DeadSoldier[i].gameObject.SetActive(false);
			
		
		}

		DT_TimeBG = dataBindContext.Get<UISprite>("DT_TimeBG");
		La_TimeExplain = dataBindContext.Get<UILabel>("La_TimeExplain");
		La_Time = dataBindContext.Get<UILabel>("La_Time");
		La_LimitTime = dataBindContext.Get<UILabel>("La_LimitTime");


		La_LimitTimeExplain_C = dataBindContext.Get<UILabel>("La_LimitTimeExplain_C");
		La_LimitTimeExplain_C.gameObject.SetActive(false);

		La_CastleName = dataBindContext.Get<UILabel>("La_CastleName");

		DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");
		La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");

        DT_UserName = dataBindContext.Get<UISprite>("DT_UserName");
		
	}

	public void GuildName_Visible(bool a_bShow)
	{
		// The guild name, its backing sprite and the guild flag are always shown or hidden
		// together.
		La_GuildName.gameObject.SetActive(a_bShow);
        DT_UserName.gameObject.SetActive(a_bShow);
		
		DT_GuildFlag.gameObject.SetActive(a_bShow);
	}
	
	public static World_Enthrone_SubDlg Create(long unitID , long unique)
	{
		World_Enthrone_SubDlg instance = new World_Enthrone_SubDlg();
		// buildingKind must be set before CreateControl, which uses it to choose the prefab;
		// unitId is set afterwards.
		instance.buildingKind = (int)unique;
		instance.CreateControl();
		instance.unitId = unitID;
        return instance;
	}


	public void SetDamageLabel( int idx , int damage )
	{
		// An index at or past the four slots does nothing.
		if (La_DeadSoldier.Length <= idx)
		{
			return;
		}

		// This tween serves only as a 2.5 second delay; its value is unused.
		LeanTween.value( this.formUI , 0 , 1 ,viewDamageShowDelay).setOnComplete( ()=>{
			
			
			La_DeadSoldier[idx].gameObject.SetActive(true);
			DT_DeadSoldier[idx].gameObject.SetActive(true);
			// Positions are reset first because the previous pop-up left these widgets higher up.
			La_DeadSoldier[idx].transform.position = this.formUI.transform.position - startPosLa[idx];
			DT_DeadSoldier[idx].transform.position = this.formUI.transform.position - startPosDt[idx];
			La_DeadSoldier[idx].text = string.Format("-{0}", Plugin_Common.Number_Format(damage));
			
			var LabelPackage = La_DeadSoldier[idx].gameObject.transform.GetChild(0);
			// The fade and the alpha reset in its completion callbacks run only inside this check.
			if (LabelPackage!=null)
			{
				//지정한 시간동안 천천히 사라짐.
				LeanTween.alpha(LabelPackage.gameObject, -0.5f, viewDamageShowTime ).setEase(LeanTweenType.easeInSine).setOnComplete(()=>{
					La_DeadSoldier[idx].gameObject.SetActive(false);
					La_DeadSoldier[idx].alpha=1;
				} );
				LeanTween.alpha(DT_DeadSoldier[idx].gameObject, -0.5f, viewDamageShowTime ).setEase(LeanTweenType.easeInSine).setOnComplete(()=>{
					DT_DeadSoldier[idx].gameObject.SetActive(false);
					DirectionObject.SetAlpha(DT_DeadSoldier[idx].gameObject, 1.0f);
				} );
			}


			//지정한 시간동안 y축으로 초당 30씩 움직임.
			LeanTween.value( La_DeadSoldier[idx].gameObject, 0, 30 ,viewDamageShowTime).setEase(LeanTweenType.easeInSine).setOnUpdate( ( float val , object obj)=>{
				// The tweened 0 to 30 value is ignored; each frame adds deltaTime times 30 to y,
				// so over the 3 seconds the widget rises about 90 units.
				La_DeadSoldier[idx].transform.position += new Vector3(0,Time.deltaTime*30, 0);
			});

			LeanTween.value( DT_DeadSoldier[idx].gameObject, 0, 30 ,viewDamageShowTime).setEase(LeanTweenType.easeInSine).setOnUpdate( ( float val , object obj)=>{
				DT_DeadSoldier[idx].transform.position += new Vector3(0,Time.deltaTime*30, 0);
			});

		});
	}

	public void AddEffect(BaseEffect effect)
	{
		if (effect != null)
			effectList.Add(effect);
	}

	public void UpdateEnthroneTime()
	{
		// Nothing is touched when unitInfo is missing or belongs to another building.
		if (unitInfo == null || unitInfo.unique != buildingKind)
			return;

		long curTime = Plugin_Common.GetCurTime();

		// Branch order matters: an event in progress wins, then a reign in progress, then an event
		// still ahead; otherwise the texts are blanked.
		if (unitInfo.enthrone_info.eventTimeStart < curTime && unitInfo.enthrone_info.eventTimeEnd > curTime)
		{
			string textCastleName = " ";
			string labelText = " ";

			NrDataEnthroneCastleInfo castleInfoData = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
			if (castleInfoData != null)
			{
				textCastleName = NrTSingleton<TableText>.Instance.GetText((int)castleInfoData.langType , castleInfoData.langIdx);
				// The castle name gets an interface text appended; with no table row for the
				// building, a single space is shown instead.
				textCastleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			}

			this.La_CastleName.text = textCastleName;

			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2586");

			this.La_TimeExplain.text = labelText;

			labelText = Plugin_Common.TimeToText_Detail(unitInfo.enthrone_info.eventTimeEnd - curTime);
			this.La_Time.text = labelText;

			DT_TimeBG.gameObject.SetActive(true);
			
			int limitTime=NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(39, 0);
			// Time left is counted from the event start plus the table limit: start 1000, limit
			// 300 and now 1100 show 200.
			labelText = Plugin_Common.TimeToText_Detail(unitInfo.enthrone_info.eventTimeStart + limitTime - curTime );
			La_LimitTime.text = labelText;
			
			// In this branch the two time labels sit 15 units lower than in the others (y 500 and
			// 520 against 515 and 535).
			Vector3 LocalPos = this.La_TimeExplain.transform.localPosition;
			LocalPos.y = 500;
			this.La_TimeExplain.transform.localPosition = LocalPos;
			
			Vector3 LocalTime = this.La_Time.transform.localPosition;
			LocalTime.y = 520;
			this.La_Time.transform.localPosition = LocalTime;
			La_LimitTime.gameObject.SetActive(true);
			La_LimitTimeExplain_C.gameObject.SetActive(false);
		}
		else if (unitInfo.enthrone_info.reignTimeStart < curTime && unitInfo.enthrone_info.reignTimeEnd > curTime)
		{
			string textCastleName = " ";
			string labelText = " ";

			NrDataEnthroneCastleInfo castleInfoData = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
			if (castleInfoData != null)
			{
				textCastleName = NrTSingleton<TableText>.Instance.GetText((int)castleInfoData.langType , castleInfoData.langIdx);
				textCastleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			}

			this.La_CastleName.text = textCastleName;

			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2587");
			this.La_TimeExplain.text = labelText;

			labelText = Plugin_Common.TimeToText_Detail(unitInfo.enthrone_info.reignTimeEnd - curTime);
			this.La_Time.text = labelText;


			DT_TimeBG.gameObject.SetActive(true);
			
			Vector3 LocalPos = this.La_TimeExplain.transform.localPosition;
			LocalPos.y = 515;
			this.La_TimeExplain.transform.localPosition = LocalPos;
			
			Vector3 LocalTime = this.La_Time.transform.localPosition;
			LocalTime.y = 535;
			this.La_Time.transform.localPosition = LocalTime;
			La_LimitTime.gameObject.SetActive(false);
			La_LimitTimeExplain_C.gameObject.SetActive(false);
		}
		else if (unitInfo.enthrone_info.eventTimeStart > 0 && unitInfo.enthrone_info.eventTimeEnd > curTime)
		{
			string textCastleName = " ";
			string labelText = " ";

			NrDataEnthroneCastleInfo castleInfoData = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
			if (castleInfoData != null)
			{
				textCastleName = NrTSingleton<TableText>.Instance.GetText((int)castleInfoData.langType , castleInfoData.langIdx);
				textCastleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			}

			this.La_CastleName.text = textCastleName;

			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2587");
			this.La_TimeExplain.text = labelText;

			// Reached only after the first branch failed with the end still ahead, so the start is
			// not yet past: start 1000, end 2000 and now 500 count down 500 to the start.
			labelText = Plugin_Common.TimeToText_Detail(unitInfo.enthrone_info.eventTimeStart - curTime);
			this.La_Time.text = labelText;
			DT_TimeBG.gameObject.SetActive(true);
			
			Vector3 LocalPos = this.La_TimeExplain.transform.localPosition;
			LocalPos.y = 515;
			this.La_TimeExplain.transform.localPosition = LocalPos;
			
			Vector3 LocalTime = this.La_Time.transform.localPosition;
			LocalTime.y = 535;
			this.La_Time.transform.localPosition = LocalTime;

			La_LimitTime.gameObject.SetActive(false);
			La_LimitTimeExplain_C.gameObject.SetActive(false);
		}
		else
		{
			// La_LimitTime and La_LimitTimeExplain_C keep whatever visibility they had before.
			this.La_CastleName.text = " ";
			this.La_TimeExplain.text = " ";
			this.La_Time.text = " ";
			DT_TimeBG.gameObject.SetActive(false);
			
		}
	}

	/// <summary>
	/// unitInfo is read without a null check, so it must be set before this or GetProtectTime is
	/// called.
	/// </summary>
	public long GetGuildID()
	{
		return unitInfo.enthrone_info.guild_id;
	}

	public long GetProtectTime()
	{
		return unitInfo.enthrone_info.protectTime;
	}
}
