/*
 * Shows short system messages in a box near the top of the screen and hides each one after eight
 * seconds of real time. Add builds a colour-prefixed single-line string and writes it into a slot
 * taken round-robin from m_listSystemMessageInfo. CalcPostionY then places each visible slot by
 * its row index. Update, called each frame through IUpdateable, expires old slots and closes the
 * form once none are visible. It also freezes the timers while the loading dialog is up. The
 * static ADDMessage helpers do not use this list: they open a message box.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Main_UI_SystemMessage : Form, IUpdateable
{
	/// <summary>
	/// Wraps one message box; StartTime is the real-time moment its eight-second display began, or
	/// the elapsed seconds while Update has it paused.
	/// </summary>
	public class SystemMessageInfo
	{
		private float m_fStartTime;

		private UIBox m_BoxSmall;

		private UIBox m_BoxLarge;

		private bool m_bUseLargeString;

		private int m_nIndex;

		private bool m_bHorizontalScrollText;

		private string m_strMessage = string.Empty;

		public string Message
		{
			get
			{
				return m_strMessage;
			}
			set
			{
				m_strMessage = value;
				// SetBox restarts the timer and resets alpha, so assigning a new message always
				// begins a fresh eight-second display.
				SetBox(m_BoxSmall, m_strMessage, MARGIN_SMALL_STRING);
				// The small box is shown only when UseLargeString is false; callers set that flag
				// before assigning Message.
				SetVisible(m_BoxSmall, !m_bUseLargeString);
			}
		}

		public float Alpha
		{
			get
			{
				return GetAlpha();
			}
			set
			{
				SetAlpha(m_BoxSmall, value);
			}
		}

		public float StartTime
		{
			get
			{
				return m_fStartTime;
			}
			set
			{
				m_fStartTime = value;
			}
		}

		public UIBox BoxSmall
		{
			get
			{
				return m_BoxSmall;
			}
			set
			{
				m_BoxSmall = value;
			}
		}

		public UIBox BoxLarge
		{
			get
			{
				return m_BoxLarge;
			}
			set
			{
				m_BoxLarge = value;
			}
		}

		public bool UseLargeString
		{
			get
			{
				return m_bUseLargeString;
			}
			set
			{
				m_bUseLargeString = value;
			}
		}

		public float PosY
		{
			get
			{
				return GetPosY();
			}
			set
			{
				float posY = value;
				SetPosY(posY);
			}
		}

		public bool Visible
		{
			get
			{
				return GetVisible();
			}
			set
			{
				SetVisible(m_BoxSmall, value);
			}
		}

		public int Index
		{
			get
			{
				return m_nIndex;
			}
			set
			{
				m_nIndex = value;
			}
		}

		public bool HorizontalScrollText
		{
			get
			{
				return m_bHorizontalScrollText;
			}
			set
			{
				bool bHorizontalScrollText = value;
				m_bHorizontalScrollText = bHorizontalScrollText;
				SetHorizontalScrollText(m_BoxSmall, bHorizontalScrollText);
			}
		}

		public bool IsLongString()
		{
			bool result = false;
			result = IsLongString(m_BoxSmall);
			return result;
		}

		private void SetBox(UIBox box, string strMessage, int nMargin)
		{
			if (null == box)
			{
				return;
			}
			box.text_label.transform.localPosition = Vector3.zero;
			box.text = strMessage;
			float x = box.widget.localSize.x;
			float y = box.widget.localSize.y;
			// Width fits the rendered label plus a margin on each side, e.g. label 200 with margin
			// 12 gives 224; the height is kept as is.
			x = box.text_label.width + nMargin * 2;
			box.width = (int)x;
			box.height = (int)y;
			box.text = strMessage;
			SetAlpha(box, 1f);
			SetHorizontalScrollText(box, false);
			m_bHorizontalScrollText = false;
			// Realtime is used so that time scaling does not change how long a message stays.
			m_fStartTime = Time.realtimeSinceStartup;
		}

		private void SetAlpha(UIBox box, float fAlpha)
		{
			if (null == box)
			{
				return;
			}
			box.widget.alpha = fAlpha;
		}

		private float GetAlpha()
		{
			float result = 0f;
			result = GetAlpha(m_BoxSmall);
			return result;
		}

		private float GetAlpha(UIBox box)
		{
			float result = 0f;
			if (null != box)
			{
				result = box.widget.color.a;
			}
			return result;
		}

		private void SetVisible(UIBox box, bool bVisible)
		{
			if (null != box)
			{
				box.gameObject.SetActive(bVisible);
			}
		}

		private bool GetVisible()
		{
			bool result = false;
			result = GetVisible(m_BoxSmall);
			return result;
		}

		private bool GetVisible(UIBox box)
		{
			if (null == box)
			{
				return false;
			}
			return box.gameObject.activeSelf;
		}

		private float GetPosY()
		{
			float result = 0f;
			result = GetPosY(m_BoxSmall);
			return result;
		}

		private float GetPosY(UIBox box)
		{
			float result = 0f;
			if (null != box)
			{
				result = box.transform.localPosition.y;
			}
			return result;
		}

		private void SetPosY(float fPosY)
		{
			SetPosY(m_BoxSmall, fPosY);
		}

		private void SetPosY(UIBox box, float fPosY)
		{
			if (!(null == box))
			{
				box.transform.localPosition = new Vector3(box.transform.localPosition.x, fPosY);
			}
		}

		private void SetHorizontalScrollText(UIBox box, bool bHorizontalScrollText)
		{
			if (!(null == box))
			{
			}
		}

		private bool IsLongString(UIBox box)
		{
			if (null == box)
			{
				return false;
			}
			string boxText = box.text;
			// Counts the whole stored text, colour prefix included, so a 38-character string
			// counts as long.
			return boxText.Length > 37;
		}
	}

	private const int MARGIN_SMALL_STRING = 12;

	private const int MARGIN_LARGE_STRING = 16;

	private const int MAX_SYSTEM_MESSAGE = 1;

	private const float ALPHA_START_TIME = 3f;

	private const float ALPHA_DURATION_TIME = 5f;

	private const float MAX_ALPHA = 1f;

	private const float USE_LARGE_STRING_RESOLUTION_WIDTH = 1680f;

	private const float USE_LARGE_STRING_RESOLUTION_HEIGHT = 900f;

	private const float Y_POSITION_BATTLE_SCENE = 30f;

	private const float MARGIN_TOP_SMALL_STRING = 37f;

	private const float MARGIN_TOP_LARGE_STRING = 35f;

	private const float LINE_GAP = 26f;

	/// <summary>
	/// Holds MAX_SYSTEM_MESSAGE slots, filled once in OnInitComponent and reused for every message.
	/// </summary>
	private List<SystemMessageInfo> m_listSystemMessageInfo = new List<SystemMessageInfo>();

	private StringBuilder m_strBuilder = new StringBuilder();

	private bool m_bUseLargeString;

	/// <summary>
	/// Next slot to hand out; it wraps to 0, so with one slot the same box is reused each time.
	/// </summary>
	private int m_nSystemMessageIndex;

	private float m_fPrevTime;

	/// <summary>
	/// True while the loading dialog is up and the slot timers are frozen.
	/// </summary>
	private bool m_bIsLoaing;

	/// <summary>
	/// Vertical offset taken from the top menu; it stays 0 if that menu is not found.
	/// </summary>
	private float top_Y;

	public Main_UI_SystemMessage()
	{
	}

	public override void OnInitComponent()
	{
		base.container.isFormBg = false;
		base.container.isTopDepth = true;
		uiType = UI_TYPE.ST_U;
		MainTop_Dlg menu = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
		if (null != menu)
		{
			top_Y = menu.GetPositionY();
		}
		for (int i = 0; i < MAX_SYSTEM_MESSAGE; i++)
		{
			SystemMessageInfo systemMessageInfo = new SystemMessageInfo();
			// Slots bind to controls named "bx_Message0", "bx_Message1" and so on, up to
			// MAX_SYSTEM_MESSAGE.
			systemMessageInfo.BoxSmall = GetControl<UIBox>("bx_Message" + i);
			systemMessageInfo.BoxSmall.text = " ";
			BoxCollider boxCollider = systemMessageInfo.BoxSmall.GetComponent<BoxCollider>();
			if (null != boxCollider)
			{
				// Removing the collider leaves no collider on the box for input to hit.
				Object.Destroy(boxCollider);
			}
			systemMessageInfo.BoxSmall.gameObject.SetActive(false);
			m_listSystemMessageInfo.Add(systemMessageInfo);
		}
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		UpdateUI();
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	public void Update()
	{
		// At battle end the timers stop advancing here, so visible messages stay until the order
		// changes.
		if (Battle.GetClient() != null && Battle.GetClient().REQUEST_ORDER == eBATTLE_ORDER.BATTLE_END)
		{
			return;
		}
		if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.LOADING_DLG))
		{
			if (!m_bIsLoaing)
			{
				m_bIsLoaing = true;
				float pauseTime = Time.realtimeSinceStartup;
				using (List<SystemMessageInfo>.Enumerator enumerator = m_listSystemMessageInfo.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						SystemMessageInfo messageInfo = enumerator.Current;
						if (messageInfo.Visible)
						{
							// On entering loading, StartTime is turned into elapsed seconds, e.g.
							// started at 10 and paused at 12 gives 2.
							messageInfo.StartTime = pauseTime - messageInfo.StartTime;
							messageInfo.Visible = false;
						}
					}
				}
			}
			return;
		}
		if (m_bIsLoaing)
		{
			float resumeTime = Time.realtimeSinceStartup;
			using (List<SystemMessageInfo>.Enumerator enumerator = m_listSystemMessageInfo.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SystemMessageInfo messageInfo = enumerator.Current;
					// Slots whose StartTime is 0 or less, such as those cleared by DecreaseIndex,
					// are not restored.
					if (!(0f >= messageInfo.StartTime))
					{
						// Turns elapsed seconds back into a start time, e.g. 2 elapsed and resumed
						// at 20 gives 18, so the time spent loading is not counted.
						messageInfo.StartTime = resumeTime - messageInfo.StartTime;
						messageInfo.Visible = true;
					}
				}
			}
		}
		m_bIsLoaing = false;
		int nVisibleCount = 0;
		float now = Time.realtimeSinceStartup;
		float fElapsed = 0f;
		using (List<SystemMessageInfo>.Enumerator enumerator = m_listSystemMessageInfo.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SystemMessageInfo messageInfo = enumerator.Current;
				if (messageInfo.Visible)
				{
					fElapsed = now - messageInfo.StartTime;
					// Expires at 3 + 5 = 8 seconds after StartTime.
					if (!(fElapsed >= ALPHA_START_TIME + ALPHA_DURATION_TIME))
					{
						nVisibleCount++;
					}
					else
					{
						messageInfo.Visible = false;
					}
				}
			}
		}
		// The form closes itself once no slot is still showing; a later Add has to show it again.
		if (nVisibleCount == 0)
		{
			Close();
		}
	}

	private void UpdateUI()
	{
		using (List<SystemMessageInfo>.Enumerator enumerator = m_listSystemMessageInfo.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SystemMessageInfo messageInfo = enumerator.Current;
				if (messageInfo.Visible)
				{
					// Hiding and re-showing applies the current UseLargeString to a slot that is
					// already visible.
					messageInfo.Visible = false;
					messageInfo.UseLargeString = m_bUseLargeString;
					messageInfo.Visible = true;
				}
			}
		}
		CalcPostionY();
	}

	private void GetSystemMessageInfo(ref SystemMessageInfo systemMessageInfo)
	{
		// Takes slots in turn and wraps at MAX_SYSTEM_MESSAGE, overwriting the oldest one.
		systemMessageInfo = m_listSystemMessageInfo[m_nSystemMessageIndex];
		m_nSystemMessageIndex++;
		if (m_nSystemMessageIndex >= MAX_SYSTEM_MESSAGE)
		{
			m_nSystemMessageIndex = 0;
		}
	}

	public void Add(string strMessage, SYSTEM_MESSAGE_TYPE messageType)
	{
		// Runs before the slot is taken, so older messages move up a row before the new one lands
		// in row 0.
		DecreaseIndex();
		// Only "\r\n" pairs are stripped; a lone "\n" stays in the text.
		string singleLine = strMessage.Replace("\r\n", string.Empty);
		string colorPrefix = string.Empty;
		colorPrefix = GetColor(messageType);
		// The shared builder is cleared before each use, so no text carries over from the previous
		// message.
		m_strBuilder.Remove(0, m_strBuilder.Length);
		m_strBuilder.Append(colorPrefix);
		m_strBuilder.Append(singleLine);
		AddSystemMessageInfo(m_strBuilder.ToString(), 2);
		CalcPostionY();
	}

	private void DecreaseIndex()
	{
		for (int i = 0; i < MAX_SYSTEM_MESSAGE; i++)
		{
			// The slot about to be reused is skipped; with one slot that is always slot 0, so no
			// index changes.
			if (i != m_nSystemMessageIndex)
			{
				m_listSystemMessageInfo[i].Index--;
				if (m_listSystemMessageInfo[i].Index < 0 && m_listSystemMessageInfo[i].Visible)
				{
					m_listSystemMessageInfo[i].Visible = false;
					// Zeroing StartTime keeps the loading-resume code in Update from showing this
					// slot again.
					m_listSystemMessageInfo[i].StartTime = 0f;
				}
			}
		}
	}

	private void CalcPostionY()
	{
		for (int i = 0; i < MAX_SYSTEM_MESSAGE; i++)
		{
			if (m_listSystemMessageInfo[i].Visible)
			{
				int index = m_listSystemMessageInfo[i].Index;

				if (!m_bUseLargeString)
				{
					// Row 0 sits at 37 + 50 + top_Y, which is 87 when top_Y is 0, and each higher
					// row adds 26, so row 1 is at 113.
					m_listSystemMessageInfo[i].PosY = MARGIN_TOP_SMALL_STRING + LINE_GAP * (float)index + 50f + top_Y;
				}
				else
				{
					m_listSystemMessageInfo[i].PosY = MARGIN_TOP_LARGE_STRING + LINE_GAP * (float)index + 50f + top_Y;
				}
			}
		}
	}

	private void AddSystemMessageInfo(string strMessage, int nIndex)
	{
		SystemMessageInfo systemMessageInfo = null;
		GetSystemMessageInfo(ref systemMessageInfo);
		if (systemMessageInfo != null)
		{
			systemMessageInfo.UseLargeString = m_bUseLargeString;
			systemMessageInfo.Message = strMessage;
			// A new message always takes row 0, whatever nIndex is passed.
			systemMessageInfo.Index = 0;
		}
	}

	private string GetColor(SYSTEM_MESSAGE_TYPE messageType)
	{
		CTextParser instance = NrTSingleton<CTextParser>.Instance;
		// Every case below assigns strColor, so the base colour read here is always replaced.
		string strColor = instance.GetBaseColor();
		switch (messageType)
		{
		case SYSTEM_MESSAGE_TYPE.AUTO_PICKUP:
			// An empty prefix leaves the label's own colour in place.
			strColor = string.Empty;
			break;
		case SYSTEM_MESSAGE_TYPE.PKMODETXT:
			strColor = instance.GetTextColor("1305");
			break;
		case SYSTEM_MESSAGE_TYPE.PKMODETXT_GUILD:
		case SYSTEM_MESSAGE_TYPE.PKMODETXT_GENERAL:
			strColor = instance.GetTextColor("1306");
			break;
		case SYSTEM_MESSAGE_TYPE.EXP_TEXT:
			strColor = instance.GetTextColor("1404");
			break;
		case SYSTEM_MESSAGE_TYPE.BUFF_SKILL:
			strColor = string.Empty;
			break;
		case SYSTEM_MESSAGE_TYPE.OTHERUSER_USE_ITEM:
			strColor = instance.GetTextColor("1105");
			break;
		case SYSTEM_MESSAGE_TYPE.MYUSER_USE_ITEM:
			strColor = instance.GetTextColor("1105");
			break;
		case SYSTEM_MESSAGE_TYPE.NOTICE_MESSAGE:
			strColor = instance.GetTextColor("1110");
			break;
		case SYSTEM_MESSAGE_TYPE.SERVER_CHAT:
			strColor = instance.GetTextColor("1305");
			break;
		default:
			strColor = instance.GetTextColor("1106");
			break;
		}
		return strColor;
	}

	public static void ADDMessage(string strMessage)
	{
		ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.AUTO_PICKUP);
	}

	public static void ADDMessage(string strMessage, SYSTEM_MESSAGE_TYPE messageType)
	{
		// Server chat is dropped for anyone whose GM level is 0 or below; every other type is
		// shown.
		if (NrGlobalReference.Instance.GetGMLevel() <= 0 && messageType == SYSTEM_MESSAGE_TYPE.SERVER_CHAT)
		{
			return;
		}
		// Opens a message box whose title is text "100" from the text table and whose body is the
		// raw message, without colour prefix.
		MsgBoxUI.Create(NrTSingleton<TableTextBeforePatch>.Instance.GetText("100"), strMessage);
	}

	/// <summary>
	/// A notice that comes while a battle runs: shown as a battle message (the kind the battle
	/// controls use for their own notices).
	/// </summary>
	public static void ADD_BATTLE_SYSTEM(string strMessage)
	{
		// BATTLE_MSG is not SERVER_CHAT, so it always reaches the message box.
		ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.BATTLE_MSG);
	}
}
