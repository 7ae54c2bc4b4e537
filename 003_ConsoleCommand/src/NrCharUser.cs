/*
 * Drives a player-kind character: it turns equipment and base-part data into 3D model changes,
 * manages companion sub-characters and a follow target, and applies a deferred change of
 * represented form. It switches body, hair, style and vehicle parts and attaches weapons to bones.
 * Update runs the per-frame flow: while the 3D character is READY it flags sub-characters for
 * creation, and in CHARACTION it builds them, keeps them with the owner and moves toward a follow
 * target when not auto-moving; it then applies any reserved representation and consumes a queued
 * extension state. Part data must be marked ready before IsReayCreateCharInfo passes, and part
 * changes reach the model only once IsReady3DModel is true. Follow data lives in the character
 * manager's MyCharInfo, and the representation kinds live in the person info.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL;
using Teldetec.Framework.Stage;
using Protocol.Plugin;
using Teldetec.FSM;
using Teldetec.EnumLinkTable;
using Teldetec.Framework.Iview;
using UnityForms;
using PROTOCOL.GAME;
using TBoard;
using WebDXCLILib;
using CodeStage.AntiCheat.ObscuredTypes;
using Teldetec.Framework;


using TBoardAPI;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Bundles a character-creation packet with a distance and a destination point; the constructor
/// stores only the two arguments and leaves ReservedMoveTo as a new POS3D.
/// </summary>
public class NrReservedCharMakeInfo
{
    public POS3D ReservedMoveTo = new POS3D();
    public NEW_MAKECHAR_INFO MakeCharInfo;
    public float Distance;
    public NrReservedCharMakeInfo(float distance, NEW_MAKECHAR_INFO makecharinfo)
    {
        this.Distance = distance;
        this.MakeCharInfo = makecharinfo;
    }
}

/// <summary>
/// Pair of ints queued per character in the character manager; UpdateExtensionStateInfo looks it up
/// by char unique, applies the first value to the person info and then removes the entry.
/// </summary>
public class NrExtensionStateInfo
{
    // 확장상태정보
    public int m_iExtensionStateInfo;

    // 캐릭상태정보
    public int m_iCharacterStateAtb;
}


public class NrCharUser : NrCharBase
{
    public enum eAttckType
    {
        melee, magic
    }
    public enum Move
    {
        DeathLand = 1,	// the cells the own march takes on the world map, as the death land checks count them
    }
    /// <summary>
    /// Static, so one value is shared by every instance.
    /// </summary>
    public static float			sSubCharDis = 9f;
    //-------------------------------------------------------
    //---------------------------------------------------------
    // 캐릭터 행동과 관련된 부분
    //---------------------------------------------------------

    public eAttckType m_eAttackType = eAttckType.melee;
    //-------------------------------------------------------

    //---------------------------------------------------------

    //---------------------------------------------------------
    // 캐릭터 파츠와 관련된 부분
    //-------------------------------------------------------
    public NrCharPartInfo m_kCharPartInfo = new NrCharPartInfo();

    /// <summary>
    /// Gates IsReayCreateCharInfo; Init clears it and it becomes true only through GetPartInfo,
    /// SetPartInfo, ChangeEquipItem (when a general exists) or SetReadyPartInfo.
    /// </summary>
    bool m_bReadyPartInfo; // 하드웨어 소켓 파츠 정보에 대한 준비 여부

    //-------------------------------------------------------

    //-------------------------------------------------------
    // 변신하고자 하는 캐릭터 Unique...
    //-------------------------------------------------------
    public enum eREPRESENTSTEP
    {
        eREPRESENTSTEP_NONE,
        eREPRESENTSTEP_RESERVE,
        eREPRESENTSTEP_MAX
    }
    /// <summary>
    /// Becomes RESERVE in SetRepresentCharKind_Reserve and returns to NONE only after
    /// UpdateRepresent has applied a differing reserved kind; if the reserved and current kinds
    /// already match, it stays RESERVE.
    /// </summary>
    eREPRESENTSTEP	m_eRepresentStep = eREPRESENTSTEP.eREPRESENTSTEP_NONE;

    //-------------------------------------------------------

    //-------------------------------------------------------
    // 확장상태정보
    //-------------------------------------------------------
    bool		m_bCharPartsChange = false;
    //-------------------------------------------------------

    public NrCharUser()
        : base()
    {
        // Init is virtual, so this runs the override below: base reset, kind type USER and part
        // readiness cleared.
        Init();
    }

    public enum eItemWhich
    {
        LEFTHAND = 0,
        RIGHTHAND,
        /// <summary>
        /// Used as an error result: GetItemWhich returns it when the graphic data is not an
        /// Nr3DCharActor, and GetAttachTargetName then returns null.
        /// </summary>
        total,  // error
    }

    public override void Init()
    {
        base.Init();

        m_eCharKindType = NrCharDefine.eCharKindType.USER;
		
        m_bReadyPartInfo	= false;
    }

    protected override void Release()
    { 
        bool bRepresentChar = false;

        // A represent kind above zero marks the character as transformed; only untransformed
        // characters delete their sub-characters before the base release.
        if (GetRepresentCharKind() > 0)
        {
            bRepresentChar = true;
        }

        if (!bRepresentChar)
        {
            m_kPersonInfo.m_kSubChar.DeleteSubChar();
        }

        base.Release();
    }

    #region Attach Item

    /// <summary>
    /// Compares the E_WEAPON_TYPE name of the stored weapon byte with the actor's current type
    /// string; only on a change are all attached items detached, before the new type is set. Render
    /// characters that are not Nr3DCharActor are left alone.
    /// </summary>
    void Set3DCharWeaponType()
    {
        string newweapontxt = GetWeaponTypeString();

        Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
        if (actorchar == null)
            return;

        if (actorchar.GetWeaponType() == newweapontxt)
            return;

        actorchar.DetachItemAll();
        actorchar.SetWeaponType(newweapontxt);
    }

    public override void SetWeaponType(byte weapontype)
    {
        // Stored first so that Set3DCharWeaponType reads the new byte.
        m_kPersonInfo.SetWeaponType(weapontype);
        Set3DCharWeaponType();
    }

    public override byte GetWeaponType()
    {
        return m_kPersonInfo.GetWeaponType();
    }

    public override void SetAlertState(bool bAlert)
    {
        // The attach node depends on m_bAlertState, so it is read once before and once after
        // base.SetAlertState changes it; ReplaceWeapon then moves the weapon from the old node to
        // the new one.
        string cur_target_weapon = GetAttachTargetName(eCHAR_EQUIPPART.ITEMPOS_WEAPON);

        base.SetAlertState(bAlert);

        // Without a created model there is nothing to move; the alert state itself has already
        // been updated.
        if (RenderChar == null) return;
        if (RenderChar.IsCreated() == false) return;

        string new_target_weapon = GetAttachTargetName(eCHAR_EQUIPPART.ITEMPOS_WEAPON);
        RenderChar.ReplaceWeapon(cur_target_weapon, new_target_weapon);
    }

    public string GetWeaponTypeString()
    {
        byte weapontype = m_kPersonInfo.GetWeaponType();
        // The byte is cast to the enum and its name is used; a value with no matching member
        // yields its number as text, e.g. "99".
        return ((E_WEAPON_TYPE)weapontype).ToString();
    }

    #endregion

    public override void Update()
    {
        base.Update();

        switch (m_e3DCharStep)
        {
            case e3DCharStep.READY:
                {
                    //서브 케릭터 명령을 보냄
                    int iSubCharCount = m_kPersonInfo.m_kSubChar.GetSubCharCount();

                    // Only raises the flag here; the sub-characters are built in the CHARACTION
                    // step below.
                    if (iSubCharCount > 0)
                    {
                        m_kPersonInfo.m_kSubChar.IsMakeSubChar = true;						
                    }
                }
                break;

            case e3DCharStep.CHARACTION:
                {
                    if (m_kPersonInfo.m_kSubChar.IsMakeSubChar)
                        m_kPersonInfo.m_kSubChar.MakeSubChar();

                    // Runs every CHARACTION frame so the companions track the owner's position.
                    m_kPersonInfo.m_kSubChar.FollowParent();
					
                    // Follow movement needs auto-move off and a follow CID above zero; that CID is
                    // read from the shared MyCharInfo, not from this instance.
                    if (IsAutoMove() == false)
                    {
                        if (GetFollowCharCID() > 0)
                            m_kCharMove.MoveToFollowChar();
                    }
                }
                break;
        }

        // These two run every frame whatever the 3D step is.
        UpdateRepresent();

        UpdateExtensionStateInfo();
	}
	
    public override Nr3DCharBase Create3DGraphicData()
    {
        // Release also deletes sub-characters when no represent kind is set, so rebuilding an
        // untransformed character drops its companions first.
        if (RenderChar != null)
            Release();
		
		int repcharkind = GetRepresentCharKind();
        // Chooses the model type: in the character select scene, or with no represent kind (0 or
        // less), a part-based actor is built and bound by ChangeModel; otherwise a single-mesh
        // character is built for the represent kind. Example: kind 0 in the world gives an actor,
        // and kind 5 in SELECT_CHARACTER still gives an actor.
        if (Scene.CurScene == Scene.Type.SELECT_CHARACTER || repcharkind <= 0)
        {
            RenderChar = NrTSingleton<Nr3DCharSystem>.Instance.Create3DChar<Nr3DCharActor>(GetID(), Get_Name());
            if (RenderChar == null)
                return null;
            ChangeModel(this);
        }
        else
        {
            RenderChar = NrTSingleton<Nr3DCharSystem>.Instance.Create3DChar<Nr3DCharNonePart>(GetID(), Get_Name());

			CHARKIND_INFO repcharinfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(repcharkind);
            if (RenderChar == null)
                return null;

            // The mesh path is "BUNDLE/" + NPC_BUNDLE_PATH + extAsset whether or not ATB contains
            // "npc"; a path "abc" gives "BUNDLE/abc" followed by the asset extension.
            Nr3DCharNonePart nonepartchar = RenderChar as Nr3DCharNonePart;
            string _kBundlePath = string.Empty;
            bool isNPC = repcharinfo.ATB.Contains("npc");
            string _FileName = string.Empty;
            if( isNPC)
                 _FileName = repcharinfo.NPC_BUNDLE_PATH;
            else
                _FileName = repcharinfo.NPC_BUNDLE_PATH;

            if( isNPC)
            {
                _kBundlePath = "BUNDLE/" + _FileName + TsBundle.Option.extAsset;
            }
            else
            {
                _kBundlePath = "BUNDLE/" + _FileName + TsBundle.Option.extAsset;
            }
            nonepartchar.SwitchModelMesh(_kBundlePath);

        }
       

        // The base version finishes creation for either model type.
        return base.Create3DGraphicData(); ;
    }

    public void _CustomizingSetting()
    {
        // Applies only in the character select scene: it activates everything under the weapon
        // attach node, sets rim illumination, power and colour in the SELECT sub-scene, and on
        // non-HD platforms calls the mobile scene setup.
        if (Scene.CurScene == Scene.Type.SELECT_CHARACTER)
        {
            Transform actor = NrUtil.GetChild(RenderChar.GetRootGameObject().transform, GetAttachTargetName(eCHAR_EQUIPPART.ITEMPOS_WEAPON));
            if (actor != null)
            {
                NrUtil.SetAllChildActive(actor.transform.gameObject, true);
            }
            
            if (Scene.CurSubScene == Scene.SubType.SELECT) 
            {
				// DefaultIllumination and CurrentIllumination both take the select-stage value,
				// and the rim shader then receives the current one.
				RenderChar.DefaultIllumination = RenderChar.CurrentIllumination = BF_COLOR.RIM_IL_SELECTSTAGE_BASICVALUE;

                TBSUTIL.RimFloat(RenderChar.GetRootGameObject(), PMSHADER.RIM_IL, RenderChar.CurrentIllumination);
                TBSUTIL.RimFloat(RenderChar.GetRootGameObject(), PMSHADER.RIM_POWER, BF_COLOR.RIM_POWER_SELECTSTAGE_BASICVALUE);
				TBSUTIL.RimColor(RenderChar.GetRootGameObject(), PMSHADER.RIM_COLOR, BF_COLOR.RIM_COLOR_CUSTOMIZE_SELECTED);
            }
            if (TsPlatform.HDMode != TsPlatform.eHDMode.HD)
            {
                SelectCharDlg_Mobile.SetScene_Mobile();
			}
        }
    }

    protected override bool _OnLoaded3DChar()
    {
        // In the select scene the model is first placed into its slot, then the customizing setup
        // runs.
        if(true == Scene.CurScene.Equals(Scene.Type.SELECT_CHARACTER))
        {
            RescaleCharacter();
        }

        _CustomizingSetting();
        // The world setup below runs only in the game world outside battle.
        if (true == NrTSingleton<NrCharacterManager>.Instance.IsGameWorld())
        {
            if (!NrTSingleton<NrCharacterManager>.Instance.IsGameBattle())
            {
                // [유저 캐릭터의 경우에만 세팅]
                GameObject rootObject = RenderChar.GetRootGameObject();
                if (rootObject != null)
                {
                    // ID 1 is treated as the own character: it is registered with MyCharInfo, gets
                    // a fade target off the main map, has footsteps enabled and gets the world-map
                    // move setup.
                    if (GetID() == 1)
                    {
                        NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetMyCharObject(rootObject);
                        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType != (short)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_MAINMAP)
                        {
                            // Extend User Character to Fade In/Out
                            if (rootObject.GetComponent<TsFadeTarget>() == null)
                                rootObject.AddComponent<TsFadeTarget>();
                        }

                        // Only direct children are searched, and the loop stops at the first one
                        // that carries the connector.
                        foreach (Transform child in rootObject.transform)
                        {
                            TsAnimationEventConnector AEC = child.gameObject.GetComponent<TsAnimationEventConnector>();
                            if (AEC != null)
                            {
                                AEC.Enable_Footstep = true;
                                break;
                            }
                        }
                        m_kCharMove.SetWorldMap();
                    }

                    GameObject gameobject = RenderChar.GetRootGameObject();
                    if (gameobject != null)
                    {
                        Vector3 dir = m_kPersonInfo.GetBasicInfo().m_vDirection;
                        // Zeroing x and z keeps only the yaw of the stored Euler direction, so the
                        // model stays upright; for example (10, 90, 5) becomes (0, 90, 0).
                        dir.x = 0;
                        dir.z = 0;
                        gameobject.transform.rotation   =   Quaternion.Euler( dir);
                    }
                }

                if (Get3DGraphicData() != null)
                    Get3DGraphicData().SetLayer((int)UnityDefine.TsLayer.PC);

                if (Get3DGraphicData() != null)
                    Get3DGraphicData().CalcBounds();
            }
        }

        // Runs on every load path, so sub-characters always point back to this owner.
        m_kPersonInfo.m_kSubChar.ParentChar = this;
        SetTransformationing(false); // 변신마법 후 기본모습을 갖고 있는 캐릭터 동작 않되는 문제 수정

        return true;
    }

    void RescaleCharacter()
    {
        int charid = GetID();
        // The slot that counts is the one named after the mobile position enum for this ID,
        // because the next line overwrites this lookup.
        GameObject gameobject = GameObject.Find(((NrCharDefine.eCustomCharPos)charid).ToString());

        // Mobile
        gameobject = GameObject.Find(((NrCharDefine.eCustomCharPos_Mobile)charid).ToString());

        if (gameobject == null)
        {
            // Without a slot the model keeps its scale and parent.
            TsLog.LogWarning("!!! CHAR RescaleCharacter GO not found! {0}", ((NrCharDefine.eCustomCharPos_Mobile)charid).ToString());
            return;
        }
        GameObject renderchar = RenderChar.GetRootGameObject();
        if (renderchar != null)
        {
            float size = 0.55f;
            // Scales the model to 0.55 on all axes, then parents it to the slot at zero local
            // offset and identity local rotation, so it sits exactly on the slot.
            renderchar.transform.localScale = new Vector3(size, size, size);
            Quaternion angle = Quaternion.AngleAxis(0.0f, Vector3.up);
            renderchar.transform.rotation = angle;
            renderchar.transform.parent = gameobject.transform;
            renderchar.transform.localPosition = Vector3.zero;
            renderchar.transform.localRotation = Quaternion.identity;

            // 커스텀 캐릭터 선택 UI 처리
            NrCharInfoAdaptor adaptor = NrUtil.GuarranteeComponent<NrCharInfoAdaptor>(renderchar);
            // Gives the selection UI access to this character through an NrCharInfoLogic set on an
            // adaptor on the model root.
            adaptor.SetCharInfoInterface(new NrCharInfoLogic(this));
        }
    }

    public string MakeCode(short si16Code)
    {
        string Key = null;

        // The loop checks 100 and then 10, and stops once i reaches 1; each bound above the code
        // adds a leading zero. Example: 7 becomes "007", 42 becomes "042" and 123 stays "123"; -5
        // is below both bounds and becomes "00-5".
        for (short i = 100; i >= 10; i /= 10)
        {
            if (si16Code < i)
            {
                // Key starts null, and "0" + null gives "0".
                Key = "0" + Key;
            }
        }

        Key += si16Code.ToString();

        return Key;
    }


    public string GetItemCode(int itemunique)
    {
        Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value((long)itemunique);
        string modelcode = string.Empty;

        if (info != null)
        {
            short converted = 0;
            // An unparsable model path leaves converted at 0, which gives "000"; an unknown item
            // gives "001" instead.
            short.TryParse(info.m_strModelPath, out converted);
            modelcode = MakeCode(converted);
        }
        else modelcode = "001";

        return modelcode;
    }


    public string GetItemFileName(eCHAR_EQUIPPART eEquipPart)
    {
        Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
        string filename = null;

        switch (eEquipPart)
        {
            case eCHAR_EQUIPPART.ITEMPOS_WEAPON:
                {
                    // The weapon file is "weapon_" + the actor's weapon type + "_" + the item
                    // code; for example type Shield with code "012" gives "weapon_Shield_012".
                    int itemindex = m_kCharPartInfo.m_kEquipPart.GetData(eCHAR_EQUIPPART.ITEMPOS_WEAPON);
                    filename = "weapon_";
                    filename += (actorchar.GetWeaponType() + "_" + GetItemCode(itemindex));
                }
                break;

            case eCHAR_EQUIPPART.ITEMPOS_SHIELD:
                {
                    filename = null;
                    // A shield file exists only when the character kind's WEAPON is Shield, giving
                    // for example "weapon_shield_012"; every other part yields null.
                    if (m_pkCharKindInfo.WEAPON == eCHAR_WEAPON_TYPE.Shield)
                    {
                        int itemindex = m_kCharPartInfo.m_kEquipPart.GetData(eCHAR_EQUIPPART.ITEMPOS_SHIELD);
                        filename = "weapon_shield_" + GetItemCode(itemindex);
                    }
                    else
                    {
                        filename = null;
                    }
                }
                break;

            default:
                filename = null;
                break;
        }

        return filename;
    }

    public eItemWhich GetItemWhich(eCHAR_EQUIPPART eItem)
    {
        // Right hand is the default, so the default branch also returns RIGHTHAND.
        eItemWhich which = eItemWhich.RIGHTHAND;

        switch (eItem)
        {
            case eCHAR_EQUIPPART.ITEMPOS_WEAPON:
                {
                    Nr3DCharActor actorchar = Get3DGraphicData() as Nr3DCharActor;
                    if (actorchar == null)
                        return eItemWhich.total;

                    string weapontype = actorchar.GetWeaponType();
                    // A weapon goes to the left hand only when the actor's weapon type string
                    // equals the Shield member's name.
                    if (weapontype == E_WEAPON_TYPE.Shield.ToString())
                    {
                        which = eItemWhich.LEFTHAND;
                    }
                }
                break;

            case eCHAR_EQUIPPART.ITEMPOS_SHIELD:
                which = eItemWhich.LEFTHAND;
                break;

            default:
                // error!
                break;
        }

        return which;
    }

    public string GetAttachTargetName(eCHAR_EQUIPPART eItem)
    {
        // Outside alert state every part resolves to the stick node "dm_stick_" + weapon type +
        // "01", for example "dm_stick_Shield01".
        if (!m_bAlertState)
        {
            return "dm_stick_" + GetWeaponTypeString() + "01";
        }

        string targetbone = null;
        eItemWhich eItemWhich = GetItemWhich(eItem);

        // A null result reaches AttachItem and ReplaceWeapon unchanged.
        if (eItemWhich == eItemWhich.total)
            return null;

        switch (eItemWhich)
        {
            case eItemWhich.LEFTHAND:
                // In alert state the left hand maps to "bone01 prop2" and the right hand to
                // "bone01 prop1".
                targetbone = "bone01 prop2";
                break;

            case eItemWhich.RIGHTHAND:
                targetbone = "bone01 prop1";
                break;

            default:
                //	error!!
                break;
        }

        return targetbone;
    }

    //---------------------------------------------------------

    //---------------------------------------------------------
    // 캐릭터의 파츠 변경과 관련된 부분
    // (주의!!! 예외 클래스에서는 아래 함수들을 오버라이드 하여 예외 처리 하여야함)
    //---------------------------------------------------------
    public void SetSwitchPart(eCHAR_BASEPART eBasePart)
    {
        // Maps a base part to a bundle item type: HAIR to HEAD, BODY to BODY, BODYSTYLE to
        // BODY_FRAME, and any other value to VEHICLE.
        Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
        if (actorchar == null) return;

        if (eBasePart == eCHAR_BASEPART.BASEPART_BODYSTYLE)
        {
            if (Scene.CurScene == Scene.Type.SELECT_CHARACTER) // 캐릭터 생성 편집!
            {
                return;
            }
			// Builds the mobile body texture from the actor's body style and the helmet item code;
			// style "x" with helmet code "003" gives
			// "assetbundles/data/model/monarch/textures/x_003_mobile", which is then passed
			// through the mobile file-name conversion and given the asset extension.
			int itemindex = m_kCharPartInfo.m_kEquipPart.GetData(eCHAR_EQUIPPART.ITEMPOS_HELMET);
			string stylecode = actorchar.m_strActorBodyStyle;
			string str = string.Format("assetbundles/data/model/monarch/textures/{0}_{1}_mobile", stylecode, GetItemCode(itemindex));
			// HD Mobile 용 텍스쳐변경위해 복원함.
            actorchar.m_strMobileBodyTex = string.Format("{0}{1}", TsPlatform.ConvertToMobileFileName(str), TsBundle.Option.extAsset);
            // The texture name is set before the part switch and is applied by MobileTexChange
            // afterwards.
            actorchar.SwitchPart(TsBundle.ItemType.BODY_FRAME, GetPartFileName(eBasePart));
			actorchar.MobileTexChange();
		}
		else if (eBasePart == eCHAR_BASEPART.BASEPART_HAIR) // 두발
        {
            actorchar.SwitchPart(TsBundle.ItemType.HEAD, GetPartFileName(eBasePart));
        }
        else if (eBasePart == eCHAR_BASEPART.BASEPART_BODY) // 체형
        {
            actorchar.SwitchPart(TsBundle.ItemType.BODY, GetPartFileName(eBasePart));
        }
        else // 마상
        {
            actorchar.SwitchPart(TsBundle.ItemType.VEHICLE, GetPartFileName(eBasePart));
        }
    }

    public void SetAttachItem(eCHAR_EQUIPPART eEquipPart)
    {
        Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
        if (actorchar == null)
            return;

        // Attaches at unit scale; the node name or the file name can be null, for example a shield
        // slot on a kind that is not a shield user.
        actorchar.AttachItem(GetAttachTargetName(eEquipPart), GetItemFileName(eEquipPart), new Vector3(1.0f, 1.0f, 1.0f));
    }

    public void ChangeEquipItem()
    {
        // A freshly built part set is compared with the current one, and readiness is set only
        // when a general exists; the model is reset either way.
        NrCharEquipPart CharEquipPart = new NrCharEquipPart();
        NrGeneral General = GetGeneral();
        if (General != null)
        {
            SetCharEquipPart(CharEquipPart);
            SetReadyPartInfo(true);
        }
        RefreshGraphicData();
    }

    public void SetCharEquipPart(NrCharEquipPart kNewEquipPart)
    {
        for (int i = 0; i < (int)eCHAR_EQUIPPART.ITEMPOS_MAX; ++i)
        {
            // Mount armor is skipped here; its vehicle switch goes only through ChangePartInfo.
            if (i == (int)eCHAR_EQUIPPART.ITEMPOS_MOUNT_ARMOR)
                continue;

            // Only slots whose unit or rank differ are copied and re-rendered, so slots that did
            // not change cost nothing.
            if (kNewEquipPart.m_nPartUnit[i] != m_kCharPartInfo.m_kEquipPart.m_nPartUnit[i] ||
               kNewEquipPart.m_nPartRank[i] != m_kCharPartInfo.m_kEquipPart.m_nPartRank[i])
            {
                m_kCharPartInfo.m_kEquipPart.m_nPartUnit[i] = kNewEquipPart.m_nPartUnit[i];
                m_kCharPartInfo.m_kEquipPart.m_nPartRank[i] = kNewEquipPart.m_nPartRank[i];
                ChangePartInfo((eCHAR_EQUIPPART)i);
            }
        }

        // Index 0 holds the rank that drives the weapon effect here and elsewhere in this class.
        SetWeaponRankEffect(m_kCharPartInfo.m_kEquipPart.m_nPartRank[0]);
    }

    public void ChangePartInfo(eCHAR_EQUIPPART eEquipPart)
    {
        // The part data has already been copied by SetCharEquipPart, so skipping here only defers
        // the visual change.
        if (!IsReady3DModel())
            return;

        switch (eEquipPart)
        {
            case eCHAR_EQUIPPART.ITEMPOS_WEAPON:
            case eCHAR_EQUIPPART.ITEMPOS_WEAPON_FIX:
                SetAttachItem(eEquipPart);
                break;

            case eCHAR_EQUIPPART.ITEMPOS_WEAPONSUIT:
            case eCHAR_EQUIPPART.ITEMPOS_ARMORSUIT:
                // Both suit slots refresh BODY, while helmet and glove refresh BODYSTYLE, whose
                // mobile texture uses the helmet code.
                SetSwitchPart(eCHAR_BASEPART.BASEPART_BODY);
                break;

            case eCHAR_EQUIPPART.ITEMPOS_HELMET:
            case eCHAR_EQUIPPART.ITEMPOS_GLOVE:
                SetSwitchPart(eCHAR_BASEPART.BASEPART_BODYSTYLE);
                break;

            // 마상 장비는 ItemPackage 랑 연계 안해서 별도로 구분!!!
            case eCHAR_EQUIPPART.ITEMPOS_MOUNT_ARMOR:
                {
                    Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
                    // The vehicle name depends only on body style, so the unique passed here does
                    // not change the result.
                    actorchar.SwitchPart(TsBundle.ItemType.VEHICLE, GetVehicleFileName(400001));  // itemunique = 400001
                }
                break;

            default:
                break;
        }
    }

    public void RefreshGraphicData()
    {
        if (RenderChar == null)
            return;

        RenderChar.Reset();
    }
    //--------------------------------------------------------

    //--------------------------------------------------------

    // 기본 캐릭터의 외형 정보 구하기 구현
    public override bool IsReayCreateCharInfo()
    {
        // Graphics creation waits until both the base data and the part data are ready.
        if (false == base.IsReayCreateCharInfo())
        {
            return false;
        }

        if (m_bReadyPartInfo == false)
        {
            return false;
        }

        // Base parts are refreshed for ID 1 always and for other characters only outside the game
        // world; the method returns true in both cases.
        if (GetID() == 1)
            GetPartInfo();
        else if(!NrTSingleton<NrCharacterManager>.Instance.IsGameWorld())
            GetPartInfo();

        return true;
    }

    public override void GetPartInfo()
    {
        m_kCharPartInfo.m_kBasePart = GetPersonInfo().GetBasePart(); //m_kBasePart강제설정

        SetReadyPartInfo(true);
    }

    public void SetPartInfo(NrCharPartInfo pkCharPartInfo)
    {
        // The weapon item's type is applied before the parts, so the actor's weapon type and the
        // stick node names already reflect the new weapon when SetCharEquipPart attaches it.
        int itemindex = pkCharPartInfo.m_kEquipPart.GetData(eCHAR_EQUIPPART.ITEMPOS_WEAPON);
        Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(itemindex);
        if (info != null)
        {
            SetWeaponType((byte)info.m_byItemType);
        }

        // The incoming base part is written into the person info, and the part info then takes it
        // from there.
        m_kPersonInfo.GetBasePart().SetData(pkCharPartInfo.m_kBasePart);
        m_kCharPartInfo.m_kBasePart = m_kPersonInfo.GetBasePart(); //m_kBasePart강제설정

        SetCharEquipPart(pkCharPartInfo.m_kEquipPart);

        SetWeaponRankEffect(m_kCharPartInfo.m_kEquipPart.m_nPartRank[0]);

        SetReadyPartInfo(true);

        RefreshGraphicData(); // 여기서 Refresh해 주지 않으면 Skeleton 수정에 문제발생함(예: 캐릭터 변신, 상점, 클랜)
    }

    public void SetWeaponRankEffect(int rank)
    {
        Nr3DCharActor actorchar = RenderChar as Nr3DCharActor;
        if (actorchar == null)
            return;

        // A rank of 0 or less clears the effect; otherwise the effect is looked up by rank and the
        // basic-info weapon type, and a null result leaves the current effect in place.
        if (rank <= 0)
        {
            actorchar.SetWeaponEffect(string.Empty);
            return;
        }

        byte weapontype = m_kPersonInfo.GetBasicInfo().m_WeaponType;
        // The byte cast keeps the low 8 bits, so a rank of 260 is looked up as 4.
        string effectname = Weapon_EffectManager.Get_Instance().GetWeaponEffect((byte)rank, weapontype);
        if (effectname != null)
        {
            actorchar.SetWeaponEffect(effectname);
        }
    }

    public override void SetReadyPartInfo(bool ReadyPartInfo)
    {
        m_bReadyPartInfo = ReadyPartInfo;
    }
    //--------------------------------------------------------

    //--------------------------------------------------------
    // 공개 캐릭터 스켈레톤 변경을 위한 위치변경
    public void ResetSkeleton(NrCharBase kBase)
    {
        ResetSkeleton(kBase, GetVehicleFileName(400001));
    }

    public bool NeedVehice()
    {
        bool vehicehAllow = false;
        // Vehicles are allowed in the game world on main, normal and riding maps, and always
        // during battle; everywhere else, the select screen for example, this returns false.
        if (NrTSingleton<NrCharacterManager>.Instance.IsGameWorld())
        {
            NrCharMapInfo mapinfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;
            if (mapinfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_MAINMAP)
            {
                vehicehAllow = true;
            }
            else if (mapinfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_NORMALMAP ||
                    (mapinfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_RIDINGMAP))
            {
                vehicehAllow = true;
            }
        }

        if (NrTSingleton<NrCharacterManager>.Instance.IsGameBattle())
        {
            vehicehAllow = true;
        }

        return vehicehAllow;
    }

    public void ResetSkeleton(NrCharBase kBase, string strVehicle)
    {
        // Takes over kBase's render character, kind info and person info, so the calls below act
        // on kBase's model through this instance.
        RenderChar = kBase.RenderChar;
        m_pkCharKindInfo = kBase.GetCharKindInfo();
        m_kPersonInfo = kBase.GetPersonInfo();
 
        Nr3DCharActor actorchar = kBase.RenderChar as Nr3DCharActor;

        NrCharBasePart basepart = m_kPersonInfo.GetBasePart();
        // switch mask 등의 이유로 종족 인덱스를 사용하는것이 아니라 종족코드를 사용한다. 
        string stylecode = CharDefine.GetBodyStyleCode((eCHAR_BODYSTYLE)basepart.GetData(eCHAR_BASEPART.BASEPART_BODYSTYLE));

        // Attributes are set before the part switches, and the parts, vehicle, weapon and effect
        // are applied in that order before the reset.
        actorchar.SetAttribute(stylecode, GetWeaponTypeString());
        SetSwitchPart(eCHAR_BASEPART.BASEPART_BODY);
        SetSwitchPart(eCHAR_BASEPART.BASEPART_HAIR);
        SetSwitchPart(eCHAR_BASEPART.BASEPART_BODYSTYLE);

        if (NeedVehice())
            actorchar.SwitchPart(TsBundle.ItemType.VEHICLE, strVehicle);

        SetAttachItem(eCHAR_EQUIPPART.ITEMPOS_WEAPON);
        SetWeaponRankEffect(m_kCharPartInfo.m_kEquipPart.m_nPartRank[0]);

        RefreshGraphicData();
    }

    //--------------------------------------------------------

    //--------------------------------------------------------
    // 공개 캐릭터 모델 변경을 위한 우회 Attach 구현
    public void ChangeModel(NrCharBase kBase)
    {
		// ChangeModel takes kBase's render, kind and person info and rebuilds the actor from the
		// body style code, the lowercased weapon code and the lowercased bundle path.
		// Create3DGraphicData passes this, so there the three assignments keep the same values.
		RenderChar					= kBase.RenderChar;
        m_pkCharKindInfo			= kBase.GetCharKindInfo( );
		m_kPersonInfo				= kBase.GetPersonInfo( ); 
		
		Nr3DCharActor pkActorChar	= kBase.RenderChar as Nr3DCharActor;
		
		NrCharBasePart pkBasePart	= m_kPersonInfo.GetBasePart();
		string strActorBodyStyle	= CharDefine.GetBodyStyleCode((eCHAR_BODYSTYLE)pkBasePart.GetData(eCHAR_BASEPART.BASEPART_BODYSTYLE));
		
		// 웨폰 사용 아이템의 경로를 찾아야함.
		NrCharKindInfo pkCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetNrCharKindInfo(m_pkCharKindInfo.CHARKIND);
		CHARKIND_ATTACKINFO pkCharKindAttackInfo = pkCharKindInfo.GetCHARKIND_ATTACKINFO();
        // The weapon code comes from the kind's attack info fetched through the manager, not from
        // the stored weapon byte.
        string strWeaponType = pkCharKindAttackInfo.WEAPONCODE.ToLower();
		string strFileName = m_pkCharKindInfo.GENERAL_BUNDLE_PATH;
		strFileName = strFileName.ToLower();

		pkActorChar.ChangeActorModel(strActorBodyStyle, strWeaponType, strFileName);

        RefreshGraphicData();
    }

    // 생성자에서 받아온 개인정보를 반환한다.
    public NrPersonInfoUser GetPersonInfoUser()
    {
        return m_kPersonInfo;
    }

    //--------------------------------------------------------

    //--------------------------------------------------------
    // 마상 정보 획득 구현
    public string GetVehicleFileName(long siInt64Unique)
    {
        // 마상은 파츠에서 얻는다.  

        NrCharBasePart pkBasePart = m_kPersonInfo.GetBasePart();
        // Every body style gives "vehicle_normal_horse", since both switch branches append
        // "normal_".
        eCHAR_BODYSTYLE style = (eCHAR_BODYSTYLE)pkBasePart.GetData(eCHAR_BASEPART.BASEPART_BODYSTYLE);

        string strVehicle = "vehicle_";
        switch (style)
        {
            case eCHAR_BODYSTYLE.BODYSTYLE_ARES_A:
            case eCHAR_BODYSTYLE.BODYSTYLE_ARES_B:
                strVehicle += "normal_";
                break;

            default:
                strVehicle += "normal_";
                break;
        }

        strVehicle += "horse";

        return strVehicle;
    }
    //--------------------------------------------------------

    //--------------------------------------------------------
    // 서브캐릭터와 관련된 부분
    //--------------------------------------------------------
    // 동료 캐릭터 종류를 셋팅해준다...
    public bool SetSubCharKind(int siKind, int siIndex)
    {
		// Sub-character calls forward to the sub-character object in the person info, so a person
		// info swap in ResetSkeleton or ChangeModel also swaps the companions.
		return m_kPersonInfo.m_kSubChar.SetSubCharKind( siKind, siIndex );
    }
 
    // 동료 캐릭터 종류를 셋팅해준다...
    public bool SetSubCharKind(int siKind, int siIndex, string strStartChatText)
    {
		return m_kPersonInfo.m_kSubChar.SetSubCharKind( siKind, siIndex, strStartChatText );
    }

    // 동료 캐릭터 종류를 셋팅해준다...
    public void SetSubCharKindFromList(int[] siKindList)
    {
		m_kPersonInfo.m_kSubChar.SetSubCharKindFromList( siKindList );
    }

    // 해당 동료 캐릭터의 종류를 넘겨준다
    public int GetSubChsrKind(int siIndex)
    {
        return m_kPersonInfo.m_kSubChar.GetSubCharKind(siIndex);
    }

    // 해당 동료 캐릭터의 종류를 넘겨준다
    public NrCharBase GetSubChar(int siIndex)
    {
        return m_kPersonInfo.m_kSubChar.GetSubChar(siIndex);
    }

    // 해당 동료 캐릭터의 종류를 넘겨준다
    public bool DeleteSubChar(int siIndex)
    {
        // Returns true whatever the deletion did.
        m_kPersonInfo.m_kSubChar.DeleteSubChar(siIndex);

        return true;
    }

    // 해당 동료 캐릭터의 종류를 넘겨준다
    public void DeleteSubCharAll()
    {
		m_kPersonInfo.m_kSubChar.DeleteSubCharAll();
    }

    public string GetSubCharStartChatText(int siCharUnique)
    {
        return m_kPersonInfo.m_kSubChar.GetStartChatText(siCharUnique);
    }

    public void SetSubCharStartChatText(int siIndex, string strStartChatText)
    {
        m_kPersonInfo.m_kSubChar.SetStartChatText(siIndex, strStartChatText);
    }
    //------------------------------------------------------------------
    // 공개 캐릭터
    //------------------------------------------------------------------
    // Follow 캐릭터 설정 및 조회
    public void StartFollow( long nCID, string Charname)	// 원정대 기능 연동용
    {
        // Only a positive CID resets auto path; 0 clears the follow, and a negative CID is stored
        // but ignored by the > 0 checks in Update and RefreshFollowCharPos.
        if ( nCID > 0L)
            NrTSingleton<NrAutoPath>.Instance.ResetData();

        SetFollowCharCID( nCID, Charname);
    }

    public void SetFollowCharCID(long nCID, string Charname)
    {
        // 원정대원  등록
        if (nCID == 0)
        {
            // Clearing also resets the channel flag and hides the follow form; setting a CID only
            // shows message 0 and leaves that flag unchanged.
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID = 0L;
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_FollowCharName = string.Empty;
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_bFollowChannel = false;
            NrTSingleton<FormsManager>.Instance.Hide(G_ID.FOLLOW_CHAR_INFO);
        }
        else
        {
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID = nCID;
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_FollowCharName = Charname;

            Main_UI_FollowChar.ShowFollowMsg(0);
        }
    }

    public long GetFollowCharCID()
    {
        return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;
    }

    public string GetFollowCharName()
    {
        return NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_FollowCharName;
    }
    //--------------------------------------------------------

    public void RefreshFollowCharPos()
    {
        //Follow 캐릭터 리프레쉬 타이머 작동
        if (GetFollowCharCID() > 0 && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_bRequestFollowCharPos == false)
        {
            GS_FOLLOWCHAR_REQ Followchar = new GS_FOLLOWCHAR_REQ();
            Followchar.i64CID = GetFollowCharCID();
            // The stored follow name is copied into the packet's Name field.
            TKString.StringChar(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_FollowCharName, ref Followchar.Name);
            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_FOLLOWCHAR_REQ, Followchar);

            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_bRequestFollowCharPos = true;
        }
    }
    //--------------------------------------------------------

    //--------------------------------------------------------
    // 변신하고자 하는 캐릭터 Unique...
    //--------------------------------------------------------
    public void SetRepresentCharKind(int _n32RepresentCharKind)
    {
        // Without person info a set is ignored and a get returns 0, which Release and
        // Create3DGraphicData treat as untransformed.
        if (GetPersonInfo() != null)
        {
            GetPersonInfo().REPRESENTCHARKIND = _n32RepresentCharKind;
        }
    }

    public int GetRepresentCharKind()
    {
        if (GetPersonInfo() != null)
        {
            return GetPersonInfo().REPRESENTCHARKIND;
        }
        return 0;
    }

    public void SetRepresentCharKind_Reserve(int _n32RepresentCharKind)
    {
        if (GetPersonInfo() != null)
        {
            GetPersonInfo().REPRESENTCHARKIND_RESERVE = _n32RepresentCharKind;
        }
        // The step becomes RESERVE even when there is no person info to store the kind in.
        m_eRepresentStep = eREPRESENTSTEP.eREPRESENTSTEP_RESERVE;
    }

    public int GetRepresentCharKind_Reserve()
    {
        if (GetPersonInfo() != null)
        {
            return GetPersonInfo().REPRESENTCHARKIND_RESERVE;
        }
        return 0;
    }

    //--------------------------------------------------------
    public void OnChangeRepresent()
    {
        // First action and alpha fade restart from zero, and the appearance flag is set on the old
        // render character before Create3DGraphicData releases it and builds the new kind;
        // RenderChar must be non-null here.
        m_bSetFirstAction = false;

        m_fCurrentAlphaFadeLerp = 0.0f;		// AlphaFade 보완!

        RenderChar.m_bChangeAppearance = true;

        Create3DGraphicData();
    }

    public bool IsChangeRepresent()
    {
        // A change is allowed only with a created model in the world scene, with no mini direction
        // showing, the main UI style form hidden and no LOD alert visible.
        if (RenderChar == null)
            return false;

        if (!RenderChar.IsCreated())
            return false;

        if (!Scene.IsCurScene(Scene.Type.WORLD))
            return false;

        if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
            return false;

        if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.MAIN_UISTYLE))
            return false;

        if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.LOD_ALERT_DLG))
            return false;

        return true;
    }

    public void UpdateRepresent()
    {
        if (m_eRepresentStep == eREPRESENTSTEP.eREPRESENTSTEP_RESERVE)
        {
            // The change is retried every frame until it is allowed; for example, with current 0
            // and reserve 12, it waits until the world scene is free, then sets 12, rebuilds as a
            // single-mesh character and returns the step to NONE.
            if (GetRepresentCharKind() != GetRepresentCharKind_Reserve())
            {
                if (IsChangeRepresent())
                {
                    SetRepresentCharKind(GetRepresentCharKind_Reserve());
                    OnChangeRepresent();

                    m_eRepresentStep = eREPRESENTSTEP.eREPRESENTSTEP_NONE;
                }
            }
        }
    }
    //--------------------------------------------------------

    //--------------------------------------------------------
    // 캐릭상태 정보
    //--------------------------------------------------------
    public bool SetExtensionStateInfo(int iExtensionStateInfo, int iCharacterStateAtb)
    {
        // Stores the extension state in the person info and reports success.
        m_kPersonInfo.SetExtensionStateInfo(iExtensionStateInfo);

        return true;
    }

    void UpdateExtensionStateInfo()
    {
        // Queued entries stay in the manager until the model is created.
        if (IsCreated() == false)
                return;

        // Once one queued state entry has been consumed, the next frame is skipped and the flag
        // is cleared. Later entries for this character are then read on the following frames.
        if (m_bCharPartsChange == true)
        {
            m_bCharPartsChange = false;
            return;
        }

        NrExtensionStateInfo nrExtensionStateInfo = NrTSingleton<NrCharacterManager>.Instance.GetExtensionStateInfo(GetCharUnique());

        if (nrExtensionStateInfo == null)
            return;

        if (!SetExtensionStateInfo(nrExtensionStateInfo.m_iExtensionStateInfo, nrExtensionStateInfo.m_iCharacterStateAtb))
            return;

        // The entry is removed only after it has been applied, so a lookup that finds nothing
        // leaves the queue as it is.
        NrTSingleton<NrCharacterManager>.Instance.RemoveExtensionStateInfo(GetCharUnique());
        m_bCharPartsChange = true;
    }// ExtensionStateInfo
}
