/*
 * Holds a static cache of notes keyed by note id, together with paging state, and builds note
 * request packets. Each packet carries the current page and a page size of MAX_CONTENTS (3).
 * CalcMaxPage sets the page count from a total; the page setter and the previous/next requests
 * compare against that count. The page navigators only send requests and never change m_nCurPage
 * themselves. Add fills the cache up to three entries and replaces an earlier operation-message
 * note with a new one.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;

//-----------------------------------------------------------------------------
// NoteInfoManager
//-----------------------------------------------------------------------------
class NoteInfoManager
{
	private class NotePvPBattleRankInfo
	{    
		public long CID { get; set; }
		public string CharName { get; set; }
		public int Point { get; set; }
		public int Win { get; set; }
		public int Lose { get; set; }
	}
	static NoteInfoManager ms_instance = null;

	// 쪽지 리트스
	static Dictionary<long, NOTE_INFO>	m_noteList = new Dictionary<long, NOTE_INFO>();
	/// <summary>
	/// Page size sent with every request, and also the cap on how many notes Add will cache.
	/// </summary>
	int				MAX_CONTENTS { get { return 3; } }

	// 페이지
	int									m_nCurPage = 1;
	int									m_nMaxPage = 1;

	// 전체 개수
	int									m_nTotalCount;

	// 새로운 쪽지가 왔는가?
	bool								m_bNewNoteGet;

	/////////////////////////////////////

	//-------------------------------------------------------------------------
	public int CURRENT_PAGE_NUM
	{
		get { return m_nCurPage; }
		set
		{
			m_nCurPage = value;
			// Setting a page past m_nMaxPage requests the page before the new value. For example,
			// with a max of 2 and a value of 3, page 2 is requested while m_nCurPage still holds
			// 3.
			if (m_nCurPage > m_nMaxPage)
				SendNoteGetPrevPage();
		}
	}

	public int MAX_PAGE_NUM
	{
		get { return m_nMaxPage; }
	}

	public int TOTAL_COUNT
	{
		get { return m_nTotalCount; }
	}

	public bool IS_NEW_NOTE_GET
	{
		get { return m_bNewNoteGet; }
		set { m_bNewNoteGet = value; }
	}

	//-----------------------------------------------------------------------------
	public static NoteInfoManager GetInstance()
	{
		if( ms_instance == null )
		{
			ms_instance = new NoteInfoManager();
		}

		return ms_instance;
	}

	//-----------------------------------------------------------------------------
	public void Add(NOTE_INFO noteInfo)
	{
		// The full-cache check comes first, so with three notes cached even a note whose id is
		// already present is dropped rather than replaced.
		if (MAX_CONTENTS <= m_noteList.Count)
			return;
		if (m_noteList.ContainsKey(noteInfo.NoteID))
			m_noteList.Remove(noteInfo.NoteID);

		if (noteInfo.byNoteType == (byte)NOTE_TYPE.OPERATION_MESSAGE)
		{
			foreach( NOTE_INFO operationNoteInfo in m_noteList.Values)
				if (operationNoteInfo.byNoteType == (byte)NOTE_TYPE.OPERATION_MESSAGE)
				{
					// Breaking right after Remove is required, because continuing to enumerate
					// Values after the dictionary changed would throw.
					m_noteList.Remove(operationNoteInfo.NoteID);
					break;
				}
		}

		m_noteList.Add(noteInfo.NoteID, noteInfo);
	}

	//-----------------------------------------------------------------------
	public void RemoveAll()
	{
		m_noteList.Clear();
	}

	//-----------------------------------------------------------------------
	public void CalcMaxPage(int nTotalCount)
	{
		m_nTotalCount = nTotalCount;

		// Zero or negative totals still yield one page, so the navigators never compare against a
		// max below 1.
		if (0 >= nTotalCount)
		{
			m_nMaxPage = 1;
			return;
		}

		// Ceiling division: 7 notes give 7/3 = 2 plus 1 for the remainder, so 3 pages; 6 notes
		// give exactly 2.
		m_nMaxPage = (int)(nTotalCount / MAX_CONTENTS) + ((nTotalCount % MAX_CONTENTS) > 0 ? 1 : 0); 
	}

	//-----------------------------------------------------------------------
	public void SendNoteDel(long lNoteID, byte ui8ExpGiveFlag)
	{
		// Only notes held in the local cache can be deleted; an unknown id sends nothing.
		if (!m_noteList.ContainsKey(lNoteID))
			return;

		PROTOCOL.GAME.GS_NOTE_DEL_REQ packet = new PROTOCOL.GAME.GS_NOTE_DEL_REQ();
		packet.i64NoteID = lNoteID;
		packet.i32CurPage = m_nCurPage;
		packet.i32Size = MAX_CONTENTS;
		packet.ui8ExpGiveFlag = ui8ExpGiveFlag;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NOTE_DEL_REQ, packet );
	}

	public void SendNoteDelbyType(byte ui8NoteType)
	{
		PROTOCOL.GAME.GS_NOTE_DEL_BY_TYPE packet = new PROTOCOL.GAME.GS_NOTE_DEL_BY_TYPE();
		packet.ui8NoteType = ui8NoteType;
		packet.i32CurPage = m_nCurPage;
		packet.i32Size = MAX_CONTENTS;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NOTE_DEL_BY_TYPE, packet);
	}

	//-----------------------------------------------------------------------
	private void SendNoteGet(int nPageNum)
	{
		PROTOCOL.GAME.GS_NOTE_GET_REQ packet = new PROTOCOL.GAME.GS_NOTE_GET_REQ();
		packet.i32CurPage = nPageNum;
		packet.i32Size = MAX_CONTENTS;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NOTE_GET_REQ, packet );
	}

	//-----------------------------------------------------------------------
	public void SendNoteGetCurrentPage()
	{
		SendNoteGet(m_nCurPage);
	}

	//-----------------------------------------------------------------------
	public void SendNoteGetPrevPage()
	{
		// Pages are 1-based, so on page 1 nothing is sent.
		if (m_nCurPage - 1 < 1)
			return;
		SendNoteGet(m_nCurPage - 1);
	}

	//-----------------------------------------------------------------------
	public void SendNoteGetNextPage()
	{
		if (m_nCurPage + 1 > m_nMaxPage)
			return;
		SendNoteGet(m_nCurPage + 1);
	}

	//-----------------------------------------------------------------------
	public Dictionary<long, NOTE_INFO> GetNoteList()
	{
		return m_noteList;
	}

	public NOTE_INFO GetNoteInfo(long lNoteID)
	{
		if (!m_noteList.ContainsKey(lNoteID))
			return null;
		
		return m_noteList[lNoteID];
	}

	//-----------------------------------------------------------------------
	private int GetRandomCharKind()
	{
		int iCharKind = 0;
		
		return iCharKind;
	}
}
