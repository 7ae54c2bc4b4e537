/*
 * Confirmation dialog for a territory resource expansion identified by a seal index. Data_Init
 * stores the index, fills up to four cost slots from the territory tables and then shows the form.
 * If the player owns less of any listed resource than required, the OK button is relabelled and
 * rewired to open the store's material tab instead of sending GS_TERRITORY_RESOURCE_EXPANSION_REQ.
 * Otherwise On_OK sends the request with the stored index and closes.
 */
using UnityEngine;
using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;

public class MsgBox_Texpansion_DLG : Form {

    UITextButton m_btnOK;
    UITextButton m_btClose;

    /// <summary>
    /// Four cost slots, matched by position to the entries returned by the territory tables;
    /// controls are named with suffixes 0 to 3.
    /// </summary>
    UITexture[] m_dtNeedItem = new UITexture[4];		// 필요한 자원
	UILabel[] m_laNeedItem = new UILabel[4];
	/// <summary>
	/// Seal index set by Data_Init and sent unchanged in the expansion request.
	/// </summary>
	int m_nSealingIndex;

	public override void OnInitComponent()
	{
        m_btnOK = GetControl<UITextButton>("Button_OK");
		m_btnOK.Click = On_OK;

        m_btClose = GetControl<UITextButton>("BT_Close");
        m_btClose.Click = On_Close;

		for (int i = 0; i < 4; ++i)
		{
			m_dtNeedItem[i] = GetControl<UITexture>(string.Format("DT_NeedResource{0}", i));
			m_laNeedItem[i] = GetControl<UILabel>(string.Format("La_NeedResource{0}", i));
		}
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

	}

	public override void OnRefresh()
	{

	}

    void On_OK(UITextButton obj)
    {
        GS_TERRITORY_RESOURCE_EXPANSION_REQ req = new GS_TERRITORY_RESOURCE_EXPANSION_REQ();
        req.i32SealIndex = m_nSealingIndex;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_RESOURCE_EXPANSION_REQ, req);
        Close();
    }

    /// <summary>
    /// Handler swapped onto the OK button by Set_NeedItem when a resource is short; it opens the
    /// store on its material tab and closes this dialog.
    /// </summary>
    void On_Buy_Resource(UITextButton obj)
    {
        Store_Dlg Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG);
        if (Dlg != null)
            Dlg.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
        Close();
    }

    void On_Close(UITextButton obj)
    {
        Close();
    }

	/// <summary>
	/// Indices of zero or less are ignored and the form is not shown. The index must be stored
	/// before Set_NeedItem, because the cost lookup reads it, and the form is shown only after the
	/// slots are filled.
	/// </summary>
	public void Data_Init(int a_nSealIndex)
	{
		if (a_nSealIndex <= 0)
			return;

		m_nSealingIndex = a_nSealIndex;

		Set_NeedItem();

		base.Show();
	}

	// 필요한 아이템 셋팅
	void Set_NeedItem()
	{
		// Both arrays are read at indices 0 to 3, so each must have at least four entries.
		long[] needItemUnique = Territory_Total_Manager.Get_Instance().Get_Expansion_NeedItem_Unique(m_nSealingIndex);
		int[] needItemNum = Territory_Total_Manager.Get_Instance().Get_Expansion_NeedItem_Num(m_nSealingIndex);

		for (int i = 0; i < m_dtNeedItem.Length; i++)
		{
			// Only the four resource kinds are handled; a slot whose kind matches none of them
			// keeps its previous texture and text.
			switch (needItemUnique[i])
			{
				case (long)Protocol.Plugin.Define.eItemKind.RICE_ITEMKIND:
					{
						m_dtNeedItem[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(needItemUnique[i]);

						// Compares the owned count with the requirement, for example owning 800
						// against a need of 1,000 marks this slot as short.
						int Num = Common_Item.GetItemNum((long)Protocol.Plugin.Define.eItemKind.RICE_ITEMKIND);

						if (Num < needItemNum[i])
						{
							// A short amount is prefixed with colour code "1204", and the OK
							// button switches to the store shortcut; one short slot is enough for
							// the switch.
							m_laNeedItem[i].text = "x" + NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + string.Format("{0:n0}", needItemNum[i]);
							m_btnOK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("513");
                            m_btnOK.Click = On_Buy_Resource;
                            
                        }
						else
							m_laNeedItem[i].text = "x" + needItemNum[i].ToString("n0");
					}
					break;

				case (long)Protocol.Plugin.Define.eItemKind.WOOD_ITEMKIND:
					{
						m_dtNeedItem[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(needItemUnique[i]);

						// Same check as for rice, using the wood count.
						int Num = Common_Item.GetItemNum((long)Protocol.Plugin.Define.eItemKind.WOOD_ITEMKIND);

						if (Num < needItemNum[i])
						{
							m_laNeedItem[i].text = "x" + NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + string.Format("{0:n0}", needItemNum[i]);
							m_btnOK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("513");
                            m_btnOK.Click = On_Buy_Resource;
                        }
						else
							m_laNeedItem[i].text = "x" + needItemNum[i].ToString("n0");
					}
					break;

				case (long)Protocol.Plugin.Define.eItemKind.METAL_ITEMKIND:
					{
						m_dtNeedItem[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(needItemUnique[i]);

						// Same check as for rice, using the metal item count.
						int Num = Common_Item.GetItemNum((long)Protocol.Plugin.Define.eItemKind.METAL_ITEMKIND);

						if (Num < needItemNum[i])
						{
							m_laNeedItem[i].text = "x" + NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + string.Format("{0:n0}", needItemNum[i]);
							m_btnOK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("513");
                            m_btnOK.Click = On_Buy_Resource;
                        }
						else
							m_laNeedItem[i].text = "x" + needItemNum[i].ToString("n0");
					}
					break;

				case (long)Protocol.Plugin.Define.eItemKind.POSSIL_ITEMKIND:
					{
						m_dtNeedItem[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(needItemUnique[i]);

						// Same check as for rice, using the POSSIL item count.
						int Num = Common_Item.GetItemNum((long)Protocol.Plugin.Define.eItemKind.POSSIL_ITEMKIND);

						if (Num < needItemNum[i])
						{
							m_laNeedItem[i].text = "x" + NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + string.Format("{0:n0}", needItemNum[i]);
							m_btnOK.text = NrTSingleton<TableText>.Instance.GetTextByInterface("513");
                            m_btnOK.Click = On_Buy_Resource;
                        }
						else
							m_laNeedItem[i].text = "x" + needItemNum[i].ToString("n0");
					}
					break;
			}
		}
	}
}
