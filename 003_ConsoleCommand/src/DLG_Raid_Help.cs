/*
 * Raid help popup that fills five labels, Label_9 to Label_13, from the first five pickup-rate
 * table entries, putting each character's name and raid bonus damage into the label.
 */
using PROTOCOL;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using TsCommon;
using UnityEngine;

public class DLG_Raid_Help : Form
{
	private UILabel[] m_labels = new UILabel[5];

	public DLG_Raid_Help()
	{
	}

	public override void OnInitComponent()
	{
		base.OnInitComponent();
		base.container.isCloseBg = true;
		List<NrDataPickupRate> nrDataPickupRates = new List<NrDataPickupRate>();
		// The pickup table must hold at least five entries, since entries 0–4 are read by index.
		nrDataPickupRates.AddRange(NrTSingleton<NrTablePickupRate>.Instance.GetList());
		for (int i = 0; i < 5; i++)
		{
			this.m_labels[i] = base.dataBindContext.Get<UILabel>(string.Concat("Label_", (i + 9).ToString()));
			string empty = string.Empty;
			string str = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name((int)nrDataPickupRates[i].charKind);
			int rAIDADDDAMAGE = NrTSingleton<NrCharKindInfoManager>.Instance.Get_RAID_ADD_DAMAGE((int)nrDataPickupRates[i].charKind);
			// The label's existing text is the template, with "name" and "attack" as parameters,
			// and the result overwrites it.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref empty, new object[] { this.m_labels[i].text, "name", str, "attack", rAIDADDDAMAGE });
			this.m_labels[i].text = empty;
		}
	}
}
