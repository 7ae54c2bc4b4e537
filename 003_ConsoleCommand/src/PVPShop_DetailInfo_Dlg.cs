/*
 * Loads the PvP shop detail dialog layout; clicking the background closes it.
 */
using UnityEngine;
using UnityForms;
using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;

public class PVPShop_DetailInfo_Dlg : EzForm
{
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Mobile_720, ref form, "Enthrone/dlg_PvPPShop_Detailinfo_mobile", G_ID.PVPSHOP_DETAILINFO_DLG, false);
		ShowBlackBG_Click_Close();
	}

	public override void SetComponent()
	{
	}
}
