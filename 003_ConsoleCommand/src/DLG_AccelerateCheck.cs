/*
 * Shows a centred, black-backed confirmation for the pet speed-up item. SetData fills the icon,
 * fills the explanation with the SCT_PET_SPEEDUP constant as its count, and shows how many of the
 * item the player holds. Both buttons only close the dialog.
 */
using UnityEngine;

using UnityForms;
using Protocol.Plugin.Define;

public class DLG_AccelerateCheck : EzForm
{
	private DrawTexture m_DtItemIcon;	 
	private Label m_LbExplan;		 
	private Label m_LbRemainItemCount; 
	private Button m_btnAccelerate_get;	
	private Button m_btnAccelerate_cancel;

	private OLD_ANIMAL_INFO m_AnimalInfo;

	public DLG_AccelerateCheck()
	{
	}
	
	public override void InitializeComponent()
	{		
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.MOBILE, ref form, "DLG_AccelerateCheck_mobile" , G_ID.ACCELERATE_CHECK_DLG, false );

		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		m_DtItemIcon		= GetControl("Accelerate_Icon") as DrawTexture;		
		m_LbExplan			= GetControl("Accelerate_explain") as Label;
		m_LbRemainItemCount	= GetControl("Accelerate_dragonballnum") as Label;
		m_btnAccelerate_get		= GetControl("Accelerate_get") as Button;	
		m_btnAccelerate_get.AddValueChangedDelegate(OnBtnClick_Send);
		m_btnAccelerate_cancel	= GetControl("Accelerate_cancel") as Button;
		m_btnAccelerate_cancel.AddValueChangedDelegate(OnBtnClick_Cancel);
	}

	public void SetData(OLD_ANIMAL_INFO _AnimalInfo)
	{
		m_AnimalInfo = _AnimalInfo;
		// The same item id is used for the icon here and for the held count below.
		UIBaseInfoLoder DtTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture(700072);
		m_DtItemIcon.SetTexture(DtTexture);

		// The constant is cast to int and substituted for the "count" parameter of message-box
		// text 582.
		int nUsedNum = (int)BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value( eSYSTEM_CONSTANT.SCT_PET_SPEEDUP );
		string strParam = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strParam, NrTSingleton<TableText>.Instance.GetTextByMessageBox( "582" ),"count", nUsedNum );
		m_LbExplan.SetText(strParam);

		//아이템 남은갯수
		int nItemNum = Common_Item.GetItemNum(700072);
		string strRemainCount = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strRemainCount, NrTSingleton<TableText>.Instance.GetText( "Interface" , "1788" ),"count", nItemNum );
		m_LbRemainItemCount.SetText( strRemainCount );
	}

	void OnBtnClick_Send (IUIObject obj)
	{
		Close();
	}

	void OnBtnClick_Cancel (IUIObject obj)
	{
		Close();
	}
}
