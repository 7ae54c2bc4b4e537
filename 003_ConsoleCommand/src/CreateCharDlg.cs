/*
 * Loads the character-creation layout and binds its controls to public fields for an outside
 * controller. These are the name field, the name-check button, and previous and next buttons plus
 * a drop-down for each of body, head and face. The random, next and cancel buttons are bound too.
 * No handlers are attached here. Several controls are dimmed with the shared fAlphaValues, and the
 * name field is capped in length.
 */
using UnityEngine;
using UnityForms;

public class CreateCharDlg : EzForm
{
	/// <summary>
	/// Static and shared by every instance. A change only affects controls set up by later
	/// SetComponent calls.
	/// </summary>
	public static float fAlphaValues = 0.6f;

	private DrawTexture _backImage;

	public TextField _chrName;

	public Button _checkName;

	public Button _bodyPrev;

	public Button _bodyNext;

	public DropDownList _bodyName;

	public Button _headPrev;

	public Button _headNext;

	public DropDownList _headName;

	public Button _facePrev;

	public Button _faceNext;

	public DropDownList _faceName;

	public Button m_RandomSelect;

	public Toggle m_tgBasicClothes;

	public Toggle m_tgBattleClothes;

	public Toggle m_tgOfficialClothes;

	public Button _next;

	public Button _cancel;

	public CreateCharDlg()
	{
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		instance.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_CreateChar", G_ID.CREATECHAR_DLG, false);
	}

	public DrawTexture BackImage
	{
		get
		{
			return this._backImage;
		}
	}

	public override void SetComponent()
	{
		// The maxLength set right after the lookup limits typed names to 11 characters.
		this._chrName = (base.GetControl("TextField_TextField35") as TextField);
		((UITextField)this._chrName).maxLength = 11;
		this._checkName = (base.GetControl("Button_Button25") as Button);
		this._checkName.SetAlpha(CreateCharDlg.fAlphaValues);
		this._bodyPrev = (base.GetControl("Button_Button28") as Button);
		this._bodyNext = (base.GetControl("Button_Button27") as Button);
		// Drop-downs are dimmed through their UIScrollList base, which is where the cast on the
		// next line reaches SetAlpha.
		this._bodyName = (base.GetControl("DropDownList_DropDownList23_C") as DropDownList);
		((UIScrollList)this._bodyName).SetAlpha(CreateCharDlg.fAlphaValues);
		this._headPrev = (base.GetControl("Button_Button28_C") as Button);
		this._headNext = (base.GetControl("Button_Button27_C") as Button);
		this._headName = (base.GetControl("DropDownList_DropDownList23_C_C") as DropDownList);
		((UIScrollList)this._headName).SetAlpha(CreateCharDlg.fAlphaValues);
		this._facePrev = (base.GetControl("Button_Button28_C_C") as Button);
		this._faceNext = (base.GetControl("Button_Button27_C_C") as Button);
		this._faceName = (base.GetControl("DropDownList_DropDownList23") as DropDownList);
		((UIScrollList)this._faceName).SetAlpha(CreateCharDlg.fAlphaValues);
		this.m_RandomSelect = (base.GetControl("Button_Button16") as Button);
		this.m_RandomSelect.SetAlpha(CreateCharDlg.fAlphaValues);
		this._next = (base.GetControl("Button_Button0") as Button);
		this._cancel = (base.GetControl("Button_Button1") as Button);
	}
}
