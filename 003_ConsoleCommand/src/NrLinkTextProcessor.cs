using UnityForms;

/// <summary>
/// Answers a tap on a link in a chat text (LinkText): an item link shows the linked item's
/// tooltip beside the chat window; the other button puts the tooltip away.
/// </summary>
public static class NrLinkTextProcessor
{
	public static void LinkTextProcessor(LinkText.TYPE linkTextType, string strText, string strTextKey, object objData)
	{
		Plugin_Item.GameItem linkItem = objData as Plugin_Item.GameItem;
		if (linkTextType == LinkText.TYPE.ITEM && linkItem != null)
		{
			Protocol_Tooltip.Show_Tooltip(G_ID.CHAT_MAIN_DLG, linkItem);
		}
	}

	public static void LinkTextProcessorRightClick(LinkText.TYPE linkTextType, string strText, string strTextKey, object objData)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);
	}
}
