using UnityEngine;

public class EventTrigger_GameMovie : EventTrigger
{
    public EventTrigger_GameMovie()
    {
    }

    // FixedUpdate()함수는 시간이 변경 될 수 있으므로 사용하지 않도록 한다. Update()를 사용하자
    public override void FixedUpdate()
    {
    }

    /// <summary>
    /// Runs TriggerUpdate once per rendered frame, so Time.time checks advance with frames.
    /// </summary>
    public void Update()
    {
        TriggerUpdate();
    }
}
