/*
 * Shows a restriction notice and reacts to the player's answer. SetRestriction looks up the
 * restriction record for a block mode and picks title and message text by the block mode or by the
 * record's function value. It fills the message placeholders with a reason text and a due date,
 * then writes both labels. The record is kept in restrictionInfo, and the two button handlers
 * branch on its function value. The yes button quits, reports the warning and shows the next one,
 * or closes. The link button requests a web page or opens a URL.
 */
using Protocol.Plugin;
using UnityEngine;

public class Dlg_Restriction : Form
{
	private UILabel La_Title;

	private UILabel La_ChatWindow;

	private UITextButton BT_Yes;

	private UITextButton BT_Hyperlink;

	private BASE_RESTRICTION_INFO restrictionInfo;

	public Dlg_Restriction()
	{
	}

	public override void OnInitComponent()
	{
		La_Title = GetControl<UILabel>("La_Title");
		La_ChatWindow = GetControl<UILabel>("La_ChatWindow");
		BT_Yes = GetControl<UITextButton>("BT_Yes");
		// Both handlers read restrictionInfo, so they only act on a record once SetRestriction has
		// stored it.
		BT_Yes.Click = OnClickClose;
		BT_Hyperlink = GetControl<UITextButton>("BT_Hyperlink");
		BT_Hyperlink.Click = OnClickLink;
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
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

	public void SetRestriction(byte blockMode, long unblockDate)
	{
		// Passes 0 as blockDate, which only the function 4 branch reads; there the end date comes
		// from the added offset alone.
		SetRestriction(blockMode, 0L, unblockDate);
	}

	public void SetRestriction(byte blockMode, long blockDate, long unblockDate)
	{
		// Stored even when null; a null record returns before the labels change, and the close
		// button then just closes.
		restrictionInfo = NrTSingleton<NrRestriction_Manager>.Instance.GetRestrictionInfo(blockMode);
		if (restrictionInfo == null)
		{
			return;
		}
		string titleText = string.Empty;
		string messageText = string.Empty;
		// Block modes 1 and 25 are checked before the function value, so they always get this text
		// whatever their function is.
		if (blockMode == 1 || blockMode == 25)
		{
			titleText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1316");
			messageText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("91");
			string reasonText = NrTSingleton<TableText>.Instance.GetText(restrictionInfo.strLang_Type, restrictionInfo.strLang_Idx);
			// The first array element is the text to edit, followed by name/value pairs; here the
			// "Text" placeholder becomes the reason text.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
			{
				messageText,
				"Text",
				reasonText
			});
		}
		else if (restrictionInfo.function == 1)
		{
			titleText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1317");
			messageText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1321");
			string reasonText = NrTSingleton<TableText>.Instance.GetText(restrictionInfo.strLang_Type, restrictionInfo.strLang_Idx);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
			{
				messageText,
				"Text",
				reasonText
			});
		}
		else if (restrictionInfo.function == 2)
		{
			titleText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1323");
			messageText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1324");
			string reasonText = NrTSingleton<TableText>.Instance.GetText(restrictionInfo.strLang_Type, restrictionInfo.strLang_Idx);
			// The due date comes from unblockDate; "MM2" takes the minute so it stays apart from
			// the "MM" month placeholder.
			System.DateTime dueDate = Plugin_Common.GetDueDate(unblockDate);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
			{
				messageText,
				"Text",
				reasonText,
				"YYYY",
				dueDate.Year,
				"MM",
				dueDate.Month,
				"DD",
				dueDate.Day,
				"HH",
				dueDate.Hour,
				"MM2",
				dueDate.Minute
			});
		}
		else if (restrictionInfo.function == 3)
		{
			titleText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1316");
			messageText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1320");
			string reasonText = NrTSingleton<TableText>.Instance.GetText(restrictionInfo.strLang_Type, restrictionInfo.strLang_Idx);
			System.DateTime dueDate = Plugin_Common.GetDueDate(unblockDate);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
			{
				messageText,
				"Text",
				reasonText,
				"YYYY",
				dueDate.Year,
				"MM",
				dueDate.Month,
				"DD",
				dueDate.Day,
				"HH",
				dueDate.Hour,
				"MM2",
				dueDate.Minute
			});
			// Functions 3 and 4 hide the link button, since their close button quits the game.
			BT_Hyperlink.gameObject.SetActive(false);
		}
		else if (restrictionInfo.function == 4)
		{
			titleText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("19");
			messageText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("18");
			// The end date is blockDate plus a fixed offset, so blockDate 1000 gives 692200 for
			// GetDueDate; only year, month and day are shown.
			long blockEndDate = blockDate + 691200L;
			System.DateTime dueDate = Plugin_Common.GetDueDate(blockEndDate);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
			{
				messageText,
				"YYYY",
				dueDate.Year,
				"MM",
				dueDate.Month,
				"DD",
				dueDate.Day
			});
			BT_Hyperlink.gameObject.SetActive(false);
		}
		else
		{
			// Any other function value closes the dialog without touching the labels.
			Close();
			return;
		}
		La_Title.text = titleText;
		La_ChatWindow.text = messageText;
	}

	private void OnClickClose(UITextButton obj)
	{
		if (restrictionInfo == null)
		{
			Close();
			return;
		}
		switch (restrictionInfo.function)
		{
		case 3:
		case 4:
			// Functions 3 and 4 quit the game instead of closing the dialog.
			NrTSingleton<NrMainSystem>.Instance.QuitGame();
			return;
		case 1:
		{
			// Function 1 reports to the server that this warning was shown and marks it shown
			// locally before it asks for the next pending warning.
			PROTOCOL.GAME.GS_USER_RESTRICTION_SHOW_NFY nfy = new PROTOCOL.GAME.GS_USER_RESTRICTION_SHOW_NFY();
			nfy.kind = restrictionInfo.i32TYPE_UNIQUE;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_RESTRICTION_SHOW_NFY, nfy);
			NrTSingleton<UserData>.Instance.Restrict.SetShowWarning(restrictionInfo.i32TYPE_UNIQUE, true);
			int b = NrTSingleton<UserData>.Instance.Restrict.GetWarning();
			if (b > 0)
			{
				// A positive warning is cast to byte and shown in this same dialog as a new block
				// mode, with unblockDate 0.
				SetRestriction((byte)b, 0L);
				return;
			}
			Close();
			return;
		}
		}
		// Function 2 and any other value just close.
		Close();
	}

	private void OnClickLink(UITextButton obj)
	{
		// Functions 1 and 2 open a web view keyed by the character name and ask the server for the
		// URL; every other case opens the cafe domain at index 0.
		if (restrictionInfo != null && (restrictionInfo.function == 1 || restrictionInfo.function == 2))
		{
			NrWebViewManager.I.Wait(Protocol.Plugin.Define.eWebViewAction.RESTRICTION, false, NrTSingleton<NrCharacterManager>.Instance.Get_Name());
			PROTOCOL.GAME.GS_WEB_URL_REQ packet = new PROTOCOL.GAME.GS_WEB_URL_REQ();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WEB_URL_REQ, packet);
			return;
		}
		Application.OpenURL(NrTSingleton<NrRestriction_Manager>.Instance.GetCafeDomain(0));
	}
}
