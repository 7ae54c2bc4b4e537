/*
 * Offers buttons that each request one building on a territory cell. Init stores the cell position
 * and shows the form centered on screen. Each building button carries a fixed number in Data.
 * OnButton sends that number and the stored cell in a TERRITORY_BUILD_ADD_REQ packet, then closes
 * the form.
 */
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class DLG_Build_Button_Temp : UnityForms.EzForm
{
	private UnityForms.Button m_btRice;

	private UnityForms.Button m_btWood;

	private UnityForms.Button m_btBarracks;

	private UnityForms.Button m_btMedicalCorps;

	private UnityForms.Button m_btCopperMine;

	private UnityForms.Button m_btClose;

	/// <summary>
	/// Cell position set by Init and read by OnButton; it stays 0 until Init is called.
	/// </summary>
	private int m_nCellpos;

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm self = this;
		TopMost = true;
		instance.LoadFileAll(eUIOsType.MOBILE, ref self, "Territory/DLG_Build_Button1", G_ID.DLG_BUILD_BUTTON_TEMP);
	}

	public override void SetComponent()
	{
		m_btClose = (GetControl("BT_Close") as UnityForms.Button);
		m_btClose.Click = OnCloseButton;
		m_btRice = (GetControl("BT_Rice") as UnityForms.Button);
		m_btRice.Data = 23;
		m_btRice.Click = OnButton;
		m_btWood = (GetControl("BT_Wood") as UnityForms.Button);
		m_btWood.Data = 22;
		m_btWood.Click = OnButton;
		m_btBarracks = (GetControl("BT_Barracks") as UnityForms.Button);
		m_btBarracks.Data = 18;
		m_btBarracks.Click = OnButton;
		m_btMedicalCorps = (GetControl("BT_MedicalCorps") as UnityForms.Button);
		m_btMedicalCorps.Data = 19;
		m_btMedicalCorps.Click = OnButton;
		m_btCopperMine = (GetControl("BT_CopperMine") as UnityForms.Button);
		m_btCopperMine.Data = 20;
		m_btCopperMine.Click = OnButton;
	}

	public override void InitData()
	{
		base.InitData();
	}

	public void Init(float a_fx, float a_fy, int a_nCellpos)
	{
		m_nCellpos = a_nCellpos;
		SetScreenCenter();
		Show();
	}

	public void OnButton(IUIObject obj)
	{
		UnityForms.Button button = obj as UnityForms.Button;
		GS_TERRITORY_ADD_BUILDING_REQ request = new GS_TERRITORY_ADD_BUILDING_REQ();
		request.i32Cellpos = m_nCellpos;
		// The cast expects Data to hold a boxed int, as SetComponent assigns.
		request.i32Building_Unique = (int)button.Data;
		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.TERRITORY_BUILD_ADD_REQ, request);
		// The form closes right after sending, without waiting for a server reply.
		Close();
	}

	private void OnCloseButton(IUIObject obj)
	{
		Close();
	}
}
