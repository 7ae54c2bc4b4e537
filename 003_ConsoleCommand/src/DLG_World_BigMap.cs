/*
 * Shows the world map as a form that places clickable markers for the player's castle, the current
 * screen centre, guild members and the guild's flag, plus fixed buttons that jump to table-defined
 * locations. A world position becomes a map position by scaling it by the form's x scale and
 * dividing by touchAreaToWorld, the ratio of world size to touch-area size; clicks on the map
 * multiply by that ratio to move the territory camera, or call world.move_view. OnInitComponent
 * wires the controls, and OnInitData needs the World_Main_Dlg and computes the ratio before any
 * marker is placed. SetGuildInfoMarkers is public and places guild markers from a table of person
 * IDs to server positions. Each placed marker is recorded so Update can reposition it, and each
 * successful jump ends in SetZoomInEffect, which closes the form.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

public class DLG_World_BigMap : Form, IUpdateable
{
    private struct ZooomInfo
    {
        public float zoomIn;
        public float zoomOut;
        public float zoomValue;

        public ZooomInfo(float _in, float _out, float _value)
        {
            zoomIn = _in;
            zoomOut = _out;
            zoomValue = _value;
        }
    }

    /// <summary>
    /// Pairs a marker with the unscaled world position it was placed at, so RescaleMarkers can
    /// recompute its local position later from the original coordinates.
    /// </summary>
    private struct MarkerInfo
    {
        public UITextButton marker;
        public Vector2 position;
    }

    private struct ZoomAndFocusInfo
    {
        public Vector2 panelSize;
        public Vector3 startPosition;
        public Vector2 focusVector;
        public float startScale;

        public float zoomScale;
    }

    private UITextButton BT_Close;

    private UITextButton BT_TouchArea;

    private UITexture DT_BG;

    private UIToggle CB_GuildMember;

    private UIToggle CB_Enthrone;

    private UIToggle CB_Flag;

    private UITextButton BT_MarkMyCastle;

    private UITextButton BT_MarkScreen;

    private UITextButton BT_MarkGuildMaster;

    private UITextButton BT_MarkGuildMember;

    private UITextButton BT_MarkGuildCatsle;

    private UITextButton BT_ServerSelect;

    private UITextButton BT_Mark_Flag;

    private UITextButton BT_byungjoo;

    private UITextButton BT_yoojoo;

    private UITextButton BT_chungjoo;

    private UITextButton BT_ryangjoo;

    private UITextButton BT_seojoo;

    private UITextButton BT_ikjoo;

    private UITextButton BT_gyojoo;

    private UITextButton BT_yangjoo;

    private UITextButton BT_keejoo;

    private UITextButton BT_ongjoo;

    private UITextButton BT_hyungjoo;

    private UITextButton BT_yejoo;

    private UITextButton BT_nakyang;

    private World_Main_Dlg world;

    /// <summary>
    /// World units per touch-area unit on each axis, set in SetDefaultData. It stays zero until
    /// then, so any marker placed earlier would divide by zero in GetMarkerCenter.
    /// </summary>
    private Vector2 touchAreaToWorld;

    /// <summary>
    /// Created lazily by SetUnMovable as a parent for reparented objects, and destroyed in OnClose.
    /// </summary>
    private GameObject unMovableRoot;

    private bool isOnMoveView;

    private float fZPos;

    /// <summary>
    /// The small move marker sprite: created on the first press in OnClickArea, reused on later
    /// presses, and hidden in OnClose.
    /// </summary>
    public UISprite marker;

    /// <summary>
    /// Every SetMarker call appends an entry here, including repeat placements of the same button,
    /// such as each SetMarkScreen call.
    /// </summary>
    private List<MarkerInfo> markers = new List<MarkerInfo>();

    /// <summary>
    /// Cleared and refilled by SetGuildInfoMarkers; CB_GuildMember shows or hides every entry.
    /// </summary>
    private List<UITextButton> guildMarkerList = new List<UITextButton>();

    private static readonly ZooomInfo zoomValue = new ZooomInfo(4f, 1.01f, 0.6f);

    private ZoomAndFocusInfo zoomAndFocusInfo = default(ZoomAndFocusInfo);

    public override void OnInitComponent()
    {
        BT_Close = GetControl<UITextButton>("Button_Close");
        BT_Close.Click = delegate
        {
            Close();
        };
        BT_TouchArea = GetControl<UITextButton>("Button_TouchArea");
        BT_TouchArea.Press = OnClickArea;
        DT_BG = GetControl<UITexture>("DrawTexture_BG");
        // If the texture cannot be loaded, an error is logged and the background keeps whatever
        // texture it already had.
        if (null != DT_BG)
        {
            string texturePath = "Texture/World/worldmap";
            Texture2D texture2D = Teldetec.Memory.ResourceCache.LoadFromResources(texturePath) as Texture2D;
            if (null != texture2D)
            {
                DT_BG.mainTexture = texture2D;
            }
            else
            {
                TsLog.LogError("Not Found Texture!!!! {0}", texturePath);
            }
        }
        BT_MarkMyCastle = GetControl<UITextButton>("Mark_MyCastle");
        BT_MarkScreen = GetControl<UITextButton>("Mark_Screen");
        BT_MarkGuildCatsle = GetControl<UITextButton>("Mark_GuildCastle");
        if (null != BT_MarkGuildCatsle)
        {
            BT_MarkGuildCatsle.gameObject.SetActive(false);
        }
        BT_MarkGuildMaster = GetControl<UITextButton>("Mark_GuildMasterCastle");
        // Moves the master, member and flag markers 100 units left and down. SetMarker later sets
        // their world position outright, and member clones are copied from the shifted template.
        BT_MarkGuildMaster.transform.localPosition -= new Vector3(100f, 100f, 0f);
        BT_MarkGuildMember = GetControl<UITextButton>("Mark_GuildMemberCastle");
        BT_MarkGuildMember.transform.localPosition -= new Vector3(100f, 100f, 0f);
        BT_ServerSelect = GetControl<UITextButton>("BT_ServerSelect");
        BT_ServerSelect.Click = OnClickServerSelect;
        BT_Mark_Flag = GetControl<UITextButton>("Mark_Flag");
        BT_Mark_Flag.Click = OnClickMarkFlag;
        BT_Mark_Flag.transform.localPosition -= new Vector3(100f, 100f, 0f);
        CB_GuildMember = GetControl<UIToggle>("CB_GuildMember");
        CB_GuildMember.value = true;
        // The toggle values map to show layers in their handlers: guild members to 2, enthrone to
        // 3, flag to 4.
        CB_GuildMember.onChange.Add(new EventDelegate(OnClickCheckGuild));
        CB_Enthrone = GetControl<UIToggle>("CB_Enthrone");
        // Unlike the other two toggles, this handler is registered before the value is assigned,
        // so the assignment can reach OnClickCheckEnthrone if it changes the toggle's state.
        CB_Enthrone.onChange.Add(new EventDelegate(OnClickCheckEnthrone));
        CB_Enthrone.value = false;
        CB_Flag = GetControl<UIToggle>("CB_Flag");
        CB_Flag.value = true;
        CB_Flag.onChange.Add(new EventDelegate(OnClickCheckFlag));
        // Each of these buttons stores a boxed int in data. OnClickEnthroneBuilding casts it back
        // with (int) and uses it as the key into the enthrone table.
        BT_nakyang = GetControl<UITextButton>("BT_nakyang");
        BT_nakyang.Click = OnClickEnthroneBuilding;
        BT_nakyang.data = 1;
        BT_keejoo = GetControl<UITextButton>("BT_keejoo");
        BT_keejoo.Click = OnClickEnthroneBuilding;
        BT_keejoo.data = 101;
        BT_ongjoo = GetControl<UITextButton>("BT_ongjoo");
        BT_ongjoo.Click = OnClickEnthroneBuilding;
        BT_ongjoo.data = 201;
        BT_hyungjoo = GetControl<UITextButton>("BT_hyungjoo");
        BT_hyungjoo.Click = OnClickEnthroneBuilding;
        BT_hyungjoo.data = 301;
        BT_yejoo = GetControl<UITextButton>("BT_yejoo");
        BT_yejoo.Click = OnClickEnthroneBuilding;
        BT_yejoo.data = 401;
        BT_byungjoo = GetControl<UITextButton>("BT_byungjoo");
        BT_byungjoo.Click = OnClickEnthroneBuilding;
        BT_byungjoo.data = 501;
        BT_yoojoo = GetControl<UITextButton>("BT_yoojoo");
        BT_yoojoo.Click = OnClickEnthroneBuilding;
        BT_yoojoo.data = 601;
        BT_chungjoo = GetControl<UITextButton>("BT_chungjoo");
        BT_chungjoo.Click = OnClickEnthroneBuilding;
        BT_chungjoo.data = 701;
        BT_ryangjoo = GetControl<UITextButton>("BT_ryangjoo");
        BT_ryangjoo.Click = OnClickEnthroneBuilding;
        BT_ryangjoo.data = 801;
        BT_seojoo = GetControl<UITextButton>("BT_seojoo");
        BT_seojoo.Click = OnClickEnthroneBuilding;
        BT_seojoo.data = 901;
        BT_ikjoo = GetControl<UITextButton>("BT_ikjoo");
        BT_ikjoo.Click = OnClickEnthroneBuilding;
        BT_ikjoo.data = 1001;
        BT_gyojoo = GetControl<UITextButton>("BT_gyojoo");
        BT_gyojoo.Click = OnClickEnthroneBuilding;
        BT_gyojoo.data = 1101;
        BT_yangjoo = GetControl<UITextButton>("BT_yangjoo");
        BT_yangjoo.Click = OnClickEnthroneBuilding;
        BT_yangjoo.data = 1201;
    }

    public override void OnInitData()
    {
        world = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        // Close does not return by itself, so the method returns after it. SetDefaultData and
        // SetCommonMarkers dereference world.
        if (null == world)
        {
            Close();
            return;
        }
        // The markers are hidden first so that nothing from an earlier showing stays visible
        // before fresh positions are applied.
        DisableGuildInfos();
        SendGuildMemberCastlePosReq();
        // Must run before SetCommonMarkers, because GetMarkerCenter divides by the ratio computed
        // here.
        SetDefaultData();
        SetCommonMarkers();
        SetEnthroneFlag();
    }

    public override void OnShow()
    {
        // Layer 3 starts hidden to match CB_Enthrone, which is set to false during initialisation.
        SetShowLayer(3, false);
        if (NrTSingleton<ContentLimitManager>.Instance.CanUseServerMove())
        {
            BT_ServerSelect.gameObject.SetActive(true);
        }
        else
        {
            BT_ServerSelect.gameObject.SetActive(false);
        }
        // Requests the flag deployment info again on every show, not only on the first.
        PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ req = new PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ();
        // The packet id is passed as an int here, while SendGuildMemberCastlePosReq uses the
        // ePACKET_ID overload.
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ, req);
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
        // Hides the move marker rather than destroying it, because it is a child of the touch area
        // and is reused. The unmovable root is destroyed, and SetUnMovable recreates it on demand.
        if (null != marker)
        {
            marker.gameObject.SetActive(false);
        }
        if (null != unMovableRoot)
        {
            Object.Destroy(unMovableRoot);
        }
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// A null target is ignored. Otherwise the target is reparented under a scene-root object that
    /// is created on first use, so it no longer follows this form's transforms.
    /// </summary>
    private void SetUnMovable(IUIObject target)
    {
        if (null == target)
        {
            return;
        }
        if (null == unMovableRoot)
        {
            unMovableRoot = new GameObject("@BigMapUnmovable");
        }
        target.transform.parent = unMovableRoot.transform;
    }

    public float GetZPos()
    {
        return fZPos;
    }

    private void SendGuildMemberCastlePosReq()
    {
        PROTOCOL.GS_NEWGUILD_CASTLE_POS_REQ req = new PROTOCOL.GS_NEWGUILD_CASTLE_POS_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_CASTLE_POS_REQ, req);
    }

    private void SetDefaultData()
    {
        // For a world of 2000x1000 and a touch area of 400x200, the ratio is (5, 5). A zero
        // touch-area size would give an infinite ratio.
        Vector2 localSize = BT_TouchArea.localSize;
        Vector2 size = world.GetSize();
        touchAreaToWorld = new Vector2(size.x / localSize.x, size.y / localSize.y);
    }

    private void SetCommonMarkers()
    {
        if (null != BT_MarkMyCastle)
        {
            // The player's castle marker is placed at the position the world dialog reports, with
            // no further conversion.
            Vector2 myCastlePosition = world.GetMyCastlePosition();
            SetMarker(BT_MarkMyCastle, myCastlePosition, -6f);
        }
        SetMarkScreen();
    }

    private void SetMarkScreen()
    {
        if (null != BT_MarkScreen)
        {
            // The screen-centre position is shifted by 100 on each axis before placement, so a
            // centre of (500, 300) is marked at (400, 200).
            Vector2 markerPos = world.Get_ScreenCenter_Position();
            markerPos.x -= 100f;
            markerPos.y -= 100f;
            SetMarker(BT_MarkScreen, markerPos, -2f);
        }
    }

    /// <summary>
    /// Places guild markers from person ID to server position. It does nothing when the world
    /// dialog is gone, when the table is null or empty, when the guild member list is null or
    /// empty, or when BT_MarkGuildCatsle was not found.
    /// </summary>
    public void SetGuildInfoMarkers(Dictionary<long, Vector2> guildMemberPositions)
    {
        if (null == world)
        {
            return;
        }
        bool canPlace = true;
        if (guildMemberPositions == null || guildMemberPositions.Count <= 0)
        {
            canPlace = false;
        }
        List<NEWGUILD.NewGuildMember> memberList = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
        if (memberList == null || null == BT_MarkGuildCatsle || memberList.Count <= 0)
        {
            canPlace = false;
        }
        if (!canPlace)
        {
            return;
        }
        guildMarkerList.Clear();
        // One clone fewer than the member count, because the master uses BT_MarkGuildMaster. With
        // a single member, CloneGuildMember(0) returns null and only the master can be marked.
        Stack<UITextButton> stack = CloneGuildMember(memberList.Count - 1);
        // The template itself is never used as a member marker; only its clones are placed.
        BT_MarkGuildMember.gameObject.SetActive(false);
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i] == null)
            {
                continue;
            }
            long personID = memberList[i].GetPersonID();
            if (!guildMemberPositions.ContainsKey(personID))
            {
                continue;
            }
            Vector2 serverPos = guildMemberPositions[personID];
            // Server coordinates are scaled to client space and then shifted by the
            // WorldCellManager conversion with a 100x100 size, so they match the positions the
            // world dialog reports.
            Vector2 markerPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(serverPos.x, serverPos.y);
            markerPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(markerPos, new Vector2(100f, 100f));
            Vector2 myCastlePosition = world.GetMyCastlePosition();
            // Members with a negative server coordinate on either axis are skipped. The check runs
            // on the raw server position, not the converted one.
            if (serverPos.x < 0f || serverPos.y < 0f)
            {
                continue;
            }
            if (memberList[i].GetRank() == NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER)
            {
                if (null == BT_MarkGuildMaster)
                {
                    continue;
                }
                // A guild member whose converted position equals the player's own castle is hidden
                // instead of marked. Unity's Vector2 equality compares approximately.
                if (myCastlePosition == markerPos)
                {
                    BT_MarkGuildMaster.gameObject.SetActive(false);
                }
                else
                {
                    SetMarker(BT_MarkGuildMaster, markerPos, -4f);
                    guildMarkerList.Add(BT_MarkGuildMaster);
                }
            }
            else
            {
                // If the clones run out, or none were made, any further members stay unmarked.
                if (stack == null || stack.Count <= 0)
                {
                    continue;
                }
                UITextButton memberMarker = stack.Pop();
                if (null == memberMarker)
                {
                    continue;
                }
                if (myCastlePosition == markerPos)
                {
                    memberMarker.gameObject.SetActive(false);
                    continue;
                }
                SetMarker(memberMarker, markerPos);
                guildMarkerList.Add(memberMarker);
            }
        }
        // Clones that were left unused are popped and hidden so that no stray copies of the
        // template stay visible.
        if (stack == null)
        {
            return;
        }
        while (stack.Count > 0)
        {
            UITextButton spareMarker = stack.Pop();
            if (null != spareMarker)
            {
                spareMarker.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the marker's transform position to the map position, stores the unscaled world position
    /// in data, makes a click recentre the camera through OnClickMarker, shows the marker, and
    /// records it for rescaling.
    /// </summary>
    private void SetMarker(UITextButton mark, Vector2 worldPosition, float _z = -2f)
    {
        if (null == mark)
        {
            return;
        }
        mark.transform.position = GetMarkerCenter(mark, worldPosition);
        mark.data = worldPosition;
        mark.Click = OnClickMarker;
        mark.gameObject.SetActive(true);
        MarkerInfo markerInfo = default(MarkerInfo);
        markerInfo.marker = mark;
        markerInfo.position = worldPosition;
        markers.Add(markerInfo);
    }

    /// <summary>
    /// Scales by the form's x scale and then divides by the ratio. With scale 1 and a ratio of (5,
    /// 5), world (1000, 500) becomes (200, 100). A null marker returns the input unchanged.
    /// </summary>
    private Vector2 GetMarkerCenter(UITextButton marker, Vector2 worldPosition)
    {
        if (null == marker)
        {
            return worldPosition;
        }
        float x = base.transform.localScale.x;
        worldPosition *= x;
        return new Vector2(worldPosition.x / touchAreaToWorld.x, worldPosition.y / touchAreaToWorld.y);
    }

    /// <summary>
    /// Returns null when count is zero or less, or when the template is missing. Otherwise it makes
    /// up to count copies, skipping any instantiation that returns null, so the stack can hold
    /// fewer than count.
    /// </summary>
    private Stack<UITextButton> CloneGuildMember(int count)
    {
        if (count <= 0 || null == BT_MarkGuildMember)
        {
            return null;
        }
        Stack<UITextButton> stack = new Stack<UITextButton>();
        Vector2 localSize = BT_MarkGuildMember.localSize;
        for (int i = 0; i < count; i++)
        {
            UITextButton memberMarker = Object.Instantiate(BT_MarkGuildMember);
            if (null == memberMarker)
            {
                continue;
            }
            // Clones are parented to the form UI and copy its local scale, then get the template's
            // pixel size and background sprite explicitly.
            memberMarker.transform.parent = base.container.formUI.transform;
            memberMarker.transform.localScale = base.container.formUI.transform.localScale;
            memberMarker.width = (int)localSize.x;
            memberMarker.height = (int)localSize.y;
            memberMarker.Init_BgSprite(BT_MarkGuildMember.bgSpriteName);
            stack.Push(memberMarker);
        }
        return stack;
    }

    private void DisableGuildInfos()
    {
        if (null != BT_MarkGuildMaster)
        {
            BT_MarkGuildMaster.gameObject.SetActive(false);
        }
        if (null != BT_MarkGuildMember)
        {
            BT_MarkGuildMember.gameObject.SetActive(false);
        }
        if (null != BT_MarkGuildCatsle)
        {
            BT_MarkGuildCatsle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the flag marker from the guild's flag record, converted only by the server-to-client
    /// scale, without the centre shift used for guild members. Players without a guild (ID 0 or
    /// less) are left untouched, and a missing record hides the flag marker.
    /// </summary>
    public void SetEnthroneFlag()
    {
        long guildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
        if (guildID <= 0)
        {
            return;
        }
        WORLDMAP_UNIT_INFO enthroneFlagPosGuild = NrTSingleton<WorldCellManager>.Instance.GetEnthroneFlagPosGuild(guildID);
        if (enthroneFlagPosGuild != null)
        {
            Vector2 flagPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(enthroneFlagPosGuild.pos.m_iPosX, enthroneFlagPosGuild.pos.m_iPosY);
            SetMarker(BT_Mark_Flag, flagPos, -10f);
        }
        else if (null != BT_Mark_Flag)
        {
            BT_Mark_Flag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Markers are repositioned every frame unless the world dialog is gone or a view move is in
    /// progress.
    /// </summary>
    public void Update()
    {
        if (!(null == world) && !isOnMoveView)
        {
            RescaleMarkers();
        }
    }

    public void RescaleMarkers()
    {
        if (markers == null || markers.Count <= 0)
        {
            return;
        }
        // The first marker's world scale is the only check: when it is exactly 1 nothing is done,
        // and any other value repositions all markers.
        if (markers[0].marker.transform.lossyScale.x == 1f)
        {
            return;
        }
        for (int i = 0; i < markers.Count; i++)
        {
            UITextButton marker = markers[i].marker;
            if (null == marker)
            {
                continue;
            }
            // Each marker is reparented under the touch area and given a local position recomputed
            // from its stored world position, keeping its current world z.
            marker.transform.parent = BT_TouchArea.gameObject.transform;
            Vector3 markerCenter = GetMarkerCenter(marker, markers[i].position);
            markerCenter.z = marker.transform.position.z;
            marker.transform.localPosition = markerCenter;
        }
    }

    /// <summary>
    /// Handles presses on the map area. The move marker is created with maximum depth so it draws
    /// above the other widgets, then placed at the first touch on Began or at a left-mouse-button
    /// press, with z flattened to 0.
    /// </summary>
    private void OnClickArea(UITextButton _obj, bool _isDown)
    {
        if (isOnMoveView)
        {
            return;
        }
        if (null == marker)
        {
            UIAtlas atlasBySpriteName = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName("Win_I_SliderDeco");
            marker = NGUITools.AddSprite(_obj.gameObject, atlasBySpriteName, "Win_I_SliderDeco", int.MaxValue);
            marker.gameObject.name = "MoveMarker";
            marker.type = UIBasicSprite.Type.Sliced;
            marker.width = 10;
            marker.height = 10;
        }
        else
        {
            marker.gameObject.SetActive(true);
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                Vector3 touchPoint = UICamera.mainCamera.ScreenToWorldPoint(touch.position);
                touchPoint.z = 0f;
                marker.transform.position = touchPoint;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Vector3 clickPoint = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            clickPoint.z = 0f;
            marker.transform.position = clickPoint;
        }
        // The inverse of GetMarkerCenter without the form-scale factor: with a ratio of (5, 5), a
        // marker at (200, 100) moves the camera to (1000, 500). If no new touch or click was read,
        // the marker's previous position is used.
        Vector2 camPos = new Vector2(marker.transform.position.x * touchAreaToWorld.x, marker.transform.position.y * touchAreaToWorld.y);
        MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.cam.transform.position = camPos;
        SetMarkScreen();
        SetZoomInEffect(Vector3.zero);
    }

    /// <summary>
    /// Only release events pass through; they zoom toward the point hit by the ray.
    /// </summary>
    private void OnClickMarker_Pointer(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            return;
        }
        if (isOnMoveView)
        {
            return;
        }
        SetZoomInEffect(ptr.hitInfo.point);
    }

    private void OnClickMarker(UITextButton button)
    {
        Vector2 markerPos;
        // Any exception while reading the button's position is logged and the click is ignored.
        // Converting the Vector3 to a Vector2 drops z.
        try
        {
            markerPos = button.transform.position;
        }
        catch (System.Exception ex)
        {
            TsLog.Log(string.Format("OnClickMarker: {0}", ex));
            return;
        }
        // The marker's world position times the ratio gives the camera position, the same mapping
        // OnClickArea uses.
        Vector2 camPos = new Vector2(markerPos.x * touchAreaToWorld.x, markerPos.y * touchAreaToWorld.y);
        MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.cam.transform.position = camPos;
        SetMarkScreen();
        SetZoomInEffect(Vector3.zero);
    }

    /// <summary>
    /// Opens the server selection dialog, and shows it only if opening it returned an instance.
    /// This form stays open.
    /// </summary>
    private void OnClickServerSelect(UITextButton obj)
    {
        DLG_Server_Select dLG_Server_Select = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Server_Select>(G_ID.DLG_SERVER_SELECT, string.Empty);
        if (null != dLG_Server_Select)
        {
            dLG_Server_Select.Show();
        }
    }

    private void OnClickMarkFlag(UITextButton obj)
    {
        TsLog.Log("OnClickMarkFlag");
        long guildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
        if (guildID <= 0)
        {
            return;
        }
        WORLDMAP_UNIT_INFO enthroneFlagPosGuild = NrTSingleton<WorldCellManager>.Instance.GetEnthroneFlagPosGuild(guildID);
        if (enthroneFlagPosGuild != null)
        {
            // The flag's server position is reduced by one on each axis before conversion, so a
            // flag at (20, 30) centres the view on (19, 29).
            Vector2 viewPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(enthroneFlagPosGuild.pos.m_iPosX - 1, enthroneFlagPosGuild.pos.m_iPosY - 1);
            world.move_view(viewPos.x, viewPos.y);
            SetMarkScreen();
            SetZoomInEffect(BT_Mark_Flag.transform.localPosition);
        }
    }

    private void OnClickCheckGuild()
    {
        bool value = CB_GuildMember.value;
        TsLog.Log("OnClickCheckGuild " + value);
        SetShowLayer(2, value);
        // Only the markers placed by the last SetGuildInfoMarkers call are toggled, together with
        // show layer 2.
        for (int i = 0; i < guildMarkerList.Count; i++)
        {
            if (!(null == guildMarkerList[i]))
            {
                guildMarkerList[i].gameObject.SetActive(value);
            }
        }
    }

    private void OnClickCheckEnthrone()
    {
        bool value = CB_Enthrone.value;
        TsLog.Log("OnClickCheckEnthrone " + value);
        SetShowLayer(3, value);
    }

    private void OnClickCheckFlag()
    {
        bool value = CB_Flag.value;
        TsLog.Log("OnClickCheckFlag " + value);
        SetShowLayer(4, value);
    }

    /// <summary>
    /// Buttons without data are ignored. An ID missing from the enthrone table does nothing.
    /// </summary>
    private void OnClickEnthroneBuilding(UITextButton obj)
    {
        if (obj.data == null)
        {
            return;
        }
        int enthroneId = (int)obj.data;
        TsLog.Log("OnClickEnthroneBuilding " + enthroneId);
        WORLD_ENTHRONE data = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetData(enthroneId);
        if (data != null)
        {
            // The view aims at size - 3 cells in from the entry's start on both axes. For size 5
            // and start (10, 40), the server target is (12, 42), which is then scaled and
            // centre-shifted like the guild positions.
            int offset = data.size - 3;
            Vector2 targetPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(data.xStart + offset, data.yStart + offset);
            targetPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(targetPos, new Vector2(100f, 100f));
            world.move_view(targetPos.x, targetPos.y);
            SetMarkScreen();
            SetZoomInEffect(obj.transform.localPosition);
        }
    }

    /// <summary>
    /// Every caller ends here, so every successful jump or recentre closes the big map.
    /// </summary>
    private void SetZoomInEffect(Vector3 devicePos)
    {
        Close();
    }
}
