/*
 * A dialog loaded from its UI file that repositions itself every frame to sit horizontally centred
 * on a target GameObject's screen position. It closes itself whenever the target reference or its
 * object is null.
 */
using UnityEngine;
using UnityForms;

public class Battle_PowerDlg : EzForm
{
    TsWeakReference<GameObject> m_goTarget = null;    // 위치를 새로 계산하기 용이하게 하기위해 타겟을 잡습니다.
    public Battle_PowerDlg()
    {
	}

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "Plunder/DLG_Battle_Power", G_ID.DLG_BATTLE_POWER, false);
    }

    public override void SetComponent()
    {
    }

    public override void Update()
    {
        base.Update();
        UpdatePosition();
    }

    public void Set(GameObject pkTarget, long nFightPower)
    {
        Close();
    }

    public void UpdatePosition()
    {
        if (null == m_goTarget)
        {
            Close();
            return;
        }

        if (m_goTarget.CastedTarget == null)
        {
            Close();
            return;
        }
        
        Vector3 vecTarget = Vector3.zero;
        vecTarget = m_goTarget.CastedTarget.transform.position;
        vecTarget = GUICamera.WorldToEZ(vecTarget);

        // Shifting left by half the width centres the dialog on the target's x.
        vecTarget.x -= GetSizeX() / 2f;
        SetLocation(vecTarget.x, vecTarget.y);
    }
}
