using System;
using UnityEngine;
using UnityDefine;


/// <summary>
/// Merge를 쉽게 하기 위해서 Base의 ClientLogic에 찾기 쉽게 주석을 달아든다.
/// 
/// EditorInsert() : 추가되었다면 추가단위 포함해서 달아둔다.
/// EditorDelete() : 
/// EditorModify() :
/// </summary>
public class EvraVexLogic : NrTSingleton<EvraVexLogic>
{
    public const int mc_si32CameraStepCount = 8;

    public struct CAMERASET
    {
        public float fAngle;
        public float fDistance;
        public float fFOV;
        public float fFixed;
        public float fFog;
    };

    private int CameraStep = 0;
    /// <summary>
    /// One value per camera step, indexes 0 to 7.
    /// </summary>
    private float[] fVignetteStep = new float[8] { 10.0f, -7.0f, -4.0f, -1f, -0.5f, -0.3f, -0.1f, -0.1f };
    private Vector3 CameraRot = Vector3.zero;
    private bool bNPCTalkState = false;
    public bool bNoMoveByCharClick;
    private bool bReadyResponse = true;
    /// <summary>
    /// Public field that also has a setter; both paths write the same flag.
    /// </summary>
    public bool m_bMobileMove = true;


    private EvraVexLogic()
    {
        // Move requests start out allowed.
        bReadyResponse = true;
    }

    public void Clear()
    {
    }


    public float VignetteStepAlpha()
    {
        // Clamping again keeps step 8 in range, so steps 7 and 8 both read -0.1.
        int clampStep = Mathf.Clamp(CameraStep, 0, fVignetteStep.Length - 1);
        return fVignetteStep[clampStep];
    }


    public void SetCameraStep(int step)
    {
        // Clamps to 0..8, one past the last vignette index, so step 8 is valid here.
        CameraStep = Mathf.Clamp(step, 0, mc_si32CameraStepCount);
    }

    public int GetCameraStep()
    {
        return CameraStep;
    }

    public void SetCameraRot(Vector3 rot)
    {
        CameraRot = rot;
    }

    public Vector3 GetCameraRot()
    {
        return CameraRot;
    }
    public void SetNPCTalkState(bool talkstate)
    {
        bNPCTalkState = talkstate;
    }
    public bool GetNPCTalkState()
    {
        return bNPCTalkState;
    }

    /// <summary>
    /// 대화 시작 하겠다고 서버에 요구
    /// </summary>
    public void StartNPCTalk(int CharUnique)
    {
        PROTOCOL.GAME.GS_NPC_TALK_REQ NewReq = new PROTOCOL.GAME.GS_NPC_TALK_REQ();
        // The Int16 cast keeps only the low 16 bits of CharUnique.
        NewReq.i16CharUnique = (Int16)CharUnique;
        NewReq.i16TalkType = 1;  // 대화시작
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NPC_TALK_REQ, NewReq);
    }
    /// <summary>
    /// 대화 종료 하겠다고 서버에 요구
    /// </summary>
    public void EndNPCTalk(int CharUnique)
    {
        PROTOCOL.GAME.GS_NPC_TALK_REQ NewReq = new PROTOCOL.GAME.GS_NPC_TALK_REQ();
        NewReq.i16CharUnique = (Int16)CharUnique;
        NewReq.i16TalkType = 2;  // 대화 종료
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NPC_TALK_REQ, NewReq);
    }

    /// <summary>
    /// Scenes other than the world map, NPC trade and NPC item store are left unchanged.
    /// </summary>
    public void SetClearMiddleStage()
    {
        // On the world map with TID 0 the stage reloads. Otherwise the territory fields are reset
        // before the stage is popped.
        if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID == 0)
				GameMessage.Private.FacadeHandler.ReloadCurrentStage();
            else
            {
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID = 0;
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory = false;
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherCID = 0;
                GameMessage.Private.FacadeHandler.PopStage();
            }
            
        }
        else if (Teldetec.Framework.Stage.Scene.CurScene.Equals(Teldetec.Framework.Stage.Scene.Type.NPCTRADE) ||
                 Teldetec.Framework.Stage.Scene.CurScene.Equals(Teldetec.Framework.Stage.Scene.Type.NPC_ITEM_STORE))
        {
			GameMessage.Private.FacadeHandler.PopStage();
        }
    }

    /// <summary>
    /// Layer를 구분하기 전의 가칭. 현재 Hit할 수 있는 체크에서 Layer에 따라 어떤 값을 리턴하는지 체크하는 곳
    /// EditorDelete()
    /// </summary>
    public TsLayerMask LayerMaskForCharaterLocation
    {
        get
        {
            return TsLayer.DEFAULT + TsLayer.TERRAIN;
        }
    }

    /// <summary>
    /// Base의 IsCharTouch의 RayCast의 layerMask값을 지정하는 곳
    /// EditorInsert()
    /// </summary>
    public TsLayerMask LayerMaskForScreenPicking
    {
        get
        {
            return TsLayer.DEFAULT + TsLayer.TERRAIN + TsLayer.PC + TsLayer.NPC;
        }
    }

    public TsLayerMask LayerMaskForBattle
    {
        get
        {
            return TsLayer.TERRAIN + TsLayer.PC + TsLayer.DEFAULT;
        }
    }
    public TsLayerMask LayerMaskForBattleTerrain
    {
        get
        {
            return TsLayer.TERRAIN + TsLayer.DEFAULT;
        }
    }

    /// <summary>
    /// 캐릭터 바닥용 Raycasting Layer Mask를 만드는 함수 *** SelectingUnit 대표
    /// EditorInsert()
    /// </summary>
    [System.Obsolete]
    public int CharColliderLayerMask()
    {
        // Keeps terrain and the other layers, dropping characters, their decorations, fade objects
        // and ignore-raycast.
        TsLayerMask mask = TsLayer.EVERYTHING
            - TsLayer.PC
            - TsLayer.PC_DECORATION
            - TsLayer.NPC
            - TsLayer.FADE_OBJECT
            - TsLayer.IGNORE_RAYCAST;
        return (int)mask;
    }

    /// <summary>
    /// 캐릭터터치용 Raycasting Layer Mask를 만드는 함수 *** SelectUnitRenewal 대표
    /// EditorInsert()
    /// </summary>
    [System.Obsolete]
    public int CharClickLayerMask()
    {
        // Same as CharColliderLayerMask, except that terrain is removed and fade objects stay.
        TsLayerMask mask = TsLayer.EVERYTHING
            - TsLayer.PC
            - TsLayer.PC_DECORATION
            - TsLayer.NPC
            - TsLayer.TERRAIN
            - TsLayer.IGNORE_RAYCAST;
        return (int)mask;
    }


    /// <summary>
    ///  이동 요청 여부 체크 값 셋셋
    ///  EditorInsert()
    /// </summary>
    public void SetReadyResponse(bool bReady)
    {
        bReadyResponse = bReady;
    }
    /// <summary>
    ///  이동 요청 가능 여부 체크 가져와서 비교 함수
    ///  EditorInsert()
    /// </summary>
    public bool GetReadyResponse()
    {
        return bReadyResponse;
    }

    /// <summary>
    /// EditorInsert() : MobileMove값 셋
    /// </summary>
    public void SetMobileMove(bool bMobileMove)
    {
        m_bMobileMove = bMobileMove;
    }
    /// <summary>
    /// EditorInsert() : MobileMove값 가져오기
    /// </summary>
    public bool IsMobileMove()
    {
        return m_bMobileMove;
    }



}
