/*
 * Shows a general's name with a signed battle power change, then closes itself about four seconds
 * later. The caller passes the value and general id to SetChangeBattlePowerInfo and then calls
 * SetBattlePointLabel. Update runs the 3-second hold, starts one alpha tween, and closes after one
 * more second.
 */
using PROTOCOL;
using UnityEngine;

public class BattlePower_Dlg : Form, IUpdateable
{
    private float m_KeepTime = 3.0f;
    private float m_CloseTime = 0.0f;

    private UILabel m_Label_LaBP;

    private float m_BattlePower;
    private long m_Gid;

    //-------------------------------------------------------
    public BattlePower_Dlg() {}

    public override void OnInitComponent()
    {
        m_Label_LaBP = GetControl<UILabel>("Label_LaBP");
    }

    public override void OnInitData()
    {
        // Both timers are reset on each data init, so a reused dialog starts the full 3-second
        // hold again.
        m_KeepTime = 3.0f;
        m_CloseTime = 0.0f;
    }

    public override void OnShow()
    {
    }

    public override void OnHide()
    {
    }
    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
    }

    public void Update()
    {

        // The hold ends once the keep time goes below zero. From a start of 3.0 with 0.5-second
        // frames, that happens on the seventh frame.
        if (m_KeepTime < 0)
        {
            // The tween starts only on the first frame after the hold, while m_CloseTime is still
            // exactly zero.
            if (m_CloseTime == 0 && root.alpha > 0)
            {
                TweenAlpha.Begin(this.root.gameObject, 1.0f, 1.0f);
            }

            m_CloseTime += Time.deltaTime;
        }

        // Closing waits until more than one second has passed after the hold, so the total is
        // roughly four seconds.
        if (m_CloseTime > 1.0f)
        {
            Close();
        }

        m_KeepTime -= Time.deltaTime;
    }

    public void SetBattlePointLabel()
    {
        NrGeneral BattleG = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_Gid);
        // If the character manager has no general for m_Gid, the label is left unchanged.
        if (BattleG != null)
        {
            string tempStr = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempStr, NrTSingleton<TableText>.Instance.GetTextByInterface("266"), "GenName", BattleG.GetName());

            // Zero and positive values get an explicit plus, so 120 shows " +120" and 0 shows "
            // +0". Negative values already carry their minus sign, so -35 shows " -35".
            if (m_BattlePower >= 0)
            {
                tempStr += " +" + m_BattlePower;
            }
            else
            {
                tempStr += " " + m_BattlePower;
            }
            m_Label_LaBP.text = tempStr;
        }
    }

    //  외부 함수

    public void SetChangeBattlePowerInfo( float battlePower, long gid)
    {
        // This only stores the values. The label is not updated until SetBattlePointLabel is
        // called.
        m_BattlePower = battlePower;
        m_Gid = gid;
    }
}
