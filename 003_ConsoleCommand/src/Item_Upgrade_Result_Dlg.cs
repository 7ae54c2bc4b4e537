/*
 * Shows the result of an item upgrade: the upgraded item's icon, name and rank stars. It adds one
 * line per buff function, comparing the previous item's option values with the gain the upgrade
 * brings. SetInfo stores the upgraded item and the previous item. When both are present,
 * SetItemInfo fills the labels, requests a sound and places a level-up effect over the icon.
 * Option slots that share a buff function are summed into one ItmeUpgradeInfo before display.
 * Closing releases the effect, and the OK button also raises a form-button event.
 */
using System.Collections.Generic;
using UnityForms;

/// <summary>
/// One displayed option line: a buff function, its pre-upgrade value and the gain from the upgrade,
/// both scaled by the option rate.
/// </summary>
public class ItmeUpgradeInfo
{
	public int function;

	public float value;

	public float addValue;
}

public class Item_Upgrade_Result_Dlg : Form
{
	private UISprite[] m_DT_Star = new UISprite[5];

	private UITexture m_DT_ItemIcn;

	private UILabel[] m_LaOpName = new UILabel[5];

	/// <summary>
	/// Value labels paired by index with m_LaOpName; all start hidden and are shown only for the
	/// lines SetItemInfo fills.
	/// </summary>
	private UILabel[] m_La_OP = new UILabel[5];

	private UILabel m_La_ItemName;

	private UITextButton m_BT_OK;

	private Plugin_Item.GameItem m_Item;

	private Plugin_Item.GameItem m_ExItem;

	private BaseEffect m_ItemLevelUpEffect;

	public override void OnInitComponent()
	{
		for (int i = 0; i < 5; i++)
		{
			string name = $"DT_Star{i}";
			this.m_DT_Star[i] = base.GetControl<UISprite>(name);
		}
		for (int j = 0; j < 5; j++)
		{
			string name2 = $"La_OPName_{j}";
			this.m_LaOpName[j] = base.GetControl<UILabel>(name2);
			this.m_LaOpName[j].gameObject.SetActive(false);
			name2 = $"La_OP_{j}";
			this.m_La_OP[j] = base.GetControl<UILabel>(name2);
			this.m_La_OP[j].gameObject.SetActive(false);
		}
		this.m_DT_ItemIcn = base.GetControl<UITexture>("DT_ItemIcn");
		this.m_La_ItemName = base.GetControl<UILabel>("La_ItemName");
		this.m_BT_OK = base.GetControl<UITextButton>("BT_OK");
		this.m_BT_OK.Click = On_Click_Close;
		DummyItemUpgrade.IsActive = false;
	}

	public override void OnInitData()
	{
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
		if (this.m_ItemLevelUpEffect != null)
		{
			// A zero destroy time ends the effect, and clearing the field makes the next
			// SetItemInfo create a new one.
			this.m_ItemLevelUpEffect.SetDestroyTime(0f);
			this.m_ItemLevelUpEffect = null;
		}
	}

	private void On_Click_Close(UITextButton obj)
	{
		base.Close();
		// Raises the BT_OK click event for this form after closing it.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_UPGRADE_RESULT_DLG, "BT_OK", null);
	}

	public void SetInfo(Plugin_Item.GameItem item, Plugin_Item.GameItem exItem)
	{
		this.m_Item = item;
		this.m_ExItem = exItem;
		// Both items are stored even when one is null, but the labels are filled only when both
		// are present.
		if (this.m_Item == null || this.m_ExItem == null)
		{
			return;
		}
		this.SetItemInfo();
	}

	private void SetItemInfo()
	{
		this.m_DT_ItemIcn.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(this.m_Item.m_lUnique);
		this.m_La_ItemName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_Item.m_lUnique);
		for (int i = 0; i < 5; i++)
		{
			// Lights the first m_shRank stars: rank 3 lights stars 0 to 2 and leaves 3 and 4 as
			// background.
			if (i < (int)this.m_Item.m_shRank)
			{
				this.m_DT_Star[i].spriteName = "Win_I_Star";
			}
			else
			{
				this.m_DT_Star[i].spriteName = "Win_I_StarBG";
			}
		}
		List<ItmeUpgradeInfo> upgradeInfos = new List<ItmeUpgradeInfo>();
		for (int j = 0; j < 5; j++)
		{
			BUFF_DETAIL oldDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(this.m_ExItem.m_Option[j].m_BuffUnique);
			// Option slots whose old or new buff has no detail entry are left out.
			if (oldDetail == null)
			{
				continue;
			}
			BUFF_DETAIL newDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(this.m_Item.m_Option[j].m_BuffUnique);
			if (newDetail == null)
			{
				continue;
			}
			Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(this.m_ExItem.m_lUnique);
			// Scales by BuffOptions[j] read as a percentage, or by 1 past the end of that array.
			// For example, 150 with an old PARAM1 of 20 and a new one of 30 gives value 30 and
			// addValue 15.
			float optionRate = (j >= item_Total_Info.BuffOptions.Length) ? 1f : ((float)item_Total_Info.BuffOptions[j] / 100f);
			bool merged = false;
			// Slots with the same buff function are summed into one line, so each function appears
			// once and the list holds at most five entries.
			for (int k = 0; k < upgradeInfos.Count; k++)
			{
				if (upgradeInfos[k].function == oldDetail.Functions)
				{
					upgradeInfos[k].value += oldDetail.PARAM1 * optionRate;
					upgradeInfos[k].addValue += (newDetail.PARAM1 - oldDetail.PARAM1) * optionRate;
					merged = true;
				}
			}
			if (!merged)
			{
				ItmeUpgradeInfo upgradeInfo = new ItmeUpgradeInfo();
				upgradeInfo.function = oldDetail.Functions;
				upgradeInfo.value = oldDetail.PARAM1 * optionRate;
				upgradeInfo.addValue = (newDetail.PARAM1 - oldDetail.PARAM1) * optionRate;
				upgradeInfos.Add(upgradeInfo);
			}
		}
		// Line l uses label pair l; a function with no buff data leaves that pair hidden.
		for (int l = 0; l < upgradeInfos.Count; l++)
		{
			BUFF_KIND buffData = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(upgradeInfos[l].function);
			if (buffData == null)
			{
				continue;
			}
			string opText = string.Empty;
			float totalValue = upgradeInfos[l].value;
			float addValue = upgradeInfos[l].addValue;
			this.m_LaOpName[l].text = NrTSingleton<TableText>.Instance.GetTextByInterface(NrTSingleton<Item_Option_Manager>.Instance.Get_Option_Title_Lang(upgradeInfos[l].function));
			this.m_LaOpName[l].gameObject.SetActive(true);
			// When IsPercent is 0, both values are divided by 100 and passed as numbers to
			// interface text 1432.
			if (buffData.IsPercent == 0)
			{
				totalValue /= 100f;
				addValue /= 100f;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref opText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("1432"),
					"Value1",
					totalValue,
					"Value2",
					addValue
				});
				this.m_La_OP[l].text = opText;
				this.m_La_OP[l].gameObject.SetActive(true);
			}
			else
			{
				// The #.# format shows 12.34 as 12.3 but would drop the leading zero of a gain
				// below 1, so such gains use N1 instead: 0.5 shows as 0.5 rather than .5.
				string totalValueText = string.Format("{0:#.#}", totalValue);
				string addValueText;
				if (addValue >= 1f)
				{
					addValueText = string.Format("{0:#.#}", addValue);
				}
				else
				{
					addValueText = addValue.ToString("N1");
				}
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref opText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("1431"),
					"Value1",
					totalValueText,
					"Value2",
					addValueText
				});
				this.m_La_OP[l].text = opText;
				this.m_La_OP[l].gameObject.SetActive(true);
			}
		}
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GENERAL_EVOLUTION", TsAudioManager.EventAudioClipDownloaded);
		// The effect is created once, at 1.5 scale with no expiry; on later calls the icon object
		// is switched off and on instead of creating a second effect.
		if (this.m_ItemLevelUpEffect == null)
		{
			this.m_ItemLevelUpEffect = BaseEffectManager.GetInstance().CreateUnit(this.m_DT_ItemIcn.gameObject, "fx_advancement", new UnityEngine.Vector3(1.5f, 1.5f, 1f), float.PositiveInfinity);
		}
		else
		{
			this.m_DT_ItemIcn.gameObject.SetActive(false);
			this.m_DT_ItemIcn.gameObject.SetActive(true);
		}
		if (this.m_ItemLevelUpEffect != null)
		{
			// Centres the effect on the icon by moving half its size right and down, and places it
			// 10 units lower on z.
			this.m_ItemLevelUpEffect.SetPosition(new UnityEngine.Vector3(this.m_DT_ItemIcn.gameObject.transform.position.x + this.m_DT_ItemIcn.localSize.x / 2f, this.m_DT_ItemIcn.gameObject.transform.position.y - this.m_DT_ItemIcn.localSize.y / 2f, this.m_DT_ItemIcn.gameObject.transform.position.z - 10f));
		}
	}
}
