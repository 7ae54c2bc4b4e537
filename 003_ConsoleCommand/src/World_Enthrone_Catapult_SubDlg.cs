/*
 * Shows up to five animated catapult sprites beside a world-map enthrone building, along with
 * owner name, guild and job labels. Create builds the sub-dialog through CreateControl, which
 * binds the textures and labels and seeds a randomized first attack time. SetTK2D then reads the
 * building's table row to pick a facing and which three of the five slots are shown, and it spawns
 * or reuses a tk2d object for each visible slot. Each AttackCastle call is throttled by
 * lastAttackTime. When the target castle belongs to another guild and is unprotected, it schedules
 * five delayed tweens that fire the catapults in round-robin order through tk2dObjIdx. UseOff
 * disables the tk2d objects and removes the effects collected through AddEffect.
 */
using UnityEngine;

public class World_Enthrone_Catapult_SubDlg : FieldObject
{
    // 투석기
    public const int CATAPULT_UNIT_NUM = 5;

	public UITextButton BT_Catapult;

    public UITexture[] DT_Catapult = new UITexture[CATAPULT_UNIT_NUM];

    public UISprite DT_UserName;
    public UILabel La_GuildName;
    public UILabel La_UserName;
    public UITexture DT_GuildFlag;
    public UILabel La_JobName;

    /// <summary>
    /// True from UseOn until UseOff, and exposed read-only through IsUse.
    /// </summary>
    private bool    bUse = false;
    public bool     bIsAlreadyExist = false;
    public bool     IsUse { get { return bUse; } }

    /// <summary>
    /// Slot that the next attack callback fires. AttackCastle resets it to 0 for each volley, and
    /// each tween callback advances it modulo CATAPULT_UNIT_NUM.
    /// </summary>
    public int      tk2dObjIdx = 0;

    public long unitId = -1;
    /// <summary>
    /// One tk2dManager handle per slot, 0 until SetTK2D assigns one. UseOff disables only entries
    /// that are 0 or greater, and the attack callback animates only entries greater than 0.
    /// </summary>
    public long[] tk2dID = new long[CATAPULT_UNIT_NUM];
	/// <summary>
	/// Effects registered through AddEffect. UseOff removes them from BaseEffectManager by key and
	/// then empties the list.
	/// </summary>
	public System.Collections.Generic.List<BaseEffect> effectList = new System.Collections.Generic.List<BaseEffect>();

	private int buildingKind;
	private long enthroneID;

    public Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo;

    public void UseOn()
    {
        bUse = true;
        Show();
        // Layer 2 is the one that ShowBattleMark toggles, so every UseOn starts with it hidden.
        SetShowLayer(2, false);
    }

	public void UseOff()
	{
		bUse = false;
        bIsAlreadyExist = false;
		Hide();
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            if(tk2dID[i] >= 0)
            {
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(tk2dID[i]);
            }
        }

		// Each effect is removed from the manager before the list is cleared; clearing the list
		// alone would leave the instant effects registered there.
		for(int i = 0;i < effectList.Count;i ++)
		{
			if(effectList[i] != null)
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

    //CreateControl------------------------------------------------------------------------------
	public void CreateControl()
	{
        const string path = "World/DLG_World_Enthrone_Catapult_mobile";
        Create<World_Main_Dlg>(SUB_G_ID.SUBDLG_WORLD_ENTHRONE_CATAPULT, G_ID.WORLD_MAIN_DLG, path);
        // Control names are one-based: i = 0 binds "DT_Catapult01" and i = 4 binds
        // "DT_Catapult05".
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            string str = string.Format("DT_Catapult0{0}", i + 1);
            DT_Catapult[i] = dataBindContext.Get<UITexture>(str);
        }

		BT_Catapult = dataBindContext.Get<UITextButton>("BT_Catapult");

        DT_UserName = dataBindContext.Get<UISprite>("DT_UserName");
        La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");
        La_UserName = dataBindContext.Get<UILabel>("La_UserName");
        DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");
        La_JobName = dataBindContext.Get<UILabel>("La_JobName");

		// A random offset of 0 to 6 seconds staggers the first volley, so catapults created
		// together do not all fire on the same frame.
		lastAttackTime = Time.time + Random.Range(0.0f,6.0f);
	}

    public void UserName_Visible(bool _bShow)
    {
        DT_UserName.gameObject.SetActive(_bShow);
        La_GuildName.gameObject.SetActive(_bShow);
        La_UserName.gameObject.SetActive(_bShow);
        DT_GuildFlag.gameObject.SetActive(_bShow);
        La_JobName.gameObject.SetActive(_bShow);
    }
    /// <summary>
    /// Toggles only the guild label, the name backdrop and the flag, and leaves the user and job
    /// labels as they are.
    /// </summary>
    public void GuildName_Visible(bool a_bShow)
    {
        La_GuildName.gameObject.SetActive(a_bShow);
        DT_UserName.gameObject.SetActive(a_bShow);
        DT_GuildFlag.gameObject.SetActive(a_bShow);
    }

    //Action-------------------------------------------------------------------------------------
    public void SetTK2D(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
		// The bundle path depends on both the building kind and the current season. An
		// unrecognized type returns before any slot or field changes, so buildingKind, enthroneID
		// and unitInfo keep their previous values.
		tk2dManager.eTK2D_TYPE tk2dType = NrTSingleton<tk2dManager>.Instance.GetTypeName(
			                                  NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()));

		if(tk2dType == tk2dManager.eTK2D_TYPE.INVALID)
			return;
		
        // All slots are hidden first, so only the three enabled for the facing below remain
        // visible.
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            DT_Catapult[i].gameObject.SetActive(false);
        }

        const int posDiff = 12;

		buildingKind = (int)unit_info.unique;
		enthroneID 	 = unit_info.unit_id;
        unitInfo = unit_info;
        tk2dManager.Tk2dObject.eDirection direction = tk2dManager.Tk2dObject.eDirection.SouthWest;

        WORLD_ENTHRONE data = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetData((int)unit_info.unique);

        // Direction 0 and any value above 2 both show slots 0, 1 and 2, while directions 1 and 2
        // show slots 1, 3 and 4. For example, direction 2 gives NorthWest with slots 1, 3 and 4.
        // With no table row, every slot stays hidden and the facing stays SouthWest.
        if(data != null)
        {
            if(data.direction == 0)
            {
                direction = tk2dManager.Tk2dObject.eDirection.SouthWest;
                DT_Catapult[0].gameObject.SetActive(true);
                DT_Catapult[1].gameObject.SetActive(true);
                DT_Catapult[2].gameObject.SetActive(true);
            }
            else if(data.direction == 1)
            {
				direction = tk2dManager.Tk2dObject.eDirection.SouthEast;
				DT_Catapult[1].gameObject.SetActive(true);
                DT_Catapult[3].gameObject.SetActive(true);
                DT_Catapult[4].gameObject.SetActive(true);
            }
            else if(data.direction == 2)
            {
				direction = tk2dManager.Tk2dObject.eDirection.NorthWest;
				DT_Catapult[1].gameObject.SetActive(true);
                DT_Catapult[3].gameObject.SetActive(true);
                DT_Catapult[4].gameObject.SetActive(true);
            }
            else
            {
				direction = tk2dManager.Tk2dObject.eDirection.NorthEast;
				DT_Catapult[0].gameObject.SetActive(true);
                DT_Catapult[1].gameObject.SetActive(true);
                DT_Catapult[2].gameObject.SetActive(true);
            }
            
        }

		for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            UITexture tex = DT_Catapult[i];
            if(null == tex)
                continue;
            if(!tex.isVisible)
                continue;
			// The anchor is half the texture size with y negated, so a 100x60 texture gives (50,
			// -30, 2).
			Vector3 p = tex.localSize / 2.0f;
			p.y *= -1;
			p.z = 2.0f;

            // An existing Tk2dObjectMove child means this slot was already spawned, so its stored
            // tk2dID is reused instead of creating a second object.
            tk2dManager.Tk2dObjectMove objMove = tex.gameObject.GetComponentInChildren<tk2dManager.Tk2dObjectMove>();
            if(objMove == null)
            {
			    tk2dID[i] = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID ( new tk2dManager.Tk2dOption(tk2dType, tex.gameObject.transform, p, posDiff) );
            }

			// State and direction are reapplied on every call, including for reused objects, so a
			// facing change takes effect.
			NrTSingleton<tk2dManager>.Instance.SetState(tk2dID[i], tk2dManager.Tk2dObject.eState.idle);

			NrTSingleton<tk2dManager>.Instance.SetDirection(tk2dID[i], direction);
        }

    }

    public void SetTexture(string _texture_name)
    {
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            DT_Catapult[i].mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_texture_name);
        }
    }

    public void SetBundle(string _image_path, UnityForms.EzForm _parent)
    {
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
        }
    }

    public void SetBundle(string _image_path, Form _parent)
    {
        for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
            BundleLoadManager.Load(DT_Catapult[i], _image_path, _parent);
        }
    }


	public static World_Enthrone_Catapult_SubDlg Create(long unitID)
	{
		World_Enthrone_Catapult_SubDlg dlg;
		
		// ---- create
		dlg = new World_Enthrone_Catapult_SubDlg();

		// CreateControl runs before unitId is set, so during control creation unitId is still -1.
		dlg.CreateControl();

		dlg.unitId = unitID;
		
		return dlg;
	}

	public void AddEffect(BaseEffect effect)
	{
		if(effect == null)
		{
			return;
		}

		effectList.Add(effect);
	}

	/// <summary>
	/// Earliest Time.time at which the next volley may start.
	/// </summary>
	private float lastAttackTime;
	private const float ATTACK_INTERVAL = 4.0f;

	public void AttackCastle()
	{		
		if(lastAttackTime > Time.time)
		{
			return;
		}

		// The next volley is allowed 4 to 5 seconds later; at Time.time 100 with a random 0.3,
		// that is 104.3. The timer advances before the checks below, so a volley rejected for
		// guild or protection reasons still uses up the interval.
		lastAttackTime = Time.time + ATTACK_INTERVAL + Random.Range(0.0f,1.0f);

		World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if(dlg == null)
			return;
		if(dlg.WorldInitEnd == false)	// World Init 가 끝나면 적용
			return;
		
		// The castle info for this catapult's building kind gives targetKind, the castle it
		// attacks.
		NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
		if(data == null)
		{
			return;
		}

		World_Enthrone_SubDlg castleDlg = dlg.GetEnthroneDlgByBuildingKind(data.targetKind);
		if(castleDlg == null)
		{
			return;
		}

		long castleGuildID = castleDlg.GetGuildID();
        long unitGuildID = 0;
        if(unitInfo != null)
            unitGuildID = unitInfo.enthrone_info.guild_id;

        // Volleys need both guild ids to be positive and different, so an unowned castle or a
        // catapult with no unit info never fires.
        if (castleGuildID <= 0 || unitGuildID <= 0)
            return;

        if (castleGuildID == unitGuildID)
            return;
        
        long protectTime = castleDlg.GetProtectTime();
		if(protectTime > Plugin_Common.GetCurTime())
		{
			return;
		}

		tk2dObjIdx = 0;

		// Each of the five tweens runs for a random 0 to 1 seconds. The callbacks ignore i and
		// read the shared tk2dObjIdx, so the first tween to finish fires slot 0 and the next fires
		// slot 1. Each callback looks up the catapult dialog again by enthroneID, so it acts on
		// whichever instance is current at completion.
		for(int i = 0; i < CATAPULT_UNIT_NUM; i ++)
        {
			LeanTween.value(dlg.container.formUI,0,1.0f,Random.Range(0f,1f)).setOnComplete(()=>{
					World_Enthrone_Catapult_SubDlg catapultDlg = dlg.GetEnthroneCatapultDlg(enthroneID);
					if(catapultDlg != null)
					{
						if(catapultDlg.tk2dID[catapultDlg.tk2dObjIdx] > 0)
						{
							NrTSingleton<tk2dManager>.Instance.SetState(catapultDlg.tk2dID[catapultDlg.tk2dObjIdx], tk2dManager.Tk2dObject.eState.attack, false);
							NrSound.ImmedatePlay("SFX","CATAPULT","ATTACK",true);
						}
				
						// Only an active slot draws an impact effect, but the index below still
						// advances past hidden slots, so a volley covers all five slots.
						if(catapultDlg.DT_Catapult[catapultDlg.tk2dObjIdx].gameObject.activeSelf == true)
						{
							BaseEffect effect = dlg.DrawEffect(data.effectKey,enthroneID,catapultDlg.DT_Catapult[catapultDlg.tk2dObjIdx],
				                                          3.0f,1,1,1,true,catapultDlg.tk2dObjIdx);

							if(effect != null)
							{
								effect.PlayEffectSound("SFX","CATAPULT","HIT",2.1f);
								WORLD_ENTHRONE enthroneData = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetData(buildingKind);
								
								if(enthroneData != null)
								{
									// The impact point is a fixed local offset chosen by the same
									// direction value that set the facing in SetTK2D.
									if(enthroneData.direction == 0)
									{
										effect.SetPositionLocal(new Vector3(-286,-386,-10));
									}
									else if(enthroneData.direction == 1)
									{
										effect.SetPositionLocal(new Vector3(490,-380,-10));
									}
									else if(enthroneData.direction == 2)
									{
										effect.SetPositionLocal(new Vector3(-370,450,-10));
									}
									else
									{
										effect.SetPositionLocal(new Vector3(550,450,-10));
									}
								}
							}
						}						
						// Wraps after slot 4 back to slot 0.
						catapultDlg.tk2dObjIdx = (catapultDlg.tk2dObjIdx + 1) % CATAPULT_UNIT_NUM;
				}
				});
        }

	}
}
