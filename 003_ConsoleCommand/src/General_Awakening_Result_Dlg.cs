/*
 * Loads its layout from the mobile UI file, binds the portrait, the two labels and the OK button
 * (which closes the dialog), and fills them in SetData.
 */
using UnityForms;

/// <summary>
/// The result of awakening a general: the awakened general's portrait, name and new grade.
/// </summary>
public class General_Awakening_Result_Dlg : EzForm
{
	private DrawTexture m_DT_GImage;
	private Label m_La_GName;
	private Label m_La_Grade;
	private Button m_BT_OK;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.mobile, ref form, "General/DLG_General_Awakening_Result_mobile", G_ID.GENERAL_AWAKENING_RESULT_DLG, false);
	}

	public override void SetComponent()
	{
		m_DT_GImage = GetControl("DT_GImage") as DrawTexture;
		m_La_GName = GetControl("La_GName") as Label;
		m_La_Grade = GetControl("La_Grade") as Label;
		m_BT_OK = GetControl("BT_OK") as Button;
		SetCloseButton(m_BT_OK);
	}

	/// <summary>
	/// SetComponent must have run first, since the controls are bound there. The grade is shown as
	/// its plain number.
	/// </summary>
	public void SetData(int charKind, int grade)
	{
		NrCharKindInfoManager kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance;
		m_DT_GImage.SetTexture(kindInfo.Get_Portrait(charKind, eCHAR_IMG_TYPE.STATUS));
		m_La_GName.SetText(kindInfo.Get_Char_Name(charKind));
		m_La_Grade.SetText(grade.ToString());
	}
}
