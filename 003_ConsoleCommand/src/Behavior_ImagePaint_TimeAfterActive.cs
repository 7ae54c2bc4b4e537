/*
 * After a wait counted from Init, passes m_Image with its position, layout and timings to
 * EventTriggerHelper.SetDramaImage. Excute then keeps returning true until the fade-in, paint and
 * fade-out times have all elapsed. _StartTime is taken when the image is set, so the display time
 * counts from that moment rather than from Init.
 */
using UnityEngine;

public class Behavior_ImagePaint_TimeAfterActive : EventTriggerItem_Behavior, EventTriggerItem_TimeAfterActive
{
    public Texture m_Image;

    public UI_GameDramaImage.Layout_Width m_WidthLayout;
    public UI_GameDramaImage.Layout_Height m_HeightLayout;
    public float m_X = 0;
    public float m_Y = 0;

    public float m_PaintTime = 0;
    public float m_FadeInTime = 0;
    public float m_FadeOutTime = 0;

    private float _StartTime = 0;

    public float m_WaitTime_Second = 0;
    protected bool m_bExcute = false;
    protected float m_fWaitStartTime;

    public override void Init()
    {
        m_fWaitStartTime = Time.time;
        m_bExcute = false;
    }

    public override bool Excute()
    {
        if (m_bExcute == false)
        {
            if (System.Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
            {
                m_bExcute = true;

                // The image is set in the same call that ends the wait, whereas the items that
                // only flip a flag act on the following call. This item is passed along with the
                // settings.
                EventTriggerHelper.SetDramaImage(m_Image, m_X, m_Y, m_WidthLayout, m_HeightLayout, m_PaintTime, m_FadeInTime, m_FadeOutTime, false, this);
                _StartTime = Time.time;
            }
        }
        else
        {
            // With a fade-in of 0.5, a paint time of 2 and a fade-out of 0.5, all starting at
            // 12.0, this returns false from Time.time 15.0.
            if (Mathf.Abs(_StartTime - Time.time) >= m_FadeInTime + m_PaintTime + m_FadeOutTime)
            {
                return false;
            }
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

    public override float ExcuteTiemSecond()
    {
        return m_FadeInTime + m_PaintTime + m_FadeOutTime;
    }

    public override string GetComment()
    {
        string ImageName = string.Empty;
        if (m_Image != null)
            ImageName = m_Image.name;

        return ImageName + "이미지를 " + ExcuteTiemSecond().ToString() + "초 동안 그린다.";
    }
    #region Set-Get TimeAfterActive Attribute
    public float m_fWaitTime_Second
    {
        get { return m_WaitTime_Second; }
        set { m_WaitTime_Second = value; }
    }
    #endregion
}
