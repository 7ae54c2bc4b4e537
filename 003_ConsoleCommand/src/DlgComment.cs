using UnityEngine;
using System.Collections.Generic;	// List
using PROTOCOL;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;

//------------------------------------------------------------------------------------------
// 코멘트 입력 폼(구슬 서버)
//------------------------------------------------------------------------------------------

public class DlgComment : Form
{
	#region 컨트롤 변수
	private UITextButton		m_BT_OK;
	private UIInput				m_TextField_Comment;
	#endregion

	//------------------------------------------------------------------------------------------
	// 생성자
	public DlgComment()
	{}

	//------------------------------------------------------------------------------------------
	// 로딩할때 한번 호출된다.
	public override void OnInitComponent()
	{
		UISprite BG			    			= GetControl<UISprite>("DT_BG");
		// A tap on the background closes the dialog without sending anything.
		NGUITools.AddWidgetCollider(BG.gameObject);
		UIButton BGbtn						= BG.gameObject.AddComponent<UIButton>();
		BGbtn.tweenTarget					= BG.gameObject;
		BGbtn.onClick.Add(new EventDelegate(delegate() {
			Close();
		}));

		m_BT_OK			    	= GetControl<UITextButton>( "BT_OK" );
		m_BT_OK.Click			= OnClickOk;

		m_TextField_Comment		= GetControl<UIInput>( "TextField_Comment" );
		// Filename validation limits which characters the field will accept.
		m_TextField_Comment.validation			= UIInput.Validation.Filename;
		// The limit is 40 characters.
		m_TextField_Comment.characterLimit		= 40;		// 한글 20자
	}

	//------------------------------------------------------------------------------------------
	// 데이터 초기화
	//      컴퍼넌트를 초기화 한다(한 번만 호출된다).
	public override void OnInitData()
	{
	}

	//------------------------------------------------------------------------------------------
	// Form 이 보였을 때 호출 된다.
	public override void OnShow()
	{
	}

	//------------------------------------------------------------------------------------------
	// Form 숨김
	public override void OnHide()
	{
	}

	//------------------------------------------------------------------------------------------
	// 폼(Form)이 열릴 때 호출된다(단, Form 이 닫혀 있을 때 처음으로 한 번 호출된다).
	public override void OnEnter()
	{
	}

	//------------------------------------------------------------------------------------------
	// Form 이 닫힐 때 호출된다.
	public override void OnClose()
	{
	}

	//------------------------------------------------------------------------------------------
	// Form 이 열려 있을 때 Game Message에 의해 갱신될 때 호출된다.
	public override void OnRefresh()
	{
	}

	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 확인 코드
	/// </summary>
	/// <param name="obj"></param>
	void OnClickOk(UITextButton obj)
	{
		GS_GOONZU_COMMENT_SET_REQ comment	= new GS_GOONZU_COMMENT_SET_REQ();

		// The input text is copied into the packet's fixed comment field.
		TKString.StringChar(m_TextField_Comment.value, ref comment.szComment);
		PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GOONZU_COMMENT_SET_REQ, comment);

		// The dialog closes straight after sending, without waiting for a reply.
		Close();
	}
}
