/*
 * Keeps a name-keyed registry of MiniDirectionActorController components and routes scripted
 * direction commands (move, rotate, ride, animate, fade, talk, effects) to the controller
 * registered under a given actor name. Actors enter the registry through AddGeneral, AddChar or
 * AddActor. AddGeneral and AddChar build an IDSet and pass it to AddActor, which creates a holder
 * GameObject, attaches a controller and stores it. Per-actor commands look the name up first and
 * do nothing, or return false, 0, null or Vector3.zero, when no controller is registered. DelActor
 * and DelActorAll make controllers delete their character and then drop them from the registry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;

public class MiniDirectionActor
{
    /// <summary>
    /// Registry keyed by actor name. AddActor and AddChar refuse a name already present, so through
    /// them each name maps to at most one controller.
    /// </summary>
    public Dictionary<string, MiniDirectionActorController> m_ActorControllerList = new Dictionary<string, MiniDirectionActorController>();

    /// <summary>
    /// CloseAllActor and RecoveryGeneral act on the controller registered under this name and do
    /// nothing when no such controller exists.
    /// </summary>
    public static readonly string GeneralName = "General";
    public static readonly string YooBiName = "YooBi";
    public static readonly string GawanWooName = "GawanWoo";
    public static readonly string JangBiName = "JangBi";

    /// <summary>
    /// TryGetValue leaves the out value null on a miss, so an unknown name yields null.
    /// </summary>
    private MiniDirectionActorController GetActorController(string ActorName)
    {
        MiniDirectionActorController actorControllerOut = null;

        if (m_ActorControllerList.TryGetValue(ActorName, out actorControllerOut))
        {
            return actorControllerOut;
        }

        return null;
    }

    /// <summary>
    /// Gives the controller's character object, or null when the name is not registered.
    /// </summary>
    private NrCharBase GetActor(string ActorName)
    {
        MiniDirectionActorController actorControllerOut = null;

        if (m_ActorControllerList.TryGetValue(ActorName, out actorControllerOut))
        {
            return actorControllerOut.GetCharBase();
        }

        return null;
    }

    private bool IsActor(string ActorName)
    {
        return m_ActorControllerList.ContainsKey(ActorName);
    }

    public void Move(string ActorName, float x, float y, float time)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController != null)
        {
            actorController.Move(x, y, time);
        }
    }

    public void Walk(string ActorName, float x, float y, float time)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController != null)
        {
            actorController.Walk(x, y, time);
        }
    }

    public void Run(string ActorName, float x, float y, float time)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController != null)
        {
            actorController.Run(x, y, time);
        }
    }

    public void Stop(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController != null)
        {
            actorController.StopMove();
        }
    }

    /// <summary>
    /// An unknown name reports false, the same answer as an actor that is not moving.
    /// </summary>
    public bool IsMove(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return false;
        }

        return actorController.IsMove();
    }

    public void RotateActor(string ActorName, float Angle, float time)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.Rotate(Angle, time);
    }

    /// <summary>
    /// Hands back the controller's effect so the caller can attach a callback to it, as
    /// RecoveryGeneral does. It returns null for an unknown name.
    /// </summary>
    public BaseEffect EffectActor(string ActorName, string EffectCode, float time)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return null;
        }

        return actorController.Effect(EffectCode, time);
    }

    public void RideActor(string ActorName, string RideName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.Ride(RideName);
    }

    public bool isRideActor(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return false;
        }

        return actorController.IsRide();
    }

    /// <summary>
    /// Passes on the controller's result for the animation, or 0 when the name is not registered.
    /// </summary>
    public float AniActor(string ActorName, string Ani)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return 0f;
        }

        return actorController.Ani(Ani);
    }

	public MiniDirectionActorController GetController(string ActorName)
	{
		return GetActorController(ActorName);
	}
	
	/// <summary>
	/// 내 캐릭터 스폰.
	/// </summary>
	public bool AddGeneral(string ActorName, bool Hide)
	{
		// Uses the character stored under index 1 in the character manager. If that character is
		// absent, nothing is registered and the method returns false.
		NrCharBase mainChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);

		if (mainChar == null) {
			return false;
		}

		// Copies that character's unique and ID into a fresh IDSet. Actor is passed as false, the
		// same value AddChar uses when it takes over an existing on-screen character rather than
		// generating one.
		EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet IDSet = new EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet();
		IDSet.m_si16UID = mainChar.GetCharUnique(); IDSet.m_si32CID = mainChar.GetID();

		return AddActor(ActorName, IDSet, false, Hide);
	}
	
	/// <summary>
	/// 다른 캐릭터 스폰, client에서만 나타남.
	/// </summary>
    public bool AddActor(string ActorName, EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet IDSet, bool Actor, bool bHide)  
    {
        // Rejecting duplicates here also keeps Dictionary.Add below from throwing on an existing
        // key.
        if (IsActor(ActorName))
        {
            TsLog.LogWarning(string.Format("[EventTriggerMiniDirection] ActorManager : Have Equal CharName {0}", ActorName));
            return false;
        }

		// 3배속에서 걍 Instantiate 하면 Collect에 관해 NPC가 불필요한 상황에도 UnityGameObjectDestroyManager에 수집되어, 
		// 씬전환시 Destroy되는 차에, 그 이전에 Destroy돼버리는 문제 발생 이해 임시로 이와 같이 씬전환 Manager에 포함시킴.
		GameObject holderObject = new GameObject(typeof(MiniDirectionActorController).Name);
		TsSceneSwitcher.Instance.Collect(TsSceneSwitcher.ESceneType.Field, holderObject);
		// The controller is attached only after the holder has been handed to the scene switcher.
		MiniDirectionActorController actorController = holderObject.AddComponent<MiniDirectionActorController>();
		actorController.SetChar(ActorName, IDSet, Actor, bHide);
        // The controller is stored only after SetChar has received the name, IDs and flags.
        m_ActorControllerList.Add(ActorName, actorController);

        return true;
    }

	/// <summary>
	/// 해당 캐릭터가 화면 밖이면 스폰, 화면 내면 찾아줌.
	/// </summary>
    public bool AddChar(string ActorName, string CharKindCode, float X, float Y, int Angle, bool Hide)
    {
        // Both a name and a kind code are required. Without them nothing is created and the method
        // returns false.
        if (string.IsNullOrEmpty(ActorName) || string.IsNullOrEmpty(CharKindCode))
        {
            return false;
        }

        if (IsActor(ActorName))
        {
            TsLog.LogWarning(string.Format("[EventTriggerMiniDirection] ActorManager : Have Equal CharName {0}", ActorName));
            return false;
        }

        EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet IDSet = null;
        bool ActorNeedMake = false;

        // Resolves the kind code to a kind and asks the character manager for a live character of
        // that kind. The result may be null, which leads to the generate branch below.
        NrCharBase serverChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharKind(NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindByCode(CharKindCode));

        if (serverChar != null)
        {
            GameObject charObject = serverChar.GetCharObject();

            if (charObject != null)
            {
                // Converts the character's world position to screen pixels. The bounds test is
                // inclusive: on a 1920x1080 screen, x = 1920 counts as visible, but x = 2000 does
                // not and leads to a new client character.
                Camera cam = Camera.main;
                Vector3 pos = cam.WorldToScreenPoint(charObject.transform.position);

                if (pos.x >= 0f && pos.x <= Screen.width &&
                    pos.y >= 0f && pos.y <= Screen.height)
                {
                    ActorNeedMake = true;
                    // A visible character already wrapped by another registered controller is not
                    // reused, so two actor names never drive the same character through this path.
                    foreach (MiniDirectionActorController actorController in m_ActorControllerList.Values)
                    {
                        if (serverChar == actorController.GetCharBase())
                        {
                            ActorNeedMake = false;
                            break;
                        }
                    }
                }
            }
        }

        // This is the reuse path. ActorNeedMake is reset to false so AddActor learns the
        // controller did not create this character.
        if (ActorNeedMake)
        {
            IDSet = new EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet();
            IDSet.m_si16UID = serverChar.GetCharUnique();
            IDSet.m_si32CID = serverChar.GetID();

            ActorNeedMake = false;
        }
        else
        {
            // This branch runs when no matching character exists, it is off screen or has no
            // object, or it is already claimed. An unknown kind code aborts with false.
            CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(CharKindCode);
            if (charKindInfo == null)
            {
                return false;
            }

            // X and Y are ground-plane coordinates. X becomes x, Y becomes z, and the height comes
            // from the ground at that point.
            POS3D pos = new POS3D();
            pos.x = X;
            pos.y = EventTriggerGameHelper.GetGroundPosition(X, Y);
            pos.z = Y;

            // Angle is in degrees and becomes a unit direction on the ground plane: 0 gives
            // (0,0,1) and 90 gives (sin 90°, 0, cos 90°) = (1,0,0).
            float angle = (float)Angle * Mathf.Deg2Rad;
            POS3D dir = new POS3D();
            dir.x = 1f * Mathf.Sin(angle);
            dir.y = 0f;
            dir.z = 1f * Mathf.Cos(angle);
            
			// The generated character's IDSet goes to AddActor with ActorNeedMake true, marking it
			// as made by this controller.
			IDSet = NrTSingleton<EvraVexCharFactory>.Instance.GenerateClientChar(CharKindCode, pos, dir);
            ActorNeedMake = true;
        }

        return AddActor(ActorName, IDSet, ActorNeedMake, Hide);
    }

    public void DelActor(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        { 
            return;
        }

        // The controller deletes its character before the entry is removed, so it is still
        // reachable while Del runs.
        actorController.Del();
        m_ActorControllerList.Remove(ActorName);
    }

    public bool IsMakeChar(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        {
            return false;
        }

        return actorController.IsMake();
    }

    public void DelActorAll()
    {
        // Every controller is deleted first and the dictionary is cleared once afterwards, so the
        // collection is not changed while it is being enumerated.
        foreach (MiniDirectionActorController actorController in m_ActorControllerList.Values)
        {
            actorController.Del();
        }

        m_ActorControllerList.Clear();
    }

    public void CloseAllActor()
    {
        MiniDirectionActorController actorController = GetActorController(GeneralName);
        if (actorController == null)
        {
            return;
        }

        // The General is made visible and faded from 0.5 to 1.0 over 3.2, the same duration the
        // other actors use to fade out below.
        actorController.Show(true);
        actorController.Fade(0.5f, 1.0f, 3.2f);

        if (m_ActorControllerList != null)
        {
            // Entries are only read during enumeration, never removed. A null entry is skipped.
            foreach (string key in m_ActorControllerList.Keys)
            {
                if (key == GeneralName)
                {
                    continue;
                }

                MiniDirectionActorController ActorController = m_ActorControllerList[key];
                if (ActorController == null)
                {
                    continue;
                }

                // Only controllers whose RealActor is set fade to 0. Others keep their current
                // look.
                if (ActorController.RealActor)
                {
                    ActorController.Fade(0.8f, 0.0f, 3.2f);
                }
            }
        }
    }

    public void RecoveryGeneral()
    {
        MiniDirectionActorController actorController = GetActorController(GeneralName);
        if (actorController == null)
        {
            return;
        }

        // The effect is started with time 0 and the General is hidden at once. CloseAllActor,
        // which shows the General again, is attached to the effect's LoadInstant action. If Effect
        // is null, that action is never attached and the General stays hidden.
        BaseEffect Effect = actorController.Effect("event_absorb", 0f);
        actorController.Show(false);
        if (Effect != null)
        {
            Effect.LoadInstant = new Action(CloseAllActor);
        }
    }

    public void ShowActor(string ActorName, bool Show)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.Show(Show);
    }

    public void ShowActorName(string ActorName, bool Show)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.ShowName(Show);
    }

    public void FadeActor(string ActorName, float StartValue, float EndValue, float ActionTime)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        {
            return;
        }

        actorController.Fade(StartValue, EndValue, ActionTime);
    }

    public bool IsFadeActor(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        {
            return false;
        }

        return actorController.IsFade();

    }

    public void ShowTalk(string ActorName, string Talk, float TalkTime)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.Talk(Talk, TalkTime);
    }

    public void HideTalk(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }
    }

    public void ShowChatEmoticon(string ActorName, string EmoticonText, float TalkTime)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.ChatEmoticon(EmoticonText, TalkTime);
    }

    public void HideChatEmoticon(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);

        if (actorController == null)
        {
            return;
        }

        actorController.HideChatEmoticon();
    }

    /// <summary>
    /// Returns the controller's own transform position. Vector3.zero for an unknown name cannot be
    /// told apart from an actor standing at the origin.
    /// </summary>
    public Vector3 GetPosition(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        {
            return Vector3.zero;
        }

        return actorController.transform.position;
    }

    public GameObject GetGameObject(string ActorName)
    {
        MiniDirectionActorController actorController = GetActorController(ActorName);
        if (actorController == null)
        {
            return null;
        }

        // Returns the GameObject of the controller transform's parent, not the object the
        // controller component sits on.
        return actorController.transform.parent.gameObject;
    }
}
