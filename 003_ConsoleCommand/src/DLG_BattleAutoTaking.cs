/*
 * Loads the mobile auto-play battle layout as a top-most form and does nothing else, since
 * SetComponent, SetPosition and Update are all empty.
 */
using UnityEngine;
using UnityForms;

//---------------------------------------------------------------------------------------------------------
// 실시간 배틀 - 자동 플레이 클래스
//---------------------------------------------------------------------------------------------------------

public class DLG_BattleAutoTaking : UnityForms.EzForm
{
	#region EzForm virtual func
	public DLG_BattleAutoTaking() : base() { }

	public override void InitializeComponent()
	{
		EzForm form = this;
		base.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUBASE_MOBILE, ref form, "Battle/DLG_BattleAutoTaking_mobile", G_ID.BATTLE_AUTOTAKING_DLG, true);
		
		SetPosition();
    }

	public override void SetComponent()
	{
    }

	public override void InitData()
	{
		base.InitData();
		// Calls the position hook again on every data init.
		SetPosition();
	}

	public void SetPosition()
	{
	}
	
    public override void Update()
    {
    }
    #endregion
}
