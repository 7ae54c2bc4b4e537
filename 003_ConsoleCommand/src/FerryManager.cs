using UnityEngine;

/// <summary>
/// 영지 수송선 관리 매니저: the cargo ship of the transport building that brings the timed
/// reward (Time_RewardManager). While the reward is on its way (CHECKING) the ship sails in from
/// the sea towards the pier, arriving when the time left runs out; once it is there (DONE) or the
/// rewards of the day are over (END) it lies at the pier; with no reward (NONE) it is not shown.
/// </summary>
public class FerryManager
{
    // 수송선 출발 위치와 부두 위치
    private static readonly Vector3 seaPosition = new Vector3(-2300f, -900f, -60f);
    private static readonly Vector3 pierPosition = new Vector3(-1900f, -700f, -60f);

    Transform territoryTransform = null;

    Time_RewardManager.Time_Reward_State state = Time_RewardManager.Time_Reward_State.NONE;

    long departTick = 0L;
    long arriveTick = 0L;
    long ferryId = -1;

    public void Initialize(DLG_TerritoryMain _territory)
    {
        if (_territory == null) return;
        if (_territory.container.formUI == null) return;

        territoryTransform = _territory.container.formUI.transform;
    }

    /// <summary>
    /// The reward state and the seconds left until the ship arrives, as the server sent them.
    /// </summary>
    public void SetFerryState(short checkState, int leftTime)
    {
        state = (Time_RewardManager.Time_Reward_State)checkState;
        departTick = Plugin_Common.LossSecond_To_Ticks(0L);
        arriveTick = Plugin_Common.LossSecond_To_Ticks((long)Mathf.Max(0, leftTime));
        if (state == Time_RewardManager.Time_Reward_State.CHECKING && leftTime <= 0)
        {
            state = Time_RewardManager.Time_Reward_State.DONE;
        }
        ShowFerry();
    }

    public Time_RewardManager.Time_Reward_State GetState()
    {
        return state;
    }

    /// <summary>
    /// Moves the sailing ship on and lays it at the pier when its time is up.
    /// </summary>
    public void Update()
    {
        if (state != Time_RewardManager.Time_Reward_State.CHECKING) return;

        if (Plugin_Common.Is_End_Time(arriveTick))
        {
            state = Time_RewardManager.Time_Reward_State.DONE;
            ShowFerry();
            return;
        }

        tk2dManager.Tk2dObject ferry = NrTSingleton<tk2dManager>.Instance.GetTk2Obj(ferryId);
        if (ferry == null) return;
        ferry.SetPosition(GetSailPosition());
    }

    public void Clear()
    {
        if (ferryId > 0)
        {
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(ferryId);
        }
        ferryId = -1;
    }

    private void ShowFerry()
    {
        if (state == Time_RewardManager.Time_Reward_State.NONE || territoryTransform == null)
        {
            Clear();
            return;
        }

        Vector3 position = (state == Time_RewardManager.Time_Reward_State.CHECKING) ? GetSailPosition() : pierPosition;
        if (NrTSingleton<tk2dManager>.Instance.GetTk2Obj(ferryId) == null)
        {
            ferryId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.CARGOSHIP, territoryTransform, position, 12), false);
            NrTSingleton<tk2dManager>.Instance.SetDirection(ferryId, tk2dManager.Tk2dObject.eDirection.NorthEast);
        }
        else
        {
            NrTSingleton<tk2dManager>.Instance.GetTk2Obj(ferryId).SetPosition(position);
        }
        tk2dManager.Tk2dObject.eState animation = (state == Time_RewardManager.Time_Reward_State.CHECKING) ? tk2dManager.Tk2dObject.eState.walk : tk2dManager.Tk2dObject.eState.idle;
        NrTSingleton<tk2dManager>.Instance.SetState(ferryId, animation, true);
    }

    /// <summary>
    /// Where the ship is on its way: the share of the sailing time gone, from the sea to the pier.
    /// </summary>
    private Vector3 GetSailPosition()
    {
        long total = arriveTick - departTick;
        if (total <= 0L) return pierPosition;

        float rate = Mathf.Clamp01((float)(System.DateTime.Now.Ticks - departTick) / (float)total);
        return Vector3.Lerp(seaPosition, pierPosition, rate);
    }
}
