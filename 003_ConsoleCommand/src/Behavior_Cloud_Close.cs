/*
 * Covers or uncovers the screen with the loading page's cloud effect, chosen by m_bClose. Excute
 * looks up the loading page dialog, starts the effect on the first call of a run and keeps
 * returning true afterwards. InitExcute clears the flag and the cached dialog so that the effect
 * can fire again on the next run.
 */
using UnityEngine;

public class Behavior_Cloud_Close : EventTriggerItem_Behavior
{
    public Behavior_Cloud_Close()
    {
        
    }

    public bool m_bClose = true;

    protected DLG_Loadingpage _OpenForm;

    public override void Init()
    {
        _OpenForm = UIMgr.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE, string.Empty);
    }

    public override void InitExcute()
    {
        m_Excute = false;

        _OpenForm = null;
    }

    public override bool Excute()
    {
        if (m_Excute == false)
        {
            _OpenForm = UIMgr.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE, string.Empty);

            // If the loading page is not open, the behavior ends without marking itself as run.
            if (_OpenForm == null)
                return false;

            if (m_bClose == true)
            {
                _OpenForm.EfCloud_Close();
            }
            else
            {
                _OpenForm.EfCloud_Open();
            }
        }

        // Set after the first successful call, so later calls skip the effect and it starts only
        // once per run.
        m_Excute = true;
        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        if (m_bClose == true)
        {
            return string.Format("화면을 구름으로 덮는다");
        }

        return string.Format("화면에 구름을 걷히다.");
    }

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }

    public override bool IsVaildValue()
    {
        return true;
    }
}
