/*
 * Shows an event's rewards on two layers: layer 1 holds three milestone markers on a score bar
 * (reward type 1), and layer 2 holds the four-item bundle for the player's rank bracket. SetData
 * stores the player's rank record, the event index and the week, picks the layer and rebuilds
 * both. The tap button and SelectTab switch layers. Both builders scan the event reward table for
 * rows of showRankType and read item kinds and counts from the mail detail each row points to.
 * They write into the controls bound in SetComponent.
 */
using UnityForms;
using Protocol.Plugin.Define;
using UnityEngine;

public class DLG_EventRanking_Reward : EzForm
{
	private Button BT_Tap;

	private DrawTexture DT_Reward01;
	private DrawTexture DT_Reward02;
	private DrawTexture DT_Reward03;

	private DrawTexture DT_RewardIcon01;
	private DrawTexture DT_RewardIcon02;
	private DrawTexture DT_RewardIcon03;

	private DrawTexture DT_RewardLine01;
	private DrawTexture DT_RewardLine02;

	private Label La_Rewardnum03;
	private Label La_Rewardnum02;
	private Label La_Rewardnum01;

	private ProgressBarUp PB_Point;

	private Label La_RewardExplain1;

	private Label La_RewardPoint01;
	private Label La_RewardPoint02;
	private Label La_RewardPoint03;

	private DrawTexture DT_ItemTextBG01;
	private DrawTexture DT_ItemTextBG02;
	private DrawTexture DT_ItemTextBG03;

	private Label La_ItemText01;
	private Label La_ItemText02;
	private Label La_ItemText03;

	private DrawTexture DT_EndRewardBG1;
	private DrawTexture DT_EndRewardBG2;
	private DrawTexture DT_EndRewardBG3;
	private DrawTexture DT_EndRewardBG4;

	private DrawTexture DT_Itembox01;
	private DrawTexture DT_Itembox02;
	private DrawTexture DT_Itembox03;
	private DrawTexture DT_Itembox04;

	private DrawTexture DT_EndRewardicn01;
	private DrawTexture DT_EndRewardicn02;
	private DrawTexture DT_EndRewardicn03;
	private DrawTexture DT_EndRewardicn04;

	private Label La_Itemname01;
	private Label La_Itemname02;
	private Label La_Itemname03;
	private Label La_Itemname04;

	private Label La_Itemnum01;
	private Label La_Itemnum02;
	private Label La_Itemnum03;
	private Label La_Itemnum04;

	private Label La_None;

	private Button BT_RankingRewardShow;

	/// <summary>
	/// Selected layer: 0 shows the milestone layer (layer 1) and 1 shows the rank layer (layer 2).
	/// </summary>
	private int rewardIdx = 0;	

	/// <summary>
	/// The vertical range the milestone markers are placed in. The top comes from DT_Reward03 and
	/// the bottom from DT_Reward01, both read once in SetComponent before anything is moved.
	/// </summary>
	private float commonRewardMaxY = 0f;
	private float commonRewardMinY = 0f;

	/// <summary>
	/// Layer that was selected before an event of type 20000 forced the rank layer; -1 means
	/// nothing is saved.
	/// </summary>
	private int beforeRewardIdx = -1;

	/// <summary>
	/// Matched against each reward row's eventIdx. The value 20000 changes the layer rules and the
	/// rank reward type.
	/// </summary>
	int showRankType = 0;
	int showWeek = 0;
	Protocol.Plugin.Define.KINGEVENT_USER_RANK myData;

	public DLG_EventRanking_Reward()
    {
    }

    /// <summary>
    /// Loads the dialog's layout file into this form through the UI file manager.
    /// </summary>
    public override void InitializeComponent()
    {
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType._mobile,	ref form,  "Event/dlg_EventRanking_Reward",(G_ID)(213),false);
    }

	public override void SetComponent()
	{
		TsLog.Log("DLG_EventRanking_Reward");

		BT_Tap = GetControl("BT_Tap") as Button;
		BT_Tap.Click = OnClickBtTab;		
		
		DT_Reward01 = GetControl("DT_Reward01") as DrawTexture;
		DT_Reward02 = GetControl("DT_Reward02") as DrawTexture;
		DT_Reward03 = GetControl("DT_Reward03") as DrawTexture;
		
		DT_RewardIcon01 = GetControl("DT_RewardIcon01") as DrawTexture;
		DT_RewardIcon02 = GetControl("DT_RewardIcon02") as DrawTexture;
		DT_RewardIcon03 = GetControl("DT_RewardIcon03") as DrawTexture;
		
		DT_RewardLine01 = GetControl("DT_RewardLine01") as DrawTexture;
		DT_RewardLine02 = GetControl("DT_RewardLine02") as DrawTexture;
		
		La_Rewardnum03 = GetControl("La_Rewardnum03") as Label;
		La_Rewardnum02 = GetControl("La_Rewardnum02") as Label;
		La_Rewardnum01 = GetControl("La_Rewardnum01") as Label;
		
		PB_Point = GetControl("PB_Point") as ProgressBarUp;

		La_RewardExplain1 = GetControl("La_RewardExplain1") as Label;
		
		La_RewardPoint01 = GetControl("La_RewardPoint01") as Label;
		La_RewardPoint02 = GetControl("La_RewardPoint02") as Label;
		La_RewardPoint03 = GetControl("La_RewardPoint03") as Label;
		
		DT_ItemTextBG01 = GetControl("DT_ItemTextBG01") as DrawTexture;
		DT_ItemTextBG02 = GetControl("DT_ItemTextBG02") as DrawTexture;
		DT_ItemTextBG03 = GetControl("DT_ItemTextBG03") as DrawTexture;
		
		La_ItemText01 = GetControl("La_ItemText01") as Label;
		La_ItemText02 = GetControl("La_ItemText02") as Label;
		La_ItemText03 = GetControl("La_ItemText03") as Label;
		
		DT_EndRewardBG1 = GetControl("DT_EndRewardBG1") as DrawTexture;
		DT_EndRewardBG2 = GetControl("DT_EndRewardBG2") as DrawTexture;
		DT_EndRewardBG3 = GetControl("DT_EndRewardBG3") as DrawTexture;
		DT_EndRewardBG4 = GetControl("DT_EndRewardBG4") as DrawTexture;
		
		DT_Itembox01 = GetControl("DT_Itembox01") as DrawTexture;
		DT_Itembox02 = GetControl("DT_Itembox02") as DrawTexture;
		DT_Itembox03 = GetControl("DT_Itembox03") as DrawTexture;
		DT_Itembox04 = GetControl("DT_Itembox04") as DrawTexture;

		DT_EndRewardicn01 = GetControl("DT_EndRewardicn01") as DrawTexture;
		DT_EndRewardicn02 = GetControl("DT_EndRewardicn02") as DrawTexture;
		DT_EndRewardicn03 = GetControl("DT_EndRewardicn03") as DrawTexture;
		DT_EndRewardicn04 = GetControl("DT_EndRewardicn04") as DrawTexture;
		
		La_Itemname01 = GetControl("La_Itemname01") as Label;
		La_Itemname02 = GetControl("La_Itemname02") as Label;
		La_Itemname03 = GetControl("La_Itemname03") as Label;
		La_Itemname04 = GetControl("La_Itemname04") as Label;
		
		La_Itemnum01 = GetControl("La_Itemnum01") as Label;
		La_Itemnum02 = GetControl("La_Itemnum02") as Label;
		La_Itemnum03 = GetControl("La_Itemnum03") as Label;
		La_Itemnum04 = GetControl("La_Itemnum04") as Label;
		
		La_None = GetControl("La_None") as Label;

		BT_RankingRewardShow = GetControl("BT_RankingRewardShow") as Button;
		BT_RankingRewardShow.Click = OnClickRewardShow;


		// Read before InitRewardCommon moves any marker. DT_Reward03 is never moved afterwards, so
		// it stays at the top of the range.
		commonRewardMaxY = DT_Reward03.transform.localPosition.y;
		commonRewardMinY = DT_Reward01.transform.localPosition.y;

		// Each marker's icon, count, line, point text and item text are parented to that marker.
		// Moving the marker in InitRewardCommon then carries them along. Marker 3 has no line.
		DT_RewardIcon01.transform.parent = DT_Reward01.transform;
		La_Rewardnum01.transform.parent = DT_Reward01.transform;
		DT_RewardLine01.transform.parent = DT_Reward01.transform;
		La_RewardPoint01.transform.parent = DT_Reward01.transform;
		DT_ItemTextBG01.transform.parent = DT_Reward01.transform;
		La_ItemText01.transform.parent = DT_Reward01.transform;

		DT_RewardIcon02.transform.parent = DT_Reward02.transform;
		La_Rewardnum02.transform.parent = DT_Reward02.transform;
		DT_RewardLine02.transform.parent = DT_Reward02.transform;
		La_RewardPoint02.transform.parent = DT_Reward02.transform;
		DT_ItemTextBG02.transform.parent = DT_Reward02.transform;
		La_ItemText02.transform.parent = DT_Reward02.transform;

		DT_RewardIcon03.transform.parent = DT_Reward03.transform;
		La_Rewardnum03.transform.parent = DT_Reward03.transform;
		La_RewardPoint03.transform.parent = DT_Reward03.transform;
		DT_ItemTextBG03.transform.parent = DT_Reward03.transform;
		La_ItemText03.transform.parent = DT_Reward03.transform;

		Texture2D tempTexture = new Texture2D(1, 1);
		
		string strtemp = string.Format("{0}{1}{2}",
		                               "bundle/ui_image/Card_Gold",
		                               TsPlatform.GetPlatformPostfix(),
		                               TsBundle.Option.extAsset);
		strtemp = string.Format("{0}{1}{2}",
		                        "bundle/ui_image/Card_Silver",
		                        TsPlatform.GetPlatformPostfix(),
		                        TsBundle.Option.extAsset);
		strtemp = string.Format("{0}{1}{2}",
		                        "bundle/ui_image/Card_Bronze",
		                        TsPlatform.GetPlatformPostfix(),
		                        TsBundle.Option.extAsset);


		// Starts on the milestone layer and builds it straight away.
		rewardIdx = 0;		
		SelectTab ();
	}

	public override void OnLoad()
	{
		base.OnLoad();
	}	

	void OnClickClose(IUIObject obj)
	{
		TsLog.Log("OnClickClose");
		Close();
	}

	/// <summary>
	/// Toggles the layer: 0 becomes 1 and 1 becomes 0.
	/// </summary>
	void OnClickBtTab(IUIObject obj)
	{
		TsLog.Log("OnClickBtTab");
		// For event type 20000 the rank layer stays selected, so the tap does nothing there.
		if (rewardIdx == 1 && showRankType == 20000) {
			return;
		}

		rewardIdx = (rewardIdx + 1) % 2;
		SelectTab ();
	}

	/// <summary>
	/// Shows the selected layer, hides the other, and rebuilds the selected one.
	/// </summary>
	void SelectTab()
	{
		if (rewardIdx == 0) {
			SetShowLayer (1, true);
			SetShowLayer (2, false);
			InitRewardCommon();
		} else {
			SetShowLayer (1, false);
			SetShowLayer (2, true);
			InitRewardRank();
		}
	}

	/// <summary>
	/// For type 20000 it saves the current layer and forces the rank layer. Any other type restores
	/// the saved layer and clears it. Example: on layer 0, a 20000 call saves 0 and selects 1, and
	/// a later call of another type selects 0 again. Two 20000 calls in a row save 1 the second
	/// time, so the later restore selects 1.
	/// </summary>
	public void SetData( KINGEVENT_USER_RANK data, int rankType, int week )
	{
		myData = data;
		showRankType = rankType;
		showWeek = week;

		if (showRankType == 20000) {
			beforeRewardIdx = rewardIdx;
			rewardIdx = 1;
		} else {
			if( beforeRewardIdx >= 0 )
			{
				rewardIdx = beforeRewardIdx;
			}
			beforeRewardIdx = -1;
		}

		SelectTab ();

		// Both layers are rebuilt so the hidden one is current when the player switches. The check
		// at the end of each builder keeps the unselected layer hidden.
		InitRewardCommon ();
		InitRewardRank ();
	}

	/// <summary>
	/// Fills markers 1 to 3 from type-1 rows, choosing the slot by minRank. It tracks the largest
	/// threshold (maxScore) and the smallest threshold still above the player's score (endScore).
	/// These values place the markers, set the progress bar and build the remaining-points text.
	/// </summary>
	void InitRewardCommon()
	{
		// long.MaxValue means no threshold above the player's score has been found yet.
		long endScore = long.MaxValue;		
		long maxScore = 0L;

		long rewardPoint1 = 0L;
		long rewardPoint2 = 0L;

		var table = NrTSingleton<TableEventReward>.Instance.GetTable ();
		foreach (DataEventReward data in table.Values) {
			if( data.eventIdx == showRankType && data.rewardType == 1 )
			{
				NrDataMailDetail mail = NrTSingleton<NrTableMailDetail>.Instance.GetData(data.mailKind);
				if( mail != null )
				{
					if( data.minRank == 1 )
					{
						DT_RewardIcon01.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(mail.itemKind[0]) );
						La_Rewardnum01.Text = Plugin_Common.Number_Format( mail.itemNum[0] );

						// Kept for placing the marker later. Marker 3 needs no stored value
						// because it stays at the top.
						rewardPoint1 = data.achievementRewardPoint;
						// Interface text 2217 with its num parameter replaced by the formatted
						// threshold.
						string strtemp = NrTSingleton<TableText>.Instance.GetTextByInterface( "2217" );
						NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strtemp, new object[] { strtemp, "num", Plugin_Common.Number_Format(data.achievementRewardPoint) } );
						La_RewardPoint01.Text = strtemp;

						La_ItemText01.Text = Item_Total_Manager.Get_Instance().GetItemConstantLang( mail.itemKind[0] );
						// The text background shows only when the item has non-empty text.
						if( La_ItemText01.Text != string.Empty ){DT_ItemTextBG01.Visible = true;}
						else {  DT_ItemTextBG01.Visible = false; }
					}
					else if( data.minRank == 2 )
					{
						DT_RewardIcon02.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(mail.itemKind[0]) );
						La_Rewardnum02.Text = Plugin_Common.Number_Format( mail.itemNum[0] );
						
						rewardPoint2 = data.achievementRewardPoint;
						string strtemp = NrTSingleton<TableText>.Instance.GetTextByInterface( "2217" );
						NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strtemp, new object[] { strtemp, "num", Plugin_Common.Number_Format(data.achievementRewardPoint) } );
						La_RewardPoint02.Text = strtemp;
						
						La_ItemText02.Text = Item_Total_Manager.Get_Instance().GetItemConstantLang( mail.itemKind[0] );
						if( La_ItemText02.Text != string.Empty ){DT_ItemTextBG02.Visible = true;}
						else {  DT_ItemTextBG02.Visible = false; }
					}
					else if( data.minRank == 3 )
					{
						DT_RewardIcon03.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(mail.itemKind[0]) );
						La_Rewardnum03.Text = Plugin_Common.Number_Format( mail.itemNum[0] );
						
						string strtemp = NrTSingleton<TableText>.Instance.GetTextByInterface( "2217" );
						NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strtemp, new object[] { strtemp, "num", Plugin_Common.Number_Format(data.achievementRewardPoint) } );
						La_RewardPoint03.Text = strtemp;
						
						La_ItemText03.Text = Item_Total_Manager.Get_Instance().GetItemConstantLang( mail.itemKind[0] );
						if( La_ItemText03.Text != string.Empty ){DT_ItemTextBG03.Visible = true;}
						else {  DT_ItemTextBG03.Visible = false; }
					}
				}
			

				// Keeps the lowest threshold the player has not yet reached.
				if( myData.score < data.achievementRewardPoint && endScore > data.achievementRewardPoint )
				{
					endScore = data.achievementRewardPoint;
				}
				
				if( maxScore < data.achievementRewardPoint )
				{
					maxScore = data.achievementRewardPoint;
				}
			}
		}

		// maxScore stays 0 when no row matched or every threshold is 0. That case shows a dash and
		// an empty bar and also avoids dividing by zero below.
		if (maxScore == 0) {
			La_RewardExplain1.Text = "-";
			PB_Point.Value = 0;
		} else {
			// If the score has reached every threshold, endScore is still long.MaxValue. Clamping
			// it to maxScore makes the distance below 0 or less, which selects text 2263.
			if( endScore > maxScore ) endScore = maxScore;
			
			float diffRewood = commonRewardMaxY - commonRewardMinY;
			Vector3 pos;
			
			pos = DT_Reward01.transform.localPosition;
			// Places the marker by its share of the top threshold. Example: range 0 to 300,
			// maxScore 1000, rewardPoint1 250 gives y = 75. Without a minRank 1 row, rewardPoint1
			// stays 0 and the marker sits at the bottom.
			pos.y = commonRewardMinY + (diffRewood * (rewardPoint1/(float)maxScore) );
			DT_Reward01.transform.localPosition = pos;
			
			pos = DT_Reward02.transform.localPosition;
			pos.y = commonRewardMinY + (diffRewood * (rewardPoint2/(float)maxScore) );
			DT_Reward02.transform.localPosition = pos;

			// The remaining-points text appears only while DLG_EventRanking reports the event for
			// showWeek as enabled; otherwise the label is a single space.
			if(DLG_EventRanking.IsEventEnable(showWeek)) 
			{
				long endDis = endScore - myData.score;
				// Clamped so a score above the next threshold never produces a negative count.
				if( endDis < 0 ) endDis = 0L;
				
				if( endDis > 0 )
				{
					string strtemp = NrTSingleton<TableText>.Instance.GetTextByInterface( "1904" );
					// Interface text 1904 with NUM replaced by the points still needed.
					NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strtemp, new object[] { strtemp, "NUM", endDis } );
					La_RewardExplain1.Text = strtemp;
				}
				else
				{
					string strtemp = NrTSingleton<TableText>.Instance.GetTextByInterface( "2263" );		
					La_RewardExplain1.Text = strtemp;
				}
			}
			else
			{
				La_RewardExplain1.Text = " ";
			}

			// The bar is score over the top threshold, capped at 1. Example: a score of 1500
			// against 1000 gives 1.
			float preValue = myData.score / (float)maxScore;
			if( preValue > 1 ) preValue = 1;
			PB_Point.Value = preValue;
		}

		// The milestone layer was rebuilt while the rank layer is selected, so it is hidden again.
		if (rewardIdx == 1) {
			SetShowLayer (1, false);
		}
	}

	/// <summary>
	/// Finds the reward for the player's rank from rows of type 2, or type 3 for event 20000. It
	/// takes the first row whose minRank..maxRank range contains the rank and whose mail detail
	/// exists. It then copies that mail's four item kinds and counts.
	/// </summary>
	void InitRewardRank()
	{

		int rankSendType = 2;
		if (showRankType == 20000) {
			rankSendType = 3;
		}

		long[] itemKind = new long[4];
		int[] itemNum = new int[4];

		var table = NrTSingleton<TableEventReward>.Instance.GetTable ();
		foreach (DataEventReward data in table.Values) {
			if( data.eventIdx == showRankType && data.rewardType == rankSendType )
			{
				if( data.minRank <= myData.rank && data.maxRank >= myData.rank )
				{
					NrDataMailDetail mail = NrTSingleton<NrTableMailDetail>.Instance.GetData(data.mailKind);
					if( mail != null )
					{
						itemKind[0] = mail.itemKind[0];
						itemKind[1] = mail.itemKind[1];
						itemKind[2] = mail.itemKind[2];
						itemKind[3] = mail.itemKind[3];
						
						itemNum[0] = mail.itemNum[0];
						itemNum[1] = mail.itemNum[1];
						itemNum[2] = mail.itemNum[2];
						itemNum[3] = mail.itemNum[3];
						// Stops at the first match, so overlapping rank ranges resolve to
						// whichever row the table enumerates first.
						break;
					}				
				}				
			}
		}

		// Only the first item kind decides. When no row matched, the arrays stay zero, the item
		// slots hide and La_None shows instead.
		bool rankVisible = false;
		if (itemKind [0] > 0) {
			rankVisible = true;
		}

		DT_EndRewardicn01.Visible = rankVisible;
		La_Itemnum01.Visible = rankVisible;
		La_Itemname01.Visible = rankVisible;
		DT_EndRewardicn02.Visible = rankVisible;
		La_Itemnum02.Visible = rankVisible;
		La_Itemname02.Visible = rankVisible;
		DT_EndRewardicn03.Visible = rankVisible;
		La_Itemnum03.Visible = rankVisible;
		La_Itemname03.Visible = rankVisible;
		DT_EndRewardicn04.Visible = rankVisible;
		La_Itemnum04.Visible = rankVisible;        
		La_Itemname04.Visible = rankVisible;

		DT_EndRewardBG1.Visible = rankVisible;
		DT_EndRewardBG2.Visible = rankVisible;
		DT_EndRewardBG3.Visible = rankVisible;
		DT_EndRewardBG4.Visible = rankVisible;

		DT_Itembox01.Visible = rankVisible;
		DT_Itembox02.Visible = rankVisible;
		DT_Itembox03.Visible = rankVisible;
		DT_Itembox04.Visible = rankVisible;

		La_None.Visible = !rankVisible;
		
		// All four slots are filled from the copied arrays, each getting its icon, formatted count
		// and item name.
		if( rankVisible == true )  
		{
			DT_EndRewardicn01.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(itemKind[0]) );
			La_Itemnum01.Text = Plugin_Common.Number_Format(itemNum[0]);
			La_Itemname01.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemKind[0]);
			
			DT_EndRewardicn02.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(itemKind[1]) );
			La_Itemnum02.Text = Plugin_Common.Number_Format(itemNum[1]);
			La_Itemname02.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemKind[1]);
			
			DT_EndRewardicn03.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(itemKind[2]) );
			La_Itemnum03.Text = Plugin_Common.Number_Format(itemNum[2]);
			La_Itemname03.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemKind[2]);
			
			DT_EndRewardicn04.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(itemKind[3]) );
			La_Itemnum04.Text = Plugin_Common.Number_Format(itemNum[3]);
			La_Itemname04.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemKind[3]);
		}

		// The rank layer was rebuilt while the milestone layer is selected, so it is hidden again.
		if (rewardIdx == 0) {
			SetShowLayer (2, false);
		}
	}

	/// <summary>
	/// Only logs the click; this handler changes nothing on the dialog.
	/// </summary>
	void OnClickRewardShow( IUIObject obj )
	{
		TsLog.Log("OnClickRewardShow");
	}
}
