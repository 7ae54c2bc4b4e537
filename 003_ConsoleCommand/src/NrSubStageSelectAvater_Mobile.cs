using UnityEngine;
using UnityForms;
using Teldetec.Framework.Stage;

/// <summary>
/// Sub stage that shows the account's characters (slots 1 to 3, the characters of those IDs in
/// NrCharacterManager) in the mobile select form. A slot button selects its character; create
/// starts the stage's create flow while a slot is free, delete asks the delete manager, and enter
/// connects the selected character. Like the create sub-stage, each request runs one frame after
/// its button, once the form has drawn.
/// </summary>
public class NrSubStageSelectAvater_Mobile : NrSubStage
{
	private ISubStageMobile			m_ISubStgSvc;
	private SelectCharDlg_Mobile	m_Form;
	private int						m_iSelected = -1;

	public NrSubStageSelectAvater_Mobile(ISubStageMobile isn)
	{
		m_ISubStgSvc = isn;
	}

	public override void Start()
	{
		Scene.ChangeSubSceneType(Scene.SubType.SELECT);

		m_Form = (SelectCharDlg_Mobile)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.SELECTCHAR_DLG);
		if (m_Form == null)
			return;

		m_Form.create_button.Click = (IUIObject obj) => m_Form.createNow = true;
		m_Form.delete_button.Click = (IUIObject obj) => m_Form.deleteNow = true;
		m_Form.access_button.Click = (IUIObject obj) => m_Form.accessNow = true;

		m_iSelected = -1;
		for (int i = 0; i < m_Form.m_cCharUnit.Length; i++)
		{
			int slot = i;
			m_Form.m_cCharUnit[i].m_btSelect.Click = (IUIObject obj) => SelectSlot(slot);

			NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(i + 1);
			ShowHideCharName(i + 1, charBase != null);
			if (charBase == null)
				continue;

			m_Form.SetCharName(i, charBase.Get_Name(), charBase.GetLevel(), 0);
			m_Form.SetAllianceStr(i + 1, charBase);
			if (m_iSelected < 0)
				m_iSelected = i;
		}

		if (m_iSelected >= 0)
			SelectSlot(m_iSelected);
		m_Form.Show();
	}

	public override void Update()
	{
		if (m_Form == null)
			return;

		if (m_Form.createNow && _RunAfterDraw(ref m_Form.renderedPreviousFrameForCreation))
		{
			m_Form.createNow = false;
			// The stage's scene process moves on from IDLE: the camera zooms in and the create
			// sub-stage starts.
			if (System.Array.IndexOf(NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_bSlot, false) >= 0)
				m_ISubStgSvc.NextSceneProcess();
		}

		if (m_Form.deleteNow && _RunAfterDraw(ref m_Form.renderedPreviousFrameForDeletion))
		{
			m_Form.deleteNow = false;
			NrCharUser user = GetAvatarSelected();
			if (user != null)
				NrTSingleton<cCharacterDeleteManager>.Instance.OpenMsgConfirmDelete(user);
		}

		if (m_Form.accessNow && _RunAfterDraw(ref m_Form.renderedPreviousFrameForAccess))
		{
			m_Form.accessNow = false;
			_ConnectChar(GetAvatarSelected());
		}
	}

	// False on the frame a request comes in (the form draws it first), true on the next.
	static bool _RunAfterDraw(ref bool renderedPreviousFrame)
	{
		bool run = renderedPreviousFrame;
		renderedPreviousFrame = !run;
		return run;
	}

	void SelectSlot(int slot)
	{
		if (NrTSingleton<NrCharacterManager>.Instance.GetChar(slot + 1) == null)
			return;

		m_iSelected = slot;
		m_Form.SetSelectChar(slot);
	}

	bool _ConnectChar(NrCharUser user)
	{
		if (user == null)
			return false;

		long cid = user.GetPersonInfo().GetCID();
		NrTSingleton<NrMainSystem>.Instance.SetLastestCID(cid);
		return GameMessage.Private.FacadeHandler.Req_CONNECT_GAMESERVER_REQ(cid, NrGlobalReference.Instance.CURRENT_COUNTRY_CODE);
	}

	/// <summary>
	/// The selected character's game server answered: the game loads from StgInitialize, which
	/// connects the character now kept as the last played one.
	/// </summary>
	public void _StartGame()
	{
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.SELECTCHAR_DLG);
		GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.STG_INITIALIZE);
	}

	public NrCharUser GetAvatarSelected()
	{
		if (m_iSelected < 0)
			return null;
		return NrTSingleton<NrCharacterManager>.Instance.GetChar(m_iSelected + 1) as NrCharUser;
	}

	public void SelectChar_FirstCharacter()
	{
		for (int i = 0; i < NrCharAccountInfo.MAX_CHAR_SLOT; i++)
		{
			if (NrTSingleton<NrCharacterManager>.Instance.GetChar(i + 1) != null)
			{
				SelectSlot(i);
				return;
			}
		}
	}

	/// <summary>
	/// A character just made enters the game at once: the first one is selected and connected.
	/// </summary>
	public bool FirstConnectChar()
	{
		SelectChar_FirstCharacter();
		return _ConnectChar(GetAvatarSelected());
	}

	/// <summary>
	/// The selected character loses its highlight and the selection is dropped (its slot is
	/// being deleted).
	/// </summary>
	public void CharEffectDelete()
	{
		NrCharBase charBase = GetAvatarSelected();
		if (charBase != null)
			charBase.SetFloatMaterialInCharShader("_GrayMode", 0.0f);
		m_iSelected = -1;
	}

	/// <summary>
	/// pos is the slot's NrCharDefine.eCustomCharPos_Mobile, 1 to 3; 0 (the character being made)
	/// has no name in the form.
	/// </summary>
	public void ShowHideCharName(int pos, bool bShow)
	{
		if (m_Form == null)
			return;

		switch (pos)
		{
		case 1: m_Form.SetChar1NameVisible(bShow); break;
		case 2: m_Form.SetChar2NameVisible(bShow); break;
		case 3: m_Form.SetChar3NameVisible(bShow); break;
		}
	}
}
