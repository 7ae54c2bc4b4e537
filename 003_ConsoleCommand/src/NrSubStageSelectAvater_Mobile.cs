using UnityForms;
using PROTOCOL.WORLD;
using Teldetec.Framework.Stage;

/// <summary>
/// Sub stage that runs the mobile character select. The account's characters (the world
/// server's character list) stand on the scene's slot positions and fill the select window's
/// slots; the window picks one, starts the make step (the stage zooms in and moves on), asks to
/// delete the picked one or enters the game with it. As in the make step, a button only raises
/// the window's request flag and Update carries it out a frame later.
/// </summary>
public class NrSubStageSelectAvater_Mobile : NrSubStage
{
	private ISubStageMobile			m_ISubStgSvc;
	private SelectCharDlg_Mobile	m_Form;

	/// <summary>
	/// The picked slot (0 to 2), -1 while none is picked.
	/// </summary>
	private int						m_nSelectSlot = -1;

	/// <summary>
	/// The account's character count the slots were last shown for.
	/// </summary>
	private int						m_nShownCharCount;

	public NrSubStageSelectAvater_Mobile(ISubStageMobile isn)
	{
		m_ISubStgSvc = isn;
	}

	public override void Start()
	{
		m_nSelectSlot = -1;
		m_Form = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.SELECTCHAR_DLG) as SelectCharDlg_Mobile;
		if (m_Form == null)
			return;

		m_Form.create_button.Click += ClickCreate;
		m_Form.delete_button.Click += ClickDelete;
		m_Form.access_button.Click += ClickAccess;
		for (int i = 0; i < m_Form.m_cCharUnit.Length; i++)
		{
			int nSlot = i;
			m_Form.m_cCharUnit[i].m_btSelect.Click += delegate(IUIObject obj) { SelectChar(nSlot); };
		}

		ShowAccountChars();
		SelectChar_FirstCharacter();
	}

	/// <summary>
	/// Each slot of the account's list shows its character (made on the slot's position the
	/// first time it is shown) and name; an empty slot shows none. The list changes after Start
	/// too: a made character's answer comes after the make step has gone back here.
	/// </summary>
	private void ShowAccountChars()
	{
		NrCharAccountInfo kAccount = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
		m_nShownCharCount = kAccount.m_siCharListNum;
		for (int i = 0; i < m_Form.m_cCharUnit.Length && i < kAccount.m_bSlot.Length; i++)
		{
			NEW_CHAR_INFO kInfo = kAccount.m_kCharInfo[i];
			bool bHas = kAccount.m_bSlot[i] && kInfo != null;
			if (bHas)
			{
				NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(i + 1);
				if (kChar == null || kChar.GetCharID() != kInfo.CID)
					NrTSingleton<NrCharacterManager>.Instance.SetSelectChar(i, kInfo);
				m_Form.SetCharName(i, TKString.NEWString(kInfo.szCharName), kInfo.Level, kInfo.CharKind);
			}
			ShowHideCharName(i + 1, bHas);
		}
	}

	private void ClickCreate(IUIObject obj)
	{
		m_Form.createNow = true;
	}

	private void ClickDelete(IUIObject obj)
	{
		m_Form.deleteNow = true;
	}

	private void ClickAccess(IUIObject obj)
	{
		m_Form.accessNow = true;
	}

	/// <summary>
	/// Each request waits one rendered frame, then runs once: make (the stage's zoom-in leads to
	/// the make step), delete (the delete manager's confirm) or enter (the first connect).
	/// </summary>
	public override void Update()
	{
		if (m_Form == null)
			return;

		if (m_nShownCharCount != NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siCharListNum)
		{
			ShowAccountChars();
			if (m_nSelectSlot < 0)
				SelectChar_FirstCharacter();
		}

		if (m_Form.createNow && !m_Form.creationInProcess)
		{
			if (m_Form.renderedPreviousFrameForCreation)
			{
				m_Form.creationInProcess = true;
				m_ISubStgSvc.NextSceneProcess();
				m_Form.createNow = false;
				m_Form.creationInProcess = false;
				m_Form.renderedPreviousFrameForCreation = false;
			}
			else
				m_Form.renderedPreviousFrameForCreation = true;
		}

		if (m_Form.deleteNow && !m_Form.deletionInProcess)
		{
			if (m_Form.renderedPreviousFrameForDeletion)
			{
				m_Form.deletionInProcess = true;
				NrCharUser kChar = GetAvatarSelected();
				if (kChar != null)
					NrTSingleton<cCharacterDeleteManager>.Instance.OpenMsgConfirmDelete(kChar);
				m_Form.deleteNow = false;
				m_Form.deletionInProcess = false;
				m_Form.renderedPreviousFrameForDeletion = false;
			}
			else
				m_Form.renderedPreviousFrameForDeletion = true;
		}

		if (m_Form.accessNow && !m_Form.accessInProcess)
		{
			if (m_Form.renderedPreviousFrameForAccess)
			{
				m_Form.accessInProcess = true;
				GameMessage.MsgHandler.Handle("OnFirstConnectChar");
				m_Form.accessNow = false;
				m_Form.accessInProcess = false;
				m_Form.renderedPreviousFrameForAccess = false;
			}
			else
				m_Form.renderedPreviousFrameForAccess = true;
		}
	}

	private void SelectChar(int a_nSlot)
	{
		NEW_CHAR_INFO[] kInfos = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_kCharInfo;
		if (a_nSlot < 0 || a_nSlot >= kInfos.Length || kInfos[a_nSlot] == null)
			return;
		m_nSelectSlot = a_nSlot;
		if (m_Form != null)
			m_Form.SetSelectChar(a_nSlot);
	}

	/// <summary>
	/// Picks the character of the lowest slot that holds one.
	/// </summary>
	public void SelectChar_FirstCharacter()
	{
		NrCharAccountInfo kAccount = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
		for (int i = 0; i < kAccount.m_bSlot.Length; i++)
		{
			if (kAccount.m_bSlot[i] && kAccount.m_kCharInfo[i] != null)
			{
				SelectChar(i);
				return;
			}
		}
		m_nSelectSlot = -1;
	}

	/// <summary>
	/// The picked character goes (it is being deleted): nothing stays picked.
	/// </summary>
	public void CharEffectDelete()
	{
		m_nSelectSlot = -1;
	}

	/// <summary>
	/// a_nPos is a scene position (eCustomCharPos_Mobile): 1 to 3 are the window's slots, 0 the
	/// character being made, which has no name slot.
	/// </summary>
	public void ShowHideCharName(int a_nPos, bool a_bShow)
	{
		if (m_Form == null)
			return;
		switch ((NrCharDefine.eCustomCharPos_Mobile)a_nPos)
		{
		case NrCharDefine.eCustomCharPos_Mobile.CharPos_Mobile_1: m_Form.SetChar1NameVisible(a_bShow); break;
		case NrCharDefine.eCustomCharPos_Mobile.CharPos_Mobile_2: m_Form.SetChar2NameVisible(a_bShow); break;
		case NrCharDefine.eCustomCharPos_Mobile.CharPos_Mobile_3: m_Form.SetChar3NameVisible(a_bShow); break;
		}
	}

	/// <summary>
	/// The picked character becomes the one the game is entered with; false when none is picked.
	/// </summary>
	public bool FirstConnectChar()
	{
		if (m_nSelectSlot < 0)
			return false;
		NEW_CHAR_INFO kInfo = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_kCharInfo[m_nSelectSlot];
		if (kInfo == null)
			return false;
		NrTSingleton<NrMainSystem>.Instance.SetLastestCID(kInfo.CID);
		return true;
	}

	/// <summary>
	/// The game server took the picked character: the initialize stage connects and enters the
	/// game with it (the latest CID).
	/// </summary>
	public void _StartGame()
	{
		if (m_Form != null)
			m_Form.Close();
		GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.STG_INITIALIZE);
	}

	public NrCharUser GetAvatarSelected()
	{
		if (m_nSelectSlot < 0)
			return null;
		return NrTSingleton<NrCharacterManager>.Instance.GetChar(m_nSelectSlot + 1) as NrCharUser;
	}
}
