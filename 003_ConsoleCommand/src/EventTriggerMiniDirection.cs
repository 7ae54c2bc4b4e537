/*
 * Runs a short scripted scene as a singleton front end. It owns one MiniDirectionActor for the
 * scene's characters and one EventTriggerCamera for the shots, and forwards script commands to
 * them. StartMiniDirection hides characters, head-up entities and UI, opens the scene dialog and
 * tells the server the drama has started. StandByCamera must run before any camera command,
 * because every camera method uses _Camera directly. CloseMiniDirection restores general actors
 * and asks the camera to cut back. When the cut finishes, EndMiniDirection restores the normal
 * view, sends the end packet and drops the camera.
 */
using UnityEngine;
using System;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class EventTriggerMiniDirection : NrTSingleton<EventTriggerMiniDirection>
{
    /// <summary>
    /// Created once in the constructor and reused across scenes. Initialize and ClearMiniDirection
    /// empty it rather than replacing it.
    /// </summary>
    MiniDirectionActor          _Actor;
    /// <summary>
    /// Null until StandByCamera runs, and set back to null by EndMiniDirection.
    /// </summary>
    EventTriggerCamera          _Camera;
    /// <summary>
    /// True from StartMiniDirection until ClearMiniDirection.
    /// </summary>
    bool                        _ShowTime;

    public bool ShowTime    { get { return _ShowTime; } }

    /// <summary>
    /// Private, so no code outside this class can construct it.
    /// </summary>
    EventTriggerMiniDirection()
    {
        _Actor = new MiniDirectionActor();
    }

    public bool Initialize()
    {
        // Camera.main can be null. In that case only the actor list is cleared.
        if (null != Camera.main)
        {
            // Removes a controller left on the main camera so a new scene does not start with an
            // old one attached.
            MiniDirectionCameraController script = Camera.main.GetComponent<MiniDirectionCameraController>();
            if ( script != null )
                GameObject.Destroy(script);
        }

        _Actor.DelActorAll();
        return true;
    }
    public void Clear()
    {

    }

    public bool StartMiniDirection()
    {
        NrTSingleton<NrCharacterManager>.Instance.ShowHideAll(false);
        NrTSingleton<NrCharacterManager>.Instance.ShowHideHeadUpEntitys(false);
        // UI감추기
        NrTSingleton<FormsManager>.Instance.HideAll();
        // Loaded after HideAll, so that call cannot hide the scene dialog.
        NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.MINIDIRECTION_DLG);

        NrTSingleton<NrCharacterManager>.Instance.SetHeadupState(eSceneState.MINIDIRECTION);

        NrTSingleton<NrWayPointManager>.Instance.ClearMarksAll();        

        GS_SET_DRAMA_REQ packet = new GS_SET_DRAMA_REQ();
        // Paired with the type 2 packet in EndMiniDirection. Calling ClearMiniDirection directly
        // does not send that end packet.
        packet.SetType = 1; // 1. 시작, 2. 종료
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SET_DRAMA_REQ, packet);

        _ShowTime = true;
        return true;
    }
    public void StandByCamera(Type Camera)
    {
        // The type must derive from EventTriggerCamera and have a public parameterless
        // constructor. Otherwise the as-cast yields null and the Init call throws. For MiniCamera,
        // StandBy is what attaches MiniCameraController.
        _Camera = Activator.CreateInstance(Camera) as EventTriggerCamera;
        _Camera.Init(null);
        _Camera.StandBy(null);
    }
    public void ReadyMiniDirection()
    {
        
    }

    public void CloseMiniDirection()
    {
        // General actors are restored before the camera starts its return. EndMiniDirection is
        // handed to Cut and runs only once the cut completes.
        _Actor.RecoveryGeneral();
        _Camera.Cut(EndMiniDirection);
    }

    public void ClearMiniDirection()
    {
        // This relies on _Camera still being set, which is why EndMiniDirection clears the field
        // only after calling this method.
        _Camera.Destory(null);

        // 시네마 종료하면 조작이 되도록 한다
        CameraController.EnableControll = true;
        NrTSingleton<EvraVexLogic>.Instance.SetNPCTalkState(false);

        NrTSingleton<NrCharacterManager>.Instance.ShowHideAll(true);
        NrTSingleton<NrCharacterManager>.Instance.ShowHideHeadUpEntitys(true);

        _Actor.DelActorAll();
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.MINIDIRECTION_DLG);

        // A GUICamera must exist in the scene, because the next line reads it without checking for
        // null.
        GUICamera guiCamera = GameObject.FindObjectOfType(typeof(GUICamera)) as GUICamera;
        // Puts the GUI camera's fixed orthographic size back to 1.
        if (guiCamera.m_fFixedOrthographicSize != 1f) guiCamera.m_fFixedOrthographicSize = 1f;

        NrTSingleton<FormsManager>.Instance.Main_UI_Show(FormsManager.eMAIN_UI_VISIBLE_MODE.ON);

        _ShowTime = false;

        // NPC, 몬스터 헤드업 클릭 가능하게 바뀜
        NrTSingleton<NrCharacterManager>.Instance.SetHeadupState(eSceneState.NORMAL);
        NrTSingleton<NrCharacterManager>.Instance.UpdateQuestMobEffect();
        NrTSingleton<NrWayPointManager>.Instance.ReDraw();
    }

    //=================================================================
    // 미니시네마 종료 처리
    //=================================================================
    void EndMiniDirection()
    {
       // The order matters: the view is restored first, then the server is told, and only then is
       // _Camera released, because ClearMiniDirection still calls _Camera.
       ClearMiniDirection();

        GS_SET_DRAMA_REQ packet = new GS_SET_DRAMA_REQ();
        packet.SetType = 2; // 1. 시작, 2. 종료
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SET_DRAMA_REQ, packet);

        _Camera = null;
    }

    //=================================================================
    // Actor Manager
    //=================================================================
    public bool AddGeneral(string ActorName, bool Hide)
    {
        // The actor commands below pass straight through to _Actor, keyed by the actor's name.
        return _Actor.AddGeneral( ActorName, Hide );
    }

    public bool MakeActor(string ActorName, string CharKindCode, float X, float Y, short ViewAngle, bool Hide)
    {
        return _Actor.AddChar(ActorName, CharKindCode, X, Y, ViewAngle, Hide);
    }
    public bool IsMakeActor(string ActorName)
    {
        return _Actor.IsMakeChar(ActorName);
    }
    public void  DelActor(string ActorName)
    {
        _Actor.DelActor(ActorName);
    }
    public void  ShowActor(string ActorName, bool Show)
    {
        _Actor.ShowActor(ActorName, Show);
    }
    public void  ShowActorName( string ActorName, bool Show )
    {
        _Actor.ShowActorName(ActorName, Show);
    }
    public void  FadeActor(string ActorName, float StartValue, float EndValue, float ActionTime)
    {
        _Actor.FadeActor(ActorName, StartValue, EndValue, ActionTime);
    }

    public bool IsFadeActor(string ActorName)
    {
        return _Actor.IsFadeActor(ActorName);
    }

    public void ShowTalk(string ActorName, string TalkKey, float TalkTime)
    {
        // TalkKey is turned into display text through GetText before it reaches the actor.
        _Actor.ShowTalk(ActorName, GetText(TalkKey), TalkTime);
    }

    public void HideTalk(string ActorName)
    {
        _Actor.HideTalk(ActorName);
    }
    public void ShowChatEmoticon(string ActorName , string EmoticonName, float TalkTime)
    {
        _Actor.ShowChatEmoticon(ActorName, EmoticonName, TalkTime);
    }

    public void HideChatEmoticon(string ActorName)
    {
        _Actor.HideChatEmoticon(ActorName);
    }
    public bool IsMoveActor(string ActorName)
    {
        return _Actor.IsMove(ActorName);
    }

    public void MoveActor(string ActorName, float x, float y, float time)
    {
        _Actor.Move(ActorName, x, y, time);
    }
    public void WalkActor(string ActorName, float x, float y, float time)
    {
        _Actor.Walk(ActorName, x, y, time);
    }
    public void RunActor(string ActorName, float x, float y, float time)
    {
        _Actor.Run(ActorName, x, y, time);
    }
    public void StopActor(string ActorName)
    {
        _Actor.Stop(ActorName);
    }

    public void RotateActor(string ActorName, float Angle, float time)
    {
        _Actor.RotateActor(ActorName, Angle, time);
    }
    public BaseEffect EffectActor(string ActorName, string EffectCode, float time)
    {
        return _Actor.EffectActor(ActorName, EffectCode, time);
    }
    public void RideActor(string ActorName, string RideName)
    {
        _Actor.RideActor(ActorName, RideName);
    }
    public bool IsRideActor(string ActorName)
    {
        return _Actor.isRideActor(ActorName);
    }
    public float AniActor(string ActorName, string Ani)
    {
        return _Actor.AniActor(ActorName, Ani);
    }

    MiniDirectionActorController GetActorController(string ActorName)
    {
        return _Actor.GetController(ActorName);
    }
    public GameObject GetActorObject(string ActorName)
    {
        // Returns null when no controller exists for the name, as well as when the controller has
        // no object.
        MiniDirectionActorController Controller = _Actor.GetController(ActorName);
        if (Controller != null)
        {
            GameObject Target = Controller.GetGameObject();
            return Target;
        }

        return null;
    }

    public string GetText(string Key)
	{
        // The entry is split on '+' and the third field is shown. For example, "a+b+c" gives "c",
        // "a+b+c+d" still gives "c", and "a+b" gives an empty string.
        string Temp = NrTSingleton<NrTextMgr>.Instance.GetTextQuestDialogMini(Key);
        string[] Value = Temp.Split('+');
		if (Value.Length < 3)
			return string.Empty;

		return Value[2];
	}

    //=================================================================
    // Camera Controller
    //=================================================================
    public void  CameraQuake(int QuakeScaleX, int QuakeScaleY, float ActionTime)
    {
        // Camera commands pass their name as a string plus arguments. The names used for Move,
        // Position, Angle, FieldOfView and CameraPanning match MiniCamera's public methods.
        _Camera.Invoke("Quake", QuakeScaleX, QuakeScaleY, ActionTime);
    }
    public void  CameraMove(string ActorName, float ActionTime)
    {
        // The actor's x and z world coordinates become the point's x and y. For example, an actor
        // at (10, 2, 5) gives CameraMovePoint(10, 5, ActionTime).
        Vector3 Position = _Actor.GetPosition(ActorName);
        CameraMovePoint(Position.x, Position.z, ActionTime);
    }
    public void  CameraMovePoint(float x, float y, float ActionTime)
    {
        _Camera.Invoke("MovePoint", x, y, ActionTime);
    }

    public bool IsCameraAction()
    {
        // This reads the camera's property, so it depends on StandByCamera having run.
        return _Camera.IsCameraAction;
    }

    public void CameraMoveTo(float x, float y, float Angle, float Distance, float ActionTime)
    {
        _Camera.Invoke("MoveTo", x, y, Angle, Distance, ActionTime);
    }
    public void  CameraFollow(string ActorName, float ActionTime)
    {
        GameObject Target = _Actor.GetGameObject(ActorName);
        // Follow is sent only when the actor's object exists; otherwise the command is ignored.
        if ( Target != null )
            _Camera.Invoke("Follow", Target, ActionTime);
    }
    public void  CameraRotate(float Angle, float ActionTime)
    {
        _Camera.Invoke("Rotate", Angle, ActionTime);
    }
    public void  CameraZoomInOut(float Distance, float ActionTime)
    {
        _Camera.Invoke("ZoomInOut", Distance, ActionTime);
    }
    public void  CameraZoomInOut2(float Distance, float ActionTime)
    {
        _Camera.Invoke("ZoomInOut2", Distance, ActionTime);
    }
    public void CameraDOF( bool Use )
    {
        _Camera.Invoke("DOF", Use);
    }
    public void CameraFade( float Red, float Green, float Blue, float FadeInTime, float DurationTime, float FadeOutTime )
    {
        _Camera.Invoke("CameraFade", Red, Green, Blue, FadeInTime, DurationTime, FadeOutTime);
    }
    public void CameraFadeOut(float Red, float Green, float Blue, float ActionTime)
    {
        _Camera.Invoke("CameraFadeOut", Red, Green, Blue, ActionTime);
    }
    public void CameraFadeIn(float Red, float Green, float Blue, float ActionTime)
    {
        _Camera.Invoke("CameraFadeIn", Red, Green, Blue, ActionTime);
    }

    //=================================================================
    // 카메라 무브
    //=================================================================
    public void MiniMove(Vector3 Position, Vector3 Angle, float FieldOfView, float ActionTime)
    {
        _Camera.Invoke("MiniMove", Position, Angle, FieldOfView, ActionTime);
    }

    public void Move(Vector3 Position, float PositionMoveTime, Vector3 Angle, float AngleMoveTime, float FieldOfView, float FOVMoveTime, float ActionTime)
    {
        // In MiniCameraController, a negative per-part time falls back to ActionTime, and a zero
        // vector or a negative FieldOfView leaves that part unchanged.
        _Camera.Invoke("Move", Position, PositionMoveTime, Angle, AngleMoveTime, FieldOfView, FOVMoveTime, ActionTime);
    }

    public void Position( Vector3 Position )
    {
        _Camera.Invoke("Position", Position);
    }
    public void Angle(Vector3 Angle)
    {
        _Camera.Invoke("Angle", Angle);
    }
    public void FieldOfView(float FOV)
    {
        _Camera.Invoke("FieldOfView", FOV);
    }
    public void  CameraPanning(float Angle, float ActionTime)
    {
        _Camera.Invoke("CameraPanning", Angle, ActionTime);
    }
}
