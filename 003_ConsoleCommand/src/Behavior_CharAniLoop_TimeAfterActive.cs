/*
 * After a wait counted from Init, crossfades Character's legacy Animation into Ani, sets it to
 * loop and finishes in that same Excute call by returning false. Before the wait ends, Excute
 * returns true. Ani is cleared after use, so GetComment and ExcuteTiemSecond report nothing
 * afterwards.
 */
using UnityEngine;

public class Behavior_CharAniLoop_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public GameObject Character;
    public AnimationClip Ani;
    public float WaitTime_Second = 0;

    private float m_fWaitStartTime;
    public float FadeLength = 0.3f;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
    }

    public override bool Excute()
    {
        if (Mathf.Abs(m_fWaitStartTime - Time.time) >= WaitTime_Second)
        {
            m_Excute = true;

            // AddAniClip's result gates only the playback. When it returns false, Ani is still
            // cleared and the item still finishes.
            if (EventTriggerHelper.AddAniClip(Character, Ani))
            {
                Ani.wrapMode = WrapMode.Loop;

                Character.GetComponent<Animation>()[Ani.name].wrapMode = WrapMode.Loop;
                Character.GetComponent<Animation>().playAutomatically = false;
                Character.GetComponent<Animation>().clip = Ani;
                Character.GetComponent<Animation>().CrossFade(Ani.name, FadeLength);
            }

            Ani = null;

            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override string GetComment()
    {
        string CharName = string.Empty;
        if (Character != null)
            CharName = Character.name;

        string AniName = string.Empty;
        if (Ani != null)
            AniName = Ani.name;

        return WaitTime_Second.ToString() + "초 후 " + CharName + "캐릭터가 " + AniName + "에니메이션을 루프로 재생한다.";
    }

    /// <summary>
    /// Reports one pass of the clip even though the clip loops, and returns 0 once Ani has been
    /// cleared.
    /// </summary>
    public override float ExcuteTiemSecond()
    {
        if (Ani != null)
            return Ani.length;

        return 0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.OBJECT;
    }

    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return WaitTime_Second; }
        set { WaitTime_Second = value; }
    }
    #endregion
}
