/*
 * A full-screen modal dialog that shows up to three equipment items and closes on OK. SetComponent
 * binds three slots whose control names end in 01 to 03. SetData takes the item list from
 * EquipSimpleInfoManager, and ShowData then hides every slot and fills one slot for each valid
 * item, using the same index. SetData must run before ShowData or no slot is shown.
 */
using UnityEngine;
using System.Collections.Generic;


public class DLG_Equipsimple : UnityForms.EzForm
{
	public class Control_Item_Info
	{
		public UnityForms.DrawTexture dtItemFrame = null;						//아이템 아이콘 외곽 프레임
		public UnityForms.DrawTexture dtItem = null;							//아이템 아이콘
		public UnityForms.Label lblCondition = null;							//아이템 종류
		
		public void SetVisible(bool bVisible)
		{
			dtItemFrame.Visible = bVisible;
			dtItem.Visible = bVisible;
			lblCondition.Visible = bVisible;
		}
	}

	UnityForms.Button m_btnOk = null;			//확인버튼

	/// <summary>
	/// Number of slots; items past the third are never shown.
	/// </summary>
	const int MAX_CONTENT = 3;		
	List<Plugin_Item.GameItem> m_listItem = new List<Plugin_Item.GameItem>();
	List<Control_Item_Info> m_listControl = new List<Control_Item_Info>();

	public DLG_Equipsimple() : base() {}
public override void InitializeComponent() 
{
	UnityForms.EzForm form = this;
	NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "DLG_Equipsimple_Mobile", G_ID.EQUIP_SIMPLE_DLG, false);
	Draggable = false;
	SetScreenCenter();
	ShowBlackBG();
}

public override void SetComponent ()
{
	m_btnOk = GetControl("Button_ok") as UnityForms.Button;
	m_btnOk.AddValueChangedDelegate(OnClickOk);

	for(int i = 0; i < MAX_CONTENT; ++i)
	{
		Control_Item_Info control = new Control_Item_Info();
        // Two-digit suffixes: slot index 0 binds "DrawTexture_itemframe01".
        control.dtItemFrame = GetControl("DrawTexture_itemframe" + (i + 1).ToString("00")) as UnityForms.DrawTexture;
		control.dtItem = GetControl("DrawTexture_item" + (i + 1).ToString("00")) as UnityForms.DrawTexture;
        control.lblCondition = GetControl("Label_condition" + (i + 1).ToString("00")) as UnityForms.Label;

		m_listControl.Add(control);
	}
}

	public void SetData()
	{
		m_listItem.Clear();
		// The field now refers to the manager's list in place of the one cleared above.
		m_listItem = EquipSimpleInfoManager.GetInstance().GetList();
	}
	
	public void ShowData()
	{
		//리스트 초기화
		for(int i = 0; i < MAX_CONTENT; ++i)
		{
			m_listControl[i].SetVisible(false);
		}
		
		// Slots aren't compacted: an invalid item at index 1 leaves slot 2 hidden while item 2
		// fills slot 3.
		for(int i = 0; i < m_listItem.Count; ++i)
		{
			if(i >= MAX_CONTENT)
			{
				break;
			}
			
			long lUnique = m_listItem[i].m_lUnique;
			// Items with no id, or ids that aren't equipment, leave their slot hidden.
			if(lUnique <= 0 || Plugin_Item.Is_EquipItem(lUnique) == false)
			{
				continue;
			}
			
			string strName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(lUnique);

			//내용이 태그가 적용될 수 있으므로 텍스트로 처리한다
			m_listControl[i].lblCondition.Text = strName;
			
			//아이템 아이콘을 로드한다
			UIBaseInfoLoder tex = Item_Total_Manager.Get_Instance().Get_Item_Texture(lUnique);
			// Without a texture the icon keeps its earlier image, but the slot is still shown.
			if(tex != null)
			{
				m_listControl[i].dtItem.SetTexture(tex);
			}

			m_listControl[i].SetVisible(true);
		}
	}

	void OnClickOk(IUIObject obj)
	{
		//창을 닫는다.
		Close();
	}
}
