/*
 * Lays out the character-select screen, which has create, start, delete and option buttons plus
 * three name labels that parse color tags. The original form size and button positions are
 * recorded once at setup. InitData uses them to re-center the row horizontally and pin it near the
 * bottom. The name methods place, size and fill each label from a rect supplied by the caller,
 * truncating coordinates to whole numbers.
 */
using UnityEngine;
using UnityForms;

public class SelectCharDlg : EzForm
{
	public Button _create;

	public Button _start;

	public Button _delete;

	public Button _System_Option;

	public ColorLabel _charName1;

	public ColorLabel _charName2;

	public ColorLabel _charName3;

	private Vector3 _create_OriginalCoordination = Vector3.zero;

	private Vector3 _start_OriginalCoordination = Vector3.zero;

	private Vector3 _delete_OriginalCoordination = Vector3.zero;

	public Vector2 m_originalFormSize = Vector2.zero;

	public SelectCharDlg()
	{
	}

	/// <summary>
	/// m_originalFormSize is recorded here, before any later resize, so InitData can center using
	/// the layout's designed width.
	/// </summary>
	public override void InitializeComponent()
	{
		UIBaseFileManager uiFileMgr = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		uiFileMgr.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_SelectChar", G_ID.SELECTCHAR_DLG, false);
		uiFileMgr.CreateControl(ref this._charName1, "Label_Label4");
		uiFileMgr.CreateControl(ref this._charName2, "Label_Label5");
		uiFileMgr.CreateControl(ref this._charName3, "Label_Label6");
		this.setNameLabel(this._charName1);
		this.setNameLabel(this._charName2);
		this.setNameLabel(this._charName3);
		this.m_originalFormSize = base.GetSize();
	}

	private void setNameLabel(ColorLabel _labelset)
	{
		// Uses character size 18 and multiline text, and parses color tags so names can carry
		// markup.
		_labelset.spriteText.SetCharacterSize(18f);
		_labelset.spriteText.multiline = 1;
		_labelset.spriteText.parseColorTags = true;
	}

	public override void SetComponent()
	{
		this._create = (base.GetControl("Button_Button0") as Button);
		this._start = (base.GetControl("Button_Button1") as Button);
		this._delete = (base.GetControl("Button_Button2") as Button);
		this._System_Option = (base.GetControl("Button_Button3") as Button);
		// These recorded positions are the base for every InitData. Without them, repeated calls
		// would accumulate offsets.
		this._create_OriginalCoordination = this._create.GetLocation();
		this._start_OriginalCoordination = this._start.GetLocation();
		this._delete_OriginalCoordination = this._delete.GetLocation();
	}

	public void SetChar1NamePos(Rect rect)
	{
		// Rect.xMin equals Rect.x, so all three labels position the same way. The int casts
		// truncate toward zero.
		this._charName1.SetLocation((float)((int)rect.x), (float)((int)rect.y));
	}

	public void SetChar2NamePos(Rect rect)
	{
		this._charName2.SetLocation((float)((int)rect.xMin), (float)((int)rect.y));
	}

	public void SetChar3NamePos(Rect rect)
	{
		this._charName3.SetLocation((float)((int)rect.xMin), (float)((int)rect.y));
	}

	public void SetChar1Name(Rect rect, string name)
	{
		this._charName1.SetLocation((float)((int)rect.x), (float)((int)rect.y));
		this._charName1.SetSize((float)((int)rect.width), (float)((int)rect.height));
		// maxWidth matches the rect width so long names wrap inside the label.
		this._charName1.spriteText.maxWidth = (int)rect.width;
		this._charName1.SetText(name);
	}

	public void SetChar2Name(Rect rect, string name)
	{
		this._charName2.SetLocation((float)((int)rect.xMin), (float)((int)rect.y));
		this._charName2.SetSize((float)((int)rect.width), (float)((int)rect.height));
		this._charName2.spriteText.maxWidth = (int)rect.width;
		this._charName2.SetText(name);
	}

	public void SetChar3Name(Rect rect, string name)
	{
		this._charName3.SetLocation((float)((int)rect.xMin), (float)((int)rect.y));
		this._charName3.SetSize((float)((int)rect.width), (float)((int)rect.height));
		this._charName3.spriteText.maxWidth = (int)rect.width;
		this._charName3.SetText(name);
	}

	public override void InitData()
	{
		// For example, a 1280-wide camera and a 960-wide original form give offsetX 160, so a
		// start button at x 400 moves to 560. A 720-high camera and 60-high buttons give y = 720 −
		// 90 = 630. The option button goes to 89% of screen width, 1% lower.
		float offsetX = (GUICamera.width - this.m_originalFormSize.x) * 0.5f;
		float y = GUICamera.height - (this._start.GetSize().y + this._start.GetSize().y / 2f);
		int startX = (int)(this._start_OriginalCoordination.x + offsetX);
		int createX = (int)(this._create_OriginalCoordination.x + offsetX);
		int deleteX = (int)(this._delete_OriginalCoordination.x + offsetX);
		int optionX = (int)ScreenUtil.GUIScreenToPercentX(89f);
		int optionY = (int)(y + ScreenUtil.GUIScreenToPercentY(1f));
		this._start.SetLocation((float)startX, y);
		this._create.SetLocation((float)createX, y);
		this._delete.SetLocation((float)deleteX, y);
		this._System_Option.SetLocation((float)optionX, (float)optionY);
	}

	public override void Update()
	{
		// Only in debug mode, holding LeftAlt and LeftShift and pressing Insert logs the current
		// NOUIMode. Base Update still runs every frame.
		if (NrGlobalReference.Instance.IsDebugMode && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Insert))
		{
			TsLog.LogWarning("QRS : NoUIMode is {0}" + NrTSingleton<FormsManager>.Instance.NOUIMode, new object[0]);
		}
		base.Update();
	}
}
