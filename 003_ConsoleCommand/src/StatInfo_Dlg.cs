/*
 * A popup that shows a title and body text and closes when its background is tapped. Which pair of
 * texts it shows depends on whether a DLG_Pickup_Gacha dialog is open at data init. On close it
 * asks that dialog, if present, to update its selection number.
 */
using UnityEngine;
using Protocol;

public class StatInfo_Dlg : Form
{
	public override void OnInitComponent ()
	{
		m_DT_BG = dataBindContext.Get<UISprite> ("DT_BG");
        Label_Title = dataBindContext.Get<UILabel>("Label_Title");
		Label_Text = dataBindContext.Get<UILabel> ("Label_Text");

		// The button is added at runtime so that a tap anywhere on the background closes the
		// popup.
		UITextButton button = m_DT_BG.gameObject.AddComponent<UITextButton>();
		button.tweenTarget = m_DT_BG.gameObject;
		button.Click = delegate(UITextButton obj) {
			Close ();
		};
	}
	
	public override void OnInitData ()
	{
        Form OpenUI = null;

        // The gacha dialog being present selects the alternate title and body texts.
        OpenUI = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA, string.Empty);
        if (OpenUI != null)
        {
            Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3416");
            Label_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3408");
        }
        else
        {
            Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1297");
            Label_Text.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1296");
        }
	}
	
	public override void OnShow ()
	{	}
	
	public override void OnHide ()
	{	}

	public override void OnEnter()
	{	}
	
	public override void OnClose ()
	{
        // It is looked up again here instead of being cached, so the update is skipped if that
        // dialog has gone.
        DLG_Pickup_Gacha OpenUI = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA, string.Empty);
        if (OpenUI != null)
        {
			OpenUI.UpdateSelectNum ();
        }
	}
	
	public override void OnRefresh ()
	{	}

	
	public UISprite m_DT_BG;
	public UILabel Label_Title;
	public UILabel Label_Text;


}
