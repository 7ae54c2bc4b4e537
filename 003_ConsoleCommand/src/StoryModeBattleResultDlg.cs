/*
 * Shows the end-of-battle result for story mode and for the colosseum, then runs a card-pick
 * reward sequence. A caller fills the result with SetResultData or SetPVPResultData. These store
 * the battle fields, shuffle the reward indexes, fill the five cards and set directionState.
 * Update then drives a per-call state machine through star entry, card entry, shuffle, selection,
 * spin and exit, each timed step gated by the delayTime tick deadline. Single picks and take-all
 * requests send packets, and the public OnReceiveReward and OnReceiveRewardAll are the entry
 * points that finish them. The shared UserStoryModeInfo reward count decides which picks are free
 * and which cost gold, while a 30-second clock auto-picks or sends the cards away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PROTOCOL;
using Protocol.Plugin.Define;
using GAME;

/// <summary>
/// Update, the IUpdateable member, advances the reward presentation on each call and ticks the
/// selection clock after the phase switch.
/// </summary>
public class StoryModeBattleResultDlg : Form, IUpdateable
{
	/// <summary>
	/// PlayerPrefs flag for story mode. RewardRequest sets it to 1 once a pick is sent with
	/// CurrentRewardCount at 2 or more, and OnClickRewardSelect then skips the gold confirmation
	/// box for later paid picks.
	/// </summary>
	protected static readonly string FIRST_REWARD_PREF_KEY = "sp2_storymode_use_reward";
	/// <summary>
	/// Same flag for the colosseum, read and written in the colosseum branches of the same two
	/// methods.
	/// </summary>
	private static readonly string FIRST_COLOSSEUM_PREF_KEY	= "Colosseum_Use_Gold";

	/// <summary>
	/// Input for SetResultData. rewards supplies the reward indexes laid onto the cards, and it
	/// needs at least as many entries as rewardCards (five), because SetWinRewardCards indexes it
	/// by card position.
	/// </summary>
	public class ResultInfo
	{
		public StoryModeManager.eDifficulty difficulty;
		public int  storyUnique;
		public short storyIndex;
		public StoryModeBattleDlg.eTeam winSide;
		public short clearTime;
		public short[] rewards;

		/// <summary>
		/// Can only be called inside ResultInfo, so outside code has to use the full constructor.
		/// </summary>
		private ResultInfo()
		{
		}

		public ResultInfo( StoryModeManager.eDifficulty _difficulty, int _storyUnique, short _storyIndex, StoryModeBattleDlg.eTeam _winSide, short _clearTime, short[] _rewards )
		{
			difficulty = _difficulty;
			storyUnique = _storyUnique;
			storyIndex = _storyIndex;
			winSide = _winSide;
			clearTime = _clearTime;
			rewards = _rewards;
		}
	}

	/// <summary>
	/// Input for SetPVPResultData. The shown code reads only winSide and clearTime from it, while
	/// rankings are fetched from ColosseumManager in SetPVPRanking.
	/// </summary>
	public class PVPResultInfo
	{
		public StoryModeBattleDlg.eTeam winSide;
		public int TryCount;
		public short clearTime;

		public int BeforeRanking;
		public int AfterRanking;

		public PVPResultInfo()
		{
		}
	}

	/// <summary>
	/// Selects which data source the card and text helpers consult. SetResultData or
	/// SetPVPResultData sets it, so one of those has to run before any card is filled.
	/// </summary>
	public enum E_REWARD_TYPE{ E_MODE_STORY = 0, E_MODE_COLOSSEUM };

    protected UILabel LB_TimeSec;
    private UISprite DT_Result;
    private UILabel LB_RemainSec;
    /// <summary>
    /// Sized from StoryModeManager.GetRangNum when the dialog object is built. OnInitComponent
    /// fills one sprite per slot by the name DT_ClearStar_&lt;n&gt;.
    /// </summary>
    private UISprite[] DT_ClearStar = new UISprite[NrTSingleton<StoryModeManager>.Instance.GetRangNum()];

    private UITexture DT_WinLoseEffect;

    private UILabel LB_FirstKill;
	protected UITextButton BT_ShuffleStart;
	protected UITextButton BT_AllReward;
	protected UISprite DT_AR_GoldBar;
	protected UILabel LB_AR_Cost;
	protected UILabel LB_AR_Title;
	private UITextButton BT_CloseLose;
	private UITextButton BT_RetryLose;
	private UITexture DT_LoseBG;
    protected UITextButton BT_Close;
    protected UITextButton BT_Retry;

	private UISlider PB_APGauge;
	private UILabel LB_APNum;
	private UILabel LB_Retry_Cost;
	private UILabel LB_MyRanking;
	private UISprite DT_Trophy;

	private StoryModeManager.eDifficulty difficulty;
	private int  storyUnique;
	private short storyIndex;
	protected StoryModeBattleDlg.eTeam winTeam;
	private StoryModeManager.eRank rank;
	/// <summary>
	/// Five card slots. Card is a struct, so every change goes through rewardCards[i] itself;
	/// editing a copied element in a local would leave the array unchanged.
	/// </summary>
	protected StoryModeBattleResultDlg.Card[] rewardCards = new StoryModeBattleResultDlg.Card[5];
	/// <summary>
	/// Reward index per card position after ShuffleRewardOrder. SetWinRewardCards and
	/// OnReceiveRewardAll read it by card index.
	/// </summary>
	private short[] rewardIndexes;
	/// <summary>
	/// Set only in OnInitData; SetResultData and OnClickRetry use their own local of the same name.
	/// Its CurrentRewardCount counts the picks confirmed in this result and drives free versus paid
	/// cost.
	/// </summary>
	protected UserStoryModeInfo userStoryModeInfo;
	/// <summary>
	/// Card waiting for a server reply. RewardRequest stores it, and OnReceiveReward and
	/// OnSelctCardSpinigEnd use it. A value of -1 means none, which OnClickRewardAllSelect requires
	/// before allowing a take-all.
	/// </summary>
	protected int selectedCardIndex = -1;
	/// <summary>
	/// Story reward table key from GetNormalRewardUnique. The story-mode lookups for item, count,
	/// name and card style all pass it along with a reward index.
	/// </summary>
	private int selectedRewardUnique = -1;
	private E_REWARD_TYPE m_eDlgType;
	
	/// <summary>
	/// preTick is the DateTime tick at the last clock step, nexTimeSetTick is the deadline for the
	/// next step, and elapsedSeconds is the running total that SetTimeLabel subtracts from
	/// REMAIN_TIME_MAX.
	/// </summary>
	private long preTick = 0;
	private long nexTimeSetTick = 0;
	private float elapsedSeconds = 0;
	/// <summary>
	/// Gates UpdateTimeLabel. It is cleared when the clock reaches zero or when a shuffle, pick or
	/// take-all request starts, and InitRemainTime sets it again.
	/// </summary>
	protected bool clockWork = false;
	
	static readonly int REMAIN_TIME_MAX = 30;

	/// <summary>
	/// Set when a take-all request is sent and cleared in OnReceiveRewardAll, so further clicks are
	/// refused until the reply has been handled.
	/// </summary>
	protected bool isBusyToRewardAllSelect = false;
	
	/// <summary>
	/// Widgets of one reward card. OnInitComponent hangs most of them under cardRoot, so moving
	/// cardRoot moves the card. rootOrigPosition is the home position that entry and spread tweens
	/// return to, and confirm marks a card whose pick has finished spinning.
	/// </summary>
	protected struct Card
	{
		public GameObject cardRoot;
		public Vector3 rootOrigPosition;
		public bool confirm;
		public UISprite 	DT_Card;
		public Item_Slot	IT_ItemIcon;
		public UISprite DT_UseItemBG;
		public UISprite DT_RewardItemBG;
		public UISprite DT_Piece;
		public UISprite DT_Tag;
		public UILabel LB_Tag;
		public UISprite DT_GoldBar;
		public UILabel LB_GoldNum;
		public UILabel LB_Free;
		public UILabel LB_ItemName;
		public UISprite DT_ItemName;
		public UITextButton BT_Select;
		public UISprite[] DT_Stars;

		/// <summary>
		/// Picks the grade for the five star sprites. Piece types 0 and 2 use the completed grade
		/// of the piece, skin-area items use the rank of the completed item, and any other type
		/// keeps grade 0. Items the manager reports as starless get their stars hidden instead.
		/// </summary>
		public void SetPieceInfo( long ItemUnique )
		{
			if( Item_Total_Manager.Get_Instance().IsShowStar( ItemUnique ) == false )
			{
				ShowPieceStar( false );
				return;
			}

			long lCompleteItemUnique	= Item_Total_Manager.Get_Instance().Get_Complete_Unique( ItemUnique );
			int nPieceType				= Item_Total_Manager.Get_Instance().GetPieceItemType( ItemUnique );

			int nGradeInfo				= 0;

			if ( nPieceType == 0 || nPieceType == 2 ) // 일반 조각 || VIP 조각
			{
				nGradeInfo				= Item_Total_Manager.Get_Instance().GetItemCompleteGrade( ItemUnique );
			}
			else if ( Plugin_Item.Get_Item_Area( ItemUnique ) == Plugin_Item.E_ITEM_AREA.UI_SKIN ) // 스킨 조각
			{
				nGradeInfo				= Item_Total_Manager.Get_Instance().Get_Rank( lCompleteItemUnique );
			}

			// DT_Stars must hold at least five sprites; OnInitComponent creates exactly five per
			// card.
			for ( int i = 0 ; i < 5 ; ++i )
			{
				DT_Stars[i].spriteName	= Plugin_Item.GetGeneralStarKey( i, nGradeInfo );		
			}			
		}

		/// <summary>
		/// Only toggles visibility; the sprite names stay as SetPieceInfo last set them.
		/// </summary>
		public void ShowPieceStar( bool a_bIsActive )
		{
			for ( int i = 0 ; i < 5 ; ++i )
			{
				DT_Stars[i].gameObject.SetActive( a_bIsActive );		
			}
		}
	}
	
	/// <summary>
	/// Top-level phase read by Update. SetCardComponents sets SHOW_RANK, EnterRank moves to
	/// SHOW_CARDS and ShowAndShuffle moves to SHUFFLE_WAIT. OnClickShuffleStart sets SHUFFLE.
	/// OnShuffleFinish and the end of the spin wait set SELECT_WAIT. OnReceiveReward sets
	/// WAIT_SPINING_CARD, OnReceiveRewardAll sets GET_ALL_CARD and TimeLimitOver sets BYE_BYE.
	/// </summary>
	public enum eDirectionState
	{
		NONE,
		SHOW_RANK,		// 별이 나오면서
		SHOW_CARDS,		// 카드가 나옴
		SHUFFLE_WAIT,	// 셔플을 누를수 있음
		SHUFFLE,		// 셔플을 누름
		SELECT_WAIT,	// 한장을 고르면서, 2회를 넘기면, 보상을 반복 수령할수 있음
		WAIT_SPINING_CARD,// 카드 돌아가기 기다림
		GET_ALL_CARD,	// 모든것을 순식간에 받음
		BYE_BYE,		// 운이 없으면 뒤집어지면서 퇴장함
	}
	
	public enum eShowRankState
	{
		NONE,
		ENTER_STAR,		//station1.별이 하나씩 나옴
		END,
	}

	/// <summary>
	/// Sub-step that ShowAndShuffle runs while directionState is a card phase. Enter, spinning,
	/// gather, spread and shuffle end form the normal chain. POP follows a take-all, and EXIT_CARD
	/// follows a timeout.
	/// </summary>
	public enum eShowCardState
	{
		NONE,
		ENTER_CARD,
		SPINING,
		GATHER,
		SPREAD,
		SHUFFLE_END,
		POP,
		SCALE_UP,
		EXIT_CARD,
		END,
	}

	protected eDirectionState directionState;
	/// <summary>
	/// Starts at ENTER_STAR, so the first Update in SHOW_RANK begins star entry. It is set to NONE
	/// when entry is done, after which ShowRank does nothing.
	/// </summary>
	protected eShowRankState rankState = eShowRankState.ENTER_STAR;
	
	/// <summary>
	/// SerializeField makes Unity serialize this protected field; it starts at ENTER_CARD so the
	/// card chain begins with entry.
	/// </summary>
	[SerializeField]
	protected eShowCardState showState = eShowCardState.ENTER_CARD;
	
	/// <summary>
	/// Tick deadline shared by every timed step: stars, card entry, spin, gather, spread, pop, exit
	/// and the spin wait. Plugin_Common.Is_End_Time on it decides whether a step may proceed, and
	/// each step writes the next deadline with LossSecond_To_Ticks.
	/// </summary>
	private long delayTime;

	#region class TimeInfomation

	/// <summary>
	/// Durations in seconds, either converted to tick deadlines through LossSecond_To_Ticks or
	/// passed as tween and spin times.
	/// </summary>
	private static class TimeInfo
	{
		public static readonly float SPIN = 0.25f;
		public static readonly float STAR_ENTER_NEXT = 0.42f;
		public static readonly float ENTER_NEXT = 0.1f;
		public static readonly float EXIT_NEXT = 0.1f;
		public static readonly float ENTER_CARD = 0.5f;
		public static readonly float EXIT_CARD = 0.5f;
		public static readonly float SHOW_CARD = 1.5f;
		public static readonly float GATHER = 0.5f;
		public static readonly float SPREAD = 0.5f;
		public static readonly float POP = 0.5f;
	}

	#endregion

	/// <summary>
	/// Number of star effects created so far. It is also the next DT_ClearStar index and the index
	/// that StarEffectInit receives, which matches the effect's position in starEffects.
	/// </summary>
	private int enterStarCount = 0;
	private List<BaseEffect> starEffects = new List<BaseEffect>();
	/// <summary>
	/// LARGE_STAR_WIDTH and SMALL_STAR_WIDTH feed only GetStartSizeGapRate.
	/// </summary>
	private static float LARGE_STAR_WIDTH = 100f;
	private static float SMALL_STAR_WIDTH = 50f;

	// 포인터
	protected int enterCardIndex = 0;
	/// <summary>
	/// Next card to animate out in the EXIT_CARD step, as enterCardIndex is for entry; both only
	/// increase in the shown code.
	/// </summary>
	protected int exitCardIndex = 0;

	public StoryModeBattleResultDlg()
	{
	}

	// 실제 UI 컴포넌트와 연결
	public override void OnInitComponent()
	{
		// Keeps Esc from closing the result dialog, so it closes only through the close and retry
		// handlers.
		container.isDontCloseByEsc = true;

        LB_TimeSec = GetControl<UILabel>("Label_TimeSec");
        DT_Result = GetControl<UISprite>("DT_Result");
        LB_RemainSec = GetControl<UILabel>("Label_Time");

		// The countdown label shows the full 30 before the clock starts.
		if ( LB_RemainSec != null)
			LB_RemainSec.text = REMAIN_TIME_MAX.ToString();

        // A missing star sprite leaves its slot null, and later star code null-checks each slot.
        for (int index = 0; index < DT_ClearStar.Length; index++)
        {
            string strKey = string.Format("DT_ClearStar_{0}", index);
            DT_ClearStar[index] = GetControl<UISprite>(strKey);

            if (DT_ClearStar[index] != null)
                DT_ClearStar[index].depth = 10;
        }

        DT_WinLoseEffect = GetControl<UITexture>("DT_WinLoseEffect");

        for (int i = 0; i < rewardCards.Length; i++)
        {
            // Each card gets a new root object under layer 1, placed at the card sprite's
            // position. The sprite is reparented under the root, and most card parts under the
            // sprite, so tweening cardRoot carries them. The cost widgets and the select button
            // are looked up but not reparented.
            GameObject cardRoot = new GameObject(string.Format("CARD_{0}", i));
            cardRoot.transform.parent = GetLayer(1).transform;
            rewardCards[i].cardRoot = cardRoot;

            string strKey = string.Format("DT_Card_{0}", i);
            rewardCards[i].DT_Card = GetControl<UISprite>(strKey);
            // Captured from the sprite before reparenting; every later entry and spread tween uses
            // this as the card's home.
            rewardCards[i].rootOrigPosition = rewardCards[i].DT_Card.gameObject.transform.position;
            cardRoot.transform.position = rewardCards[i].rootOrigPosition;
            rewardCards[i].DT_Card.gameObject.transform.parent = cardRoot.transform;
            
			Transform tr_Son = rewardCards[i].DT_Card.gameObject.transform;

			strKey = string.Format("IT_ItemIcn_{0}", i);
			rewardCards[i].IT_ItemIcon = GetControl<Item_Slot>(strKey);
			rewardCards[i].IT_ItemIcon.gameObject.transform.parent = tr_Son;

			strKey = string.Format("DT_Card_Reward_BG_{0}", i);
			rewardCards[i].DT_UseItemBG = GetControl<UISprite>(strKey);

			strKey = string.Format("DT_ItemBG_{0}", i);
			rewardCards[i].DT_RewardItemBG = GetControl<UISprite>(strKey);
			rewardCards[i].DT_RewardItemBG.gameObject.transform.parent = tr_Son;

			strKey = string.Format("DT_Piece_{0}", i);
			rewardCards[i].DT_Piece = GetControl<UISprite>(strKey);
			rewardCards[i].DT_Piece.gameObject.transform.parent = tr_Son;

			strKey = string.Format("DT_ItemOpBG_{0}", i);
			rewardCards[i].DT_Tag = GetControl<UISprite>(strKey);
			rewardCards[i].DT_Tag.gameObject.transform.parent = tr_Son;
			if( rewardCards[i].DT_Tag != null )
			{
				rewardCards[i].DT_Tag.spriteName = "Win_T_BlackBG50";
			}


			strKey = string.Format("La_ItemOp_{0}", i);
			rewardCards[i].LB_Tag = GetControl<UILabel>(strKey);
			rewardCards[i].LB_Tag.gameObject.transform.parent = tr_Son;

			strKey = string.Format("DT_GoldBarIcn_{0}", i);
			rewardCards[i].DT_GoldBar = GetControl<UISprite>(strKey);

			strKey = string.Format("La_GoldNum_{0}", i);
			rewardCards[i].LB_GoldNum = GetControl<UILabel>(strKey);

			strKey = string.Format("La_Free_{0}", i);
			rewardCards[i].LB_Free = GetControl<UILabel>(strKey);

			if( rewardCards[i].LB_Free != null )
				rewardCards[i].LB_Free.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1366");	// 무료!

			strKey = string.Format("La_ItemName_{0}", i);
			rewardCards[i].LB_ItemName = GetControl<UILabel>(strKey);
			rewardCards[i].LB_ItemName.gameObject.transform.parent = tr_Son;

			strKey = string.Format("DT_ItemName_{0}", i);
			rewardCards[i].DT_ItemName = GetControl<UISprite>(strKey);
			rewardCards[i].DT_ItemName.gameObject.transform.parent = tr_Son;

			strKey = string.Format("Button_Reward_Select_{0}", i);
			rewardCards[i].BT_Select = GetControl<UITextButton>(strKey);
			
			// Button Click
			if( rewardCards[i].BT_Select != null )
			{
				// data holds the card index as the tag that OnClickRewardSelect(UITextButton)
				// parses back into an int.
				rewardCards[i].BT_Select.Click = OnClickRewardSelect;
				rewardCards[i].BT_Select.data = i;
			}

			// Star
			rewardCards[i].DT_Stars = new UISprite[5];
			// Stars start hidden; SetPieceInfo and ShowPieceStar decide later whether they show.
			for ( int j = 0 ; j < 5 ; ++j )
			{
				strKey = string.Format("DT_Star_{0}_{1}", i, j );
				rewardCards[i].DT_Stars[j] = GetControl<UISprite>(strKey);
				rewardCards[i].DT_Stars[j].gameObject.transform.parent = tr_Son;
				rewardCards[i].DT_Stars[j].gameObject.SetActive(false);
			}		
			
			PB_APGauge = GetControl<UISlider>("PB_APGAGE");
			LB_APNum = GetControl<UILabel>("La_APNUM");
			LB_Retry_Cost = GetControl<UILabel>("La_Retry_Cost");

            Vector3 pos = cardRoot.transform.position;
            pos.x = root.gameObject.transform.position.x - (rewardCards[i].DT_Card.localSize.x * 2f);
            pos.y -= rewardCards[i].DT_Card.localSize.y;
            
		}

        LB_FirstKill = GetControl<UILabel>("Label_FirstKill");
		BT_ShuffleStart = GetControl< UITextButton >( "Button_CardStart" );
		BT_AllReward = GetControl< UITextButton >( "Button_All_Reward" );
		DT_AR_GoldBar = GetControl<UISprite>( "DT_AR_Goldbar" );
		LB_AR_Cost = GetControl<UILabel>( "La_ARG_Cost" );		
		if( LB_AR_Cost != null )
		{
			// Shows the take-all price from the same common constant that OnClickRewardAllSelect
			// compares against the held amount.
			int iCount = COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.SP2_STORY_REWARD_COST );
			LB_AR_Cost.text = iCount.ToString();
		}
		LB_AR_Title = GetControl<UILabel>( "La_ARG_Title" );
		BT_CloseLose = GetControl< UITextButton >( "Button_Close_Lose" );
		BT_RetryLose = GetControl< UITextButton >( "Button_Retry_Lose" );
		DT_LoseBG = GetControl< UITexture >( "DT_LoseBG" );

        BT_Close = GetControl<UITextButton>("Button_Close");
        BT_Retry = GetControl<UITextButton>("Button_Retry");

		LB_MyRanking = GetControl<UILabel>("La_MyRank");
		DT_Trophy = GetControl<UISprite>("DT_trophy");

        // Button wiring runs after every control lookup above, because it null-checks those
        // fields.
        SetButtonComponets();

		// With layers 2, 3 and 7 hidden in SetButtonComponets, these two also start hidden.
		SetShowLayer( 8, false );
		SetShowLayer( 10, false );
	}

	public override void OnInitData()
	{
		// Resets the pick count, so the first two picks of this result are free. If the character
		// or its story info is missing, it returns before userStoryModeInfo is set.
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		
		if( myCharInfo == null )
		{
			return;
		}
		
		userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();
		
		if( userStoryModeInfo == null )
		{
			return;
		}
		
		// 추가비용을 충전한 카드 수
		userStoryModeInfo.CurrentRewardCount = 0;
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

	/// <summary>
	/// Chooses the retry label from two conditions. A mission not yet cleared uses text 758. A
	/// cleared mission with enough action power formats text 1222 with the AP cost, and one without
	/// enough uses text 1273. It reads difficulty, storyUnique and storyIndex, so it needs
	/// SetResultData to have run.
	/// </summary>
	private void SetRetryCost()
	{
		if( LB_Retry_Cost == null )
			return;

		string retryCostText = string.Empty;

		bool isClearMission = userStoryModeInfo.IsClearMission( difficulty, storyUnique, storyIndex );
		int costAP = NrTSingleton<StoryModeManager>.Instance.GetCostAP( difficulty, storyUnique, storyIndex );
		bool isEnough = userStoryModeInfo.IsEnoughActionPower(costAP);

		if ( isClearMission ) 
		{
			if( isEnough == false ) // 미션을 깼지만 행동력이 부족한 경우
			{
				retryCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "1273"); // 「쉽다!」
			}
			else
			{
				retryCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "1222");
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref retryCostText,
																new object[] { retryCostText, "AP", costAP } );
			}
		}
		else
		{
			retryCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "758");
		}

		LB_Retry_Cost.text = retryCostText;

	}

    /// <summary>
    /// Attaches click handlers to the shared buttons. Both close buttons go to OnClickClose, with
    /// data 0 on the lose variant and 1 on the other, although OnClickClose does not read it. Both
    /// retry buttons go to OnClickRetry.
    /// </summary>
    private void SetButtonComponets()
    {
		// BT_Select는 카드에서 한다.
		if( BT_ShuffleStart != null )
        {
			BT_ShuffleStart.Click = OnClickShuffleStart;
        }

		if( BT_CloseLose != null )
        {
			BT_CloseLose.Click = OnClickClose;
			BT_CloseLose.data = 0;
        }
		
		if( BT_RetryLose != null )
        {
			BT_RetryLose.Click = OnClickRetry;
        }

		if( BT_Close != null )
        {
			BT_Close.Click = OnClickClose;
			BT_Close.data = 1;
		}
		
		if( BT_Retry != null )
        {
			BT_Retry.Click = OnClickRetry;
        }
		
		if ( BT_AllReward != null )
			BT_AllReward.Click = OnClickRewardAllSelect;

		// Start에서는 다 끕니다.
		SetShowLayer( 2, false );
        SetShowLayer( 3, false );
		SetShowLayer( 7, false );
    }

	/// <summary>
	/// Entry point for story mode. The field copies must come before GetNormalRewardUnique and the
	/// card setup. ShuffleRewardOrder must run before SetCardComponents, because the cards are
	/// filled from rewardIndexes by position. The character's story info is a local here, read only
	/// for IsClearMission.
	/// </summary>
	public void SetResultData( ResultInfo resultInfo )
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		
		if( myCharInfo == null )
		{
			return;
		}
		
		UserStoryModeInfo userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();

		if( userStoryModeInfo == null )
			return;

		m_eDlgType			= E_REWARD_TYPE.E_MODE_STORY;

		bool isClearMission	= userStoryModeInfo.IsClearMission( resultInfo.difficulty, 
																resultInfo.storyUnique, 
																resultInfo.storyIndex );
		// A first clear means this mission was not cleared before and side A won. When it is true,
		// the first-kill label is left as it is.
		bool isFirstClear	= false;

		if( !isClearMission )
		{
			if( resultInfo.winSide == StoryModeBattleDlg.eTeam.ASIDE )
				isFirstClear = true;
		}
		
		difficulty	= resultInfo.difficulty;
		storyUnique	= resultInfo.storyUnique;
		storyIndex	= resultInfo.storyIndex;
		winTeam		= resultInfo.winSide;
		
		selectedRewardUnique = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardUnique(	difficulty, 
																								storyUnique, 
																								storyIndex );
		rewardIndexes = resultInfo.rewards;

		ShuffleRewardOrder();

		SetResultComponents( resultInfo.clearTime, isFirstClear );
		SetCardComponents();
	}

	/// <summary>
	/// Entry point for the colosseum. Reward indexes come from ColosseumManager slots 0 to 4, and a
	/// slot with no info leaves its entry at 0. No character lookup is done here, so the cost paths
	/// rely on the userStoryModeInfo field from OnInitData.
	/// </summary>
	public void SetPVPResultData( PVPResultInfo resultInfo )
	{
		m_eDlgType	= E_REWARD_TYPE.E_MODE_COLOSSEUM;
		winTeam		= resultInfo.winSide;

		// 카드 정보(숫자)는 테이블에 있으므로, 5개를 넣어 준다
		rewardIndexes = new short[5];

		for ( int i = 0 ; i < 5 ; ++i )
		{
			// 카드 정보 세팅
			Protocol.Plugin.Define.COLOSSEUM_BATTLE_REWARD_INFO BattleReward = NrTSingleton<ColosseumManager>.Instance.GetBattleRewardInfo(i);
			if ( BattleReward == null )
				continue;
			
			rewardIndexes[i] = (short)BattleReward.i32ItemIndex;
		}

		ShuffleRewardOrder();

		SetPVPResultComponents(resultInfo.clearTime);
		SetCardComponents();
	}

	/// <summary>
	/// 문양 카드 셔플
	/// </summary>
	private void ShuffleRewardOrder()
	{
		// Performs three random swaps per entry, so five entries get fifteen. Int Random.Range
		// excludes its upper bound, and a swap where both picks are the same leaves the array
		// unchanged. A null rewardIndexes is left alone.
		if( rewardIndexes == null )
			return;

		// 랜덤한수 만큼 섞어 줌
		int repeat = rewardIndexes.Length * 3;
		
		for ( int i = 0 ; i < repeat ; ++ i)
		{
			// 2개의 요소의 값을 교환
			int index1 = UnityEngine.Random.Range( 0, rewardIndexes.Length );
			int index2 = UnityEngine.Random.Range( 0, rewardIndexes.Length );
			
			short tempIdx = rewardIndexes[ index2 ];
			rewardIndexes[ index2 ] = rewardIndexes[ index1 ];
			rewardIndexes[ index1 ] = tempIdx;
		}
	}
	
	// 카드 보상 지급
	private void SetCardComponents()
	{
		// WIN
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			// A story win starts star entry from SHOW_RANK and fills the cards. A loss shows the
			// lose buttons and hides layer 1, which holds the card roots. It leaves directionState
			// unchanged, so Update runs no sequence.
			if( winTeam == StoryModeBattleDlg.eTeam.ASIDE )
			{
				//승리
				GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_1" } );

				// directionState 변경
				directionState = eDirectionState.SHOW_RANK;

				// 카드 정보 세팅 및 테이블 연결 갱신
				SetWinRewardCards();

				// Layer 컨트롤
				SetShowLayer( 4, false );
				SetShowLayer( 5, false );
				SetShowLayer( 6, false );
				SetShowLayer( 9, false );
			}
			else
			{
				//패배 
				// Layer(3) controll
				ShowLoseNextButtons();
				SetShowLayer( 1, false );
				SetShowLayer( 4, false );
				SetShowLayer( 5, false );
				SetShowLayer( 6, false );
				SetShowLayer( 9, false );
				
				
			}

			return;
		}


		// The colosseum path runs the card sequence whichever side won, and it shows layer 9.
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_1" } );

			// directionState 변경
			directionState = eDirectionState.SHOW_RANK;

			// 카드 정보 세팅 및 테이블 연결 갱신
			SetWinRewardCards();

			// Layer 컨트롤
			SetShowLayer( 4, false );
			SetShowLayer( 5, false );
			SetShowLayer( 6, false );
			SetShowLayer( 9, true );
		}
	}

	/// <summary>
	/// Uses the minute form when the time is at least 60 seconds: 135 becomes minute 2 and second
	/// 15, filling Min and Sec. 45 gives minute 0 and uses the seconds-only form with Sec 45. The
	/// format is passed as the first array element, and the result lands in showText.
	/// </summary>
	protected virtual void SetClearTime( short clearTime )
    {
		string showText = String.Empty;
		
		int minute = 0;
		int second = 0;
		
		GetMinuteTime( clearTime, out minute, out second );
		
		if (minute > 0) {
			string fmt = NrTSingleton<TableText>.Instance.GetTextByInterface( "389" ); // '클리어 타임 0:00'
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref showText,
															 new object[] { 
																fmt, 
																"Min", minute, 
																"Sec", second } );				
        }
        else
        {
			string fmt = NrTSingleton<TableText>.Instance.GetTextByInterface( "388" ); // '클리어 타임 00초'
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref showText,
															 new object[] { 
																fmt, 
																"Sec", second } );	
        }

		if ( LB_TimeSec != null )
			LB_TimeSec.text = showText;
    }
    
	/// <summary>
	/// The rank comes from difficulty and clear time, so difficulty must already be set. EnterRank
	/// turns it into a star count through GetStartNum.
	/// </summary>
	private void SetRank( short clearTime )
    {
		rank = NrTSingleton<StoryModeManager>.Instance.GetRank( difficulty, clearTime );
    }
    
	private void DisableStars()
    {
		for ( int i = 0; i < DT_ClearStar.Length; i++ )
        {
            if( DT_ClearStar[i] != null )
            {
                DT_ClearStar[i].gameObject.SetActive( false );
            }
        }
    }
	
	/// <summary>
	/// ChangeRank is the earlier ranking minus the new one, so moving from 10th to 7th gives 3.
	/// When there is no earlier ranking (zero or less), the format without a change value is used.
	/// </summary>
	private void SetPVPRanking()
	{
		// 순위 정보는 여기서 한다
		int ResultRanking	= NrTSingleton<ColosseumManager>.Instance.GetRanking();			// 이번에 나온 랭크
		int BeforeRank		= NrTSingleton<ColosseumManager>.Instance.GetBeforeRanking();	// 이전 랭크
		int ChangeRank		= BeforeRank - ResultRanking;									// 변경된 랭크 양수 : 순위 상승

		string strResult = string.Empty;

		if ( BeforeRank <= 0 )
		{
			string fmt = NrTSingleton<TableText>.Instance.GetTextByInterface( "2397" ); // '아레나 결과 : %d 위'
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
				new object[] { 
					fmt, 
					"ResultRank", ResultRanking } );	
		}
		else
		{
			string fmt = NrTSingleton<TableText>.Instance.GetTextByInterface( "2396" ); // '아레나 결과 : %d 위 (%d 상승)'
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
				new object[] { 
					fmt, 
					"ResultRank", ResultRanking,
					"ChangeRank", ChangeRank} );
		}

		LB_MyRanking.gameObject.SetActive( true );
		DT_Trophy.gameObject.SetActive( true );
		LB_MyRanking.text = strResult;
	}

	/// <summary>
	/// The result sprite follows winTeam, the stars are hidden and the first-kill label is turned
	/// off. The victory sound plays on both outcomes.
	/// </summary>
	private void SetPVPResultComponents(short clearTime)
	{
		SetClearTime( clearTime );

		// 순위 정보
		SetPVPRanking();
		
		if( winTeam == StoryModeBattleDlg.eTeam.ASIDE )
		{
			if( DT_Result != null )
				DT_Result.spriteName = "I_FightSuccess";
		}
		else
		{
			if( DT_Result != null )
				DT_Result.spriteName = "I_FightFail";
		}
		
		DisableStars();
		
		LB_FirstKill.gameObject.SetActive( false );
		
		DisableRetryAtTutorial();
		
		
		// Sound
		GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "VICTORY" } );
	}
	

	/// <summary>
	/// On a loss, the fail sprite, the hidden time label, the hidden stars and the lose background
	/// replace the win visuals. On a win, only the sound plays here, and the stars arrive later
	/// through EnterRank. SetRank is computed for both outcomes.
	/// </summary>
	private void SetResultComponents( short clearTime, bool isFirstClear )
	{
		SetClearTime( clearTime );
		SetRank( clearTime );
		
		if( winTeam == StoryModeBattleDlg.eTeam.ASIDE )
        {
			GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "VICTORY" } );
        }
        else
        {
			if( DT_Result != null )
				DT_Result.spriteName = "I_FailMission";

			
			if( LB_TimeSec != null )
				LB_TimeSec.gameObject.SetActive( false );
			
			DisableStars();

            SetBackgroundLose();
            
			GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "LOSE" } );
        }
            
		if( isFirstClear == false && LB_FirstKill != null )
			LB_FirstKill.gameObject.SetActive( false );
			
		DisableRetryAtTutorial();
	}

    private void SetBackgroundLose()
    {
        string imgKey = "UI_bg_4";

        if (DT_LoseBG == null)
            return;

        DT_LoseBG.mainTexture = GetBGImg(imgKey);
    }
	

	/// <summary>
	/// Builds an asset-bundle path with a platform suffix: on Android, UI_bg_4 becomes
	/// bundle/ui_image/UI_bg_4_mobile_and.assetbundle. Other platforms than Android and iPhone get
	/// no suffix. A null or empty key returns null without loading anything.
	/// </summary>
	public Texture2D GetBGImg( string imgKey )
	{
		if(string.IsNullOrEmpty(imgKey))
		{
			return null;
		}

		string path = string.Empty;
		string platformExt = string.Empty;	// 단말기별 확장자 추가
		if (TsPlatform.IsAndroid)
		{
			platformExt = "_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			platformExt = "_mobile_ios.assetbundle";
		}
		
		path = string.Format("bundle/ui_image/{0}{1}", imgKey, platformExt);

		return TsPlatform.Operator.GetTextureAtFile( path );
	}
	

	/// <summary>
	/// Writes action power as current/max and sets the gauge to their ratio: 30 of 60 gives 0.5,
	/// and the float cast makes the division fractional. SetRetryCost still runs when the labels
	/// are missing, but not when the character info is missing.
	/// </summary>
	private void SetActionPower()
	{
		if( LB_APNum != null && PB_APGauge != null )
		{
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			
			if( myCharInfo == null )
			{
				return;
			}
			
			string apText = String.Format( "{0}/{1}", myCharInfo.GetNewActionPow(), myCharInfo.GetNewMaxActionPow() );
			float value = (float)myCharInfo.GetNewActionPow() / myCharInfo.GetNewMaxActionPow();
			
			LB_APNum.text = apText;
			PB_APGauge.value = value;
		}

		SetRetryCost();
	}

	/// <summary>
	/// Fills every card with an item, a style and a name from its shuffled reward index, and keeps
	/// the cost widgets hidden. Cards without an item slot are skipped. A null rewardIndexes leaves
	/// the items unset but still hides the costs.
	/// </summary>
	private void SetWinRewardCards()
	{
		for ( int i = 0; i < rewardCards.Length; i++ )
        {
            if ( rewardCards[i].IT_ItemIcon == null )
            	continue;
            
			if ( rewardIndexes != null )
            {
				SetCardItem( i, rewardIndexes[i] );
				SetCardStyle( i, rewardIndexes[i] );
				ShowRewardItemInfo(i, rewardIndexes[i] );
			}

			SetCardCostVisible( i, false );
		}
	}
    
    /// <summary>
    /// In tutorial mode both retry buttons are hidden after the result visuals are set.
    /// </summary>
    private void DisableRetryAtTutorial()
    {
        if (BT_RetryLose != null && true == TUTORIAL_MODE.onTutorial)
            BT_RetryLose.gameObject.SetActive(false);

        if (BT_Retry != null && true == TUTORIAL_MODE.onTutorial)
            BT_Retry.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Splits seconds into minutes and a remainder. Below 60 the whole value stays in seconds, so
	/// 59 gives 0 and 59.
	/// </summary>
	private void GetMinuteTime( int sourceSecond, out int minute, out int second )
	{
		if ( sourceSecond >= 60 )
		{
			minute = sourceSecond / 60;
			second = sourceSecond % 60;
		}
		else
		{
			minute = 0;
			second = sourceSecond;
		}
	}
	
	/// <summary>
	/// 카드별 퍼센테이지와 잠금 부분을 껏다 켰다 한다
	/// </summary>
	/// <param name="cardIndex"></param>
	/// <param name="show"></param>
	protected void SetCardCostVisible( int cardIndex, bool show )
	{
        // Out-of-range indexes are ignored. The gold bar, free label, gold number and item
        // background are toggled together.
        if (cardIndex < 0 || cardIndex >= rewardCards.Length)
            return;

        rewardCards[cardIndex].DT_GoldBar.gameObject.SetActive(show);
        rewardCards[cardIndex].LB_Free.gameObject.SetActive(show);
        rewardCards[cardIndex].LB_GoldNum.gameObject.SetActive(show);
		rewardCards[cardIndex].DT_UseItemBG.gameObject.SetActive( show );		
	}
	
	/// <summary>
	/// 지급된 카드에 아이템 정보 설정
	/// </summary>
	/// <param name="cardIndex"></param>
	/// <param name="rewardIndex"></param>
	private void SetCardItem( int cardIndex, int rewardIndex )
	{		
		// Two-argument calls bind to this overload. Story mode reads the item and count from the
		// normal reward table. The colosseum reads them from the PvP reward row for the current
		// battle count, at the reward index, and returns early if there is no row. For any other
		// type the item stays 0.
		long lItemUnique	= 0;
		long lItemNum		= 0;

		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			lItemUnique = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemUnique( selectedRewardUnique, (short)rewardIndex );
			lItemNum	= NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemNum( selectedRewardUnique, (short)rewardIndex );
		}
		else if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			int BattleCnt	= NrTSingleton<ColosseumManager>.Instance.GetBattleCnt();
			NrDataPvpBattleReward BattleReward = NrTSingleton<NrTablePvpBattleReward>.Instance.Get(BattleCnt);
			if ( BattleReward == null )
				return;
			
			lItemUnique	= BattleReward.m_lItemUnique[rewardIndex];
			lItemNum	= BattleReward.m_nItemNum[rewardIndex];
		}

		SetCardItem( cardIndex, lItemUnique, lItemNum );
	}
	
	/// <summary>
	/// 지급된 카드에 아이템 정보 설정
	/// </summary>
	/// <param name="cardIndex"></param>
	/// <param name="ItemUnique"></param>
	private void SetCardItem( int cardIndex, long ItemUnique, long ItemNum )
	{
		// Grade display settings for Common_Item.SetItemView. Only colosseum cards also get piece
		// stars, through SetPieceInfo called on the array element itself.
		Common_Item.GradeInfo gradeInfo = new Common_Item.GradeInfo();
		gradeInfo.size = 20;
		gradeInfo.offset = new Vector3(-2, 0, -0.02F);
		gradeInfo.gap = 16;

		Common_Item.SetItemView( ItemUnique, ItemNum, 
								 rewardCards[cardIndex].IT_ItemIcon, rewardCards[cardIndex].DT_Piece, 
								 rewardCards[cardIndex].DT_Tag, rewardCards[cardIndex].LB_Tag, gradeInfo );

		if( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
			rewardCards[cardIndex].SetPieceInfo( ItemUnique );
	}
	
	/// <summary>
	/// 카드에 이미지 넣기
	/// </summary>
	/// <param name="cardIndex"></param>
	/// <param name="rewardIndex"></param>
	private void SetCardStyle( int cardIndex, int rewardIndex )
	{
		// An empty style, which is what a missing PvP row produces, leaves the card sprite
		// unchanged.
		String styleName = GetCardStyleName( rewardIndex );
		
		if( rewardCards[cardIndex].DT_Card == null ||
			string.IsNullOrEmpty( styleName ) )
		{
			return;
		}

		rewardCards[cardIndex].DT_Card.gameObject.SetActive( true );

		rewardCards[cardIndex].DT_Card.spriteName = styleName;
	}
	
	/// <summary>
	/// 카드 이미지 키 반환
	/// </summary>
	/// <param name="rewardIndex"></param>
	/// <returns></returns>
	private string GetCardStyleName( int rewardIndex )
	{
		// Story styles come from the normal reward table and colosseum styles from the PvP row;
		// any other type gives an empty name.
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
			return NrTSingleton<StoryModeManager>.Instance.GetNormalRewardCardStyle( selectedRewardUnique, (short)rewardIndex );
		
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
			return GetPVPCardStyleName( rewardIndex );

		return String.Empty;
	}

	private string GetPVPCardStyleName(int rewardIndex)
	{
		int BattleCnt	= NrTSingleton<ColosseumManager>.Instance.GetBattleCnt();
		NrDataPvpBattleReward BattleReward = NrTSingleton<NrTablePvpBattleReward>.Instance.Get(BattleCnt);
		if ( BattleReward == null )
			return string.Empty;
		
		return BattleReward.m_strCardStyle[rewardIndex];
	}
	
	
	/// <summary>
	/// Updates the cost text of unconfirmed cards from CurrentRewardCount. Counts 0 and 1 set texts
	/// 1366 and 1218, count 2 switches to the gold icon and number, and 3 or more leaves the
	/// widgets as they were. The number is rewritten on every card from GetNextGoldCost. Its only
	/// caller, OnSelctCardSpinigEnd, raises the count first.
	/// </summary>
	protected void RefreshGoldCost()
	{
		for ( int i = 0; i < rewardCards.Length; i++ )
		{
			if (rewardCards[i].LB_GoldNum == null ||
				rewardCards[i].DT_GoldBar == null ||
				rewardCards[i].LB_Free == null)
			{
				continue;
			}
			
			if ( !rewardCards[i].confirm )
			{
				if( userStoryModeInfo.CurrentRewardCount == 0 )	// 예약된 보상 선택 수 '0'
				{
					rewardCards[i].LB_Free.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1366");	// 무료!
				}
				else if( userStoryModeInfo.CurrentRewardCount == 1 ) // 예약된 보상 선택 수 '1'
				{
					rewardCards[i].LB_Free.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1218");	// GLOD COST X
				}
				else if( userStoryModeInfo.CurrentRewardCount == 2 ) // 예약된 보상 선택 수 '2'
				{
					rewardCards[i].LB_GoldNum.gameObject.SetActive( true );
					rewardCards[i].DT_GoldBar.gameObject.SetActive( true );
					rewardCards[i].LB_Free.gameObject.SetActive( false );
				}
			}

			int goldCost = userStoryModeInfo.GetNextGoldCost();
			rewardCards[i].LB_GoldNum.text = goldCost.ToString();
		}
	}
	
	
	/// <summary>
	/// Steps about once per second while clockWork is set. DateTime ticks are 100 ns, so dividing
	/// by 10,000,000 gives seconds; 10,500,000 ticks adds 1.05. The actual gap is added, so a late
	/// step still counts the full time, and the label receives the truncated whole seconds.
	/// </summary>
	private void UpdateTimeLabel()
	{
		if( clockWork == false )
			return;
		
		if( Plugin_Common.Is_End_Time( nexTimeSetTick ) )
		{
			long tick = DateTime.Now.Ticks - preTick;
			float sceond = ((float)tick)/10000000;
			
			elapsedSeconds += sceond;
			
			SetTimeLabel( (int)elapsedSeconds );
			
			nexTimeSetTick = Plugin_Common.LossSecond_To_Ticks( 1 );
			preTick = DateTime.Now.Ticks;
		}
	}
	
	/// <summary>
	/// Remaining time is 30 minus elapsed, so 12 shows 18. At 30 or beyond it is clamped to 0, the
	/// clock stops and OnTimeZero runs; it runs once because clockWork is now false.
	/// </summary>
	private void SetTimeLabel( int time )
	{
		int remainTime = REMAIN_TIME_MAX - time;
		
		if( remainTime <= 0 )
		{
			remainTime = 0;
			
			clockWork = false;
			
			OnTimeZero();
		}
		
		if( LB_RemainSec != null )
		{
			LB_RemainSec.text = remainTime.ToString();
		}
	}
	
	/// <summary>
	/// When the clock expires during selection, the free picks are made automatically. The card
	/// picked is the first one not yet confirmed. Once only paid picks remain, the cards are sent
	/// away instead.
	/// </summary>
	private void OnTimeZero()
	{
		// Acts only in SELECT_WAIT, so a timeout during a spin, shuffle or take-all changes
		// nothing. With a count of 0 or 1 it picks through OnClickRewardSelect, which then
		// requests directly without a confirmation box; otherwise the cards are sent away.
		if( directionState == eDirectionState.SELECT_WAIT )
		{
			if( userStoryModeInfo.CurrentRewardCount <= 1 ) // 2번보다 적음
			{
				// The first card not yet confirmed is picked.
				int autoIndex = 0;
				// The scan stops at the last index, so with five cards index 4 is chosen once
				// indexes 0 to 3 are confirmed.
				while( autoIndex < rewardCards.Length - 1 && rewardCards[autoIndex].confirm )
					autoIndex++;
				OnClickRewardSelect( autoIndex );		
			}
			else
			{
				TimeLimitOver();
			}
		}
		
	}
	
	/// <summary>
	/// Restarts the 30-second countdown from now, with the first step one second away. Passing
	/// false resets the display and the counters without running the clock.
	/// </summary>
	protected void InitRemainTime(bool startClock = true)
	{
		clockWork		= startClock;
		elapsedSeconds	= 0;
		preTick			= DateTime.Now.Ticks;
		nexTimeSetTick	= Plugin_Common.LossSecond_To_Ticks( 1 );
		
		if( LB_RemainSec != null ) // 남은 시간 초기화 Display
		{
			LB_RemainSec.text = REMAIN_TIME_MAX.ToString();
		}
	}
	
	/// <summary>
	/// Sends the cards away: during BYE_BYE, ShowAndShuffle handles EXIT_CARD, one card per
	/// EXIT_NEXT interval.
	/// </summary>
	private void TimeLimitOver()
	{
		// 아이템 카드를 날리는 애니메이션을 재생
		directionState	= eDirectionState.BYE_BYE;
		showState		= eShowCardState.EXIT_CARD;		// 날아가

		for ( int i = 0; i < rewardCards.Length; i++ )
		{
			// Disabling every select button keeps a pick from starting while the cards leave.
			rewardCards[i].BT_Select.isEnabled = false;
			SetCardCostVisible( i, false );				// 가격 부분 제거
		}
	}
	
	/// <summary>
	/// Completes a single pick for selectedCardIndex, which RewardRequest set. It fills the card's
	/// name and item for the received reward index, spins the card to the matching face and plays
	/// the effect.
	/// </summary>
	public void OnReceiveReward( int rewardIndex )
	{
		ShowRewardItemInfo(selectedCardIndex, rewardIndex );
		
		SetCardItem( selectedCardIndex, rewardIndex );

		directionState	= eDirectionState.WAIT_SPINING_CARD;
		// Update waits on this deadline in WAIT_SPINING_CARD before allowing another pick.
		// Meanwhile the spin's callback, OnSelctCardSpinigEnd, confirms the card.
		delayTime		= Plugin_Common.LossSecond_To_Ticks( TimeInfo.SPIN );
		
		string cardFront = GetCardStyleName( rewardIndex );		
		SpiningCard( selectedCardIndex, OnSelctCardSpinigEnd, rewardIndex, cardFront ); // 선택된 카드 돌림
		
		ShowRewadEffect( selectedCardIndex );
	}
	
	public void OnReceiveRewardAll()
	{
		// Fills every card from its own shuffled index without spinning. selectedCardIndex ends at
		// the last card after the loop.
		for ( int i = 0; i < rewardCards.Length; i++ )
		{
			selectedCardIndex = i;
			
			SetCardItem( i, rewardIndexes[i] );
			ShowRewardItemInfo(i, rewardIndexes[i] );
			ShowRewadEffect( i );
		}

		directionState	= eDirectionState.GET_ALL_CARD;

		// 즉시 선택된 상태로 State 변화
		showState = eShowCardState.POP;

		ShowWinNextButtons();
		DisableStartOptionButtons();

		// Clearing the flag here is what lets OnClickRewardAllSelect's guard pass again.
		isBusyToRewardAllSelect = false;
	}
	
	/// <summary>
	/// Order matters. The count rises first, so the next buttons appear at the second pick and
	/// RefreshGoldCost prices the next pick. Then the card is confirmed, selectedCardIndex is
	/// cleared and the clock restarts for the next pick.
	/// </summary>
	private void OnSelctCardSpinigEnd( int rewardIndex )
	{
		userStoryModeInfo.CurrentRewardCount += 1;
		
		if ( userStoryModeInfo.CurrentRewardCount == 2 )
			ShowWinNextButtons();
		
		RefreshGoldCost();
		SetCardCostVisible( selectedCardIndex, false );
		
		rewardCards[selectedCardIndex].confirm = true;

		selectedCardIndex			= -1;
		InitRemainTime();
	}
	
	
	/// <summary>
	/// Resolves the item name for the reward index in the current mode and shows it on the card. A
	/// missing PvP row gives an empty name.
	/// </summary>
	private void ShowRewardItemInfo( int cardIndex, int rewardIndex )
	{
		long lItemUnique		= 0;
		string strItemName	= string.Empty;
		
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			lItemUnique 	= NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemUnique( selectedRewardUnique, (short)rewardIndex );
			strItemName 	= Item_Total_Manager.Get_Instance().GetItemNameByItemID( lItemUnique );
		}
		else if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			int BattleCnt	= NrTSingleton<ColosseumManager>.Instance.GetBattleCnt();
			NrDataPvpBattleReward BattleReward = NrTSingleton<NrTablePvpBattleReward>.Instance.Get(BattleCnt);
			if ( BattleReward != null )
			{
				lItemUnique	= BattleReward.m_lItemUnique[rewardIndex];
				strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID( lItemUnique );
			}
		}

		if( rewardCards[cardIndex].DT_ItemName == null ||
			rewardCards[cardIndex].LB_ItemName == null )
		{
			return;
		}

		rewardCards[cardIndex].DT_ItemName.gameObject.SetActive( true );
		rewardCards[cardIndex].LB_ItemName.gameObject.SetActive( true );	

		rewardCards[cardIndex].LB_ItemName.text = strItemName;
	}
	
	private void DisableRewardItemInfo( int cardIndex )
	{
		if( rewardCards[cardIndex].DT_ItemName == null ||
			rewardCards[cardIndex].LB_ItemName == null )
		{
			return;
		}

		rewardCards[cardIndex].DT_ItemName.gameObject.SetActive( false );
		rewardCards[cardIndex].LB_ItemName.gameObject.SetActive( false );	
	}
	
	/// <summary>
	/// Story mode refreshes action power and retry cost and shows layer 7. Both modes show layer 3
	/// and hide layer 2. The colosseum hides layer 7 and both retry buttons, matching OnClickRetry,
	/// which returns at once in that mode.
	/// </summary>
	protected virtual void ShowWinNextButtons()
	{
		if( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			SetActionPower();
			SetShowLayer(7, true); // 승리후 부분
		}
		
		SetShowLayer(2, false); // 패배후 버튼
		SetShowLayer(3, true); // 승리후 버튼

		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			// Layer 7(승리후 부분)은 항상 끔
			SetShowLayer( 7, false );
			
			// Layer 3 (승리후 버튼)에 Retry 버튼이 있는데, 아레나의 경우 활성 안함.
			BT_Retry.gameObject.SetActive( false );
			
			BT_RetryLose.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Mirror of ShowWinNextButtons with layers 2 and 3 swapped.
	/// </summary>
	protected void ShowLoseNextButtons()
	{
		if( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			SetActionPower();
			SetShowLayer(7, true); // 승리후 부분
		}
		
		SetShowLayer(2, true); // 패배후 버튼
		SetShowLayer(3, false); // 승리후 버튼

		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			// Layer 7(승리후 부분)은 항상 끔
			SetShowLayer( 7, false );
			
			// Layer 3 (승리후 버튼)에 Retry 버튼이 있는데, 아레나의 경우 활성 안함.
			BT_Retry.gameObject.SetActive( false );
			
			BT_RetryLose.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Hides the shuffle and take-all controls once either path has begun.
	/// </summary>
	private void DisableStartOptionButtons()
   {
		if(BT_ShuffleStart != null)
			BT_ShuffleStart.gameObject.SetActive(false);
		
		if(BT_AllReward != null)
			BT_AllReward.gameObject.SetActive(false);
		
		if(DT_AR_GoldBar != null)
			DT_AR_GoldBar.gameObject.SetActive(false);
		
		if(LB_AR_Cost != null)
			LB_AR_Cost.gameObject.SetActive(false);
		
		if(LB_AR_Title != null)
			LB_AR_Title.gameObject.SetActive(false);
	}
	
	private void ShowRewadEffect( int cardIndex )
	{
		// Invalid indexes and cards without a sprite are skipped.
		if(cardIndex < 0 || cardIndex >= rewardCards.Length || rewardCards[cardIndex].DT_Card == null)
		{
		   return;
		}
		
		Vector2 cardSize = rewardCards[cardIndex].DT_Card.localSize;
		
		BaseEffectManager.GetInstance().CreateUnit( formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE,
												   rewardCards[cardIndex].cardRoot, 
												   rewardCards[cardIndex].cardRoot, 
												   "fx_UI_reward", 
												   1f, 
												   new Vector2(0f, 0f));
	}
	
	
	#region Callback
	
	public void OnClickShuffleStart(UITextButton obj)
	{
		// Accepted only in SHUFFLE_WAIT, where ShowAndShuffle has left showState at SPINING.
		// Switching to SHUFFLE makes Update resume the chain from that step.
		if( directionState != eDirectionState.SHUFFLE_WAIT ) 			// 타이밍이 아닐땐 무시함
			return;
		
        directionState = eDirectionState.SHUFFLE;
		DisableStartOptionButtons();

		// The clock stays stopped until OnShuffleFinish restarts it for picking.
		clockWork	= false;	// 타임 카운팅 정지
		
		// 이벤트 처리
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORY_MODE_BATTLE_RESULT_DLG, "Button_CardStart");

		// Sound
		GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_2" } );
	}
	
	public virtual void OnClickClose(UITextButton obj)
	{
		// Mode-specific cleanup runs before this dialog closes, and the close event fires after
		// it.
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			Close_Story();
		}
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			Close_Colosseum();
		}
		
		base.Close();

		// 이벤트 처리
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORY_MODE_BATTLE_RESULT_DLG, "Button_Close");
	}
	
	/// <summary>
	/// Closes the general and battle dialogs. It then closes the main dialog when this mission is
	/// the recommended challenge, except story 1 mission 5; otherwise the main dialog handles the
	/// post-battle step. On a win, an end dialogue opens when the table gives an index above zero.
	/// </summary>
	public virtual void Close_Story()
	{
		StoryModeGeneralDlg storyModeGeneralDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General);
		StoryModeBattleDlg storyModeBattleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
		
		if(storyModeGeneralDlg != null)
		{
			storyModeGeneralDlg.Close(); //스토리모드[일반] 닫기
		}
		if(storyModeBattleDlg != null)
		{
			storyModeBattleDlg.Close(); //스토리모드[배틀] 닫기
		}
		
		StoryModeDlg storyModeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
		if(storyModeDlg != null )
		{
			if( NrTSingleton<ChallengeManager>.Instance.CurrentRecommendChallegeIsStorymode( storyUnique, storyIndex ) )
			{
				// 1-5는 닫지 않는다.
				if( storyUnique != 1 || storyIndex != 5 )
				{
					storyModeDlg.Close();
				}
			}
			else
			{
				storyModeDlg.AfterBattleHandle();
			}
		}

		if( winTeam == StoryModeBattleDlg.eTeam.ASIDE )
		{
			int dialogueIndex = NrTSingleton<StoryModeManager>.Instance.GetEndDialogue( storyUnique, storyIndex );
			
			if( dialogueIndex > 0 )
			{
				DialogueDLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DialogueDLG>(G_ID.DLG_Dialogue);
				
				if( null != dlg)
				{
					dlg.StartDirection( dialogueIndex );
				}
			}
			
			// Joins storyUnique and the next index as text: story 3 with index 4 gives 35.
			string key = string.Format( "{0}{1}", storyUnique, storyIndex+1 );
			
			// 이벤트 처리 - 클리어한 미션 이름은 증가된 값임
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORY_MODE_BATTLE_RESULT_DLG, 
			                                                                       "END", key);
		}
	}
	
	public void Close_Colosseum()
	{
	}
	
	/// <summary>
	/// CanBattleStart is read before the battle dialog closes. If either story dialog is missing,
	/// nothing is closed and this dialog stays open. Otherwise the battle restarts through the
	/// general dialog, or the main dialog reopens when a battle cannot start.
	/// </summary>
	public void OnClickRetry(UITextButton obj)
	{
		// 아레나면 패스
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
			return;

		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		
		if( myCharInfo == null )
		{
			return;
		}
		
		UserStoryModeInfo userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();
		
		if( userStoryModeInfo == null )
		{
			return;
		}
		
		bool isBattle = userStoryModeInfo.CanBattleStart( difficulty, storyUnique, storyIndex );
		
		StoryModeGeneralDlg storyModeGeneralDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General);
		StoryModeBattleDlg storyModeBattleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
		
		if( storyModeGeneralDlg == null )
		{
			return;
		}
		
		if( storyModeBattleDlg == null )
		{
			return;
		}
		
		storyModeBattleDlg.Close();
	
		if( isBattle == true )
		{
			storyModeGeneralDlg.OnClickStoryModeStart( null );
		}
		else
		{
			storyModeGeneralDlg.Close();
			
			StoryModeDlg storyModeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeDlg>( G_ID.DLG_StoryMode_Main );
			storyModeDlg.AfterBattleHandle();
		}

		base.Close();
	}
	
	public void OnClickNext(UITextButton obj)
        {
        }
	
	public void OnClickRewardSelect( UITextButton obj )
	{
		int selectCardIndex = -1;
		
		try
		{
			// The tag set in OnInitComponent is the card index. A missing or non-numeric tag is
			// logged as a warning and ignored.
			selectCardIndex = int.Parse( obj.data.ToString() );
		}
		catch( Exception exception)
		{
			TsLog.LogWarning( exception );
			return;
		}
		
		if( selectCardIndex >= 0 )
		{
			OnClickRewardSelect( selectCardIndex );
		}
	}
	
	public void OnClickRewardSelect( int cardIndex )
	{
		// Shared by clicks and OnTimeZero; outside SELECT_WAIT every pick is dropped.
		if( directionState != eDirectionState.SELECT_WAIT )			 // 타이밍이 아닐땐 무시함
		return;

		// From the third pick on (a count above 1), the held amount must cover GetCurrentGoldCost,
		// or a failure sound and message stop the pick.
		int currentRewardCount = userStoryModeInfo.CurrentRewardCount; // 현재 보상 선택 수

		// 지불하려는 골드 비용
		int goldCost = userStoryModeInfo.GetCurrentGoldCost();

		///
		// 2회 이후 지불해야 하는데, 골드가 없으면 카드를 고를 수 없다.
		///
		if( currentRewardCount > 1 && Common_Item.GetItemNum(700001) < goldCost)
		{
			//골드가 없어 선택할 수 없다는 메지지 박스 넣기
			String text = NrTSingleton<TableText>.Instance.GetTextByNotify("2448");

			NrSound.ImmedatePlay( "UI_SFX", "ETC", "FAIL_COMMON" );
			Main_UI_SystemMessage.ADDMessage(text ,SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			return;
		}

		///
		// 보상 받기 확인을 하지 않을것인지 여부를 검사한다
		// 2회 이전까지는 무료기 때문에 예외다
		///
		bool isFirstReward = false;
		
		// Each mode reads its own skip-confirmation flag; a stored value above zero means the box
		// is skipped.
		if( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			isFirstReward = PlayerPrefs.GetInt( FIRST_REWARD_PREF_KEY, 0 ) > 0;
		}
		else if( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			isFirstReward = PlayerPrefs.GetInt( FIRST_COLOSSEUM_PREF_KEY, 0 ) > 0;
		}

		// 안보여주거나 2회 이전까지는 무료
		if( currentRewardCount < 2 || isFirstReward )
		{
			// The first two picks, and any pick once the flag is set, go straight to the request.
			RewardRequest( null, cardIndex );
		}
		else
		{
            string text = NrTSingleton<TableText>.Instance.GetTextByMessageBox("42");
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text,
				new object[] { 
					text, 
					"GoldCost", goldCost } );

			// ※ 교체에는 황금 조각 X %d씩의 비용이 듭니다.
			string subText = NrTSingleton<TableText>.Instance.GetTextByInterface("1290");
			
			// The box is handed RewardRequest as its callback and the boxed cardIndex as its
			// argument.
			MsgBoxUI.Create(RewardRequest,
							cardIndex,
							null,
							null,
							subText,
							text);
		}
	}

	// MsgBoxUI 콜백 : int type cardIndex
	protected virtual void RewardRequest( MsgBoxUI a_cthis, object a_oObject )
	{
		// Expects a boxed int; anything else is logged and dropped. The select button is disabled
		// and selectedCardIndex stored before the packet goes out, because OnReceiveReward uses
		// that field to find the card. The request sets no fields, and OnReceiveReward gets the
		// reward index as its argument.
		int cardIndex = 0;
		
		try
		{
			cardIndex	= (int)a_oObject;	
		}
		catch( Exception exception)
		{
			TsLog.LogError( "unexpected param: " + exception );
			return;
		}

		rewardCards[cardIndex].BT_Select.isEnabled	= false;
		selectedCardIndex							= cardIndex; // 선택된 카드를 저장 - 서버 응답할때 필요함

		if( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			// packet sending
			GS_CHAR_STORYMODE_REWARD_REQ sendData = new GS_CHAR_STORYMODE_REWARD_REQ();
			SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_REWARD_REQ, sendData );
			
			// Setting the flag once a pick is sent with two or more confirmed lets later paid
			// picks skip the confirmation box.
			if( userStoryModeInfo.CurrentRewardCount >= 2 )
				PlayerPrefs.SetInt( FIRST_REWARD_PREF_KEY, 1 );
		}
		else if( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			// packet sending
			GS_COLOSSEUM_BATTLE_REWARD_REQ sendData = new GS_COLOSSEUM_BATTLE_REWARD_REQ();
			SendPacket.GetInstance().SendObject( (ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARD_REQ, sendData );
			
			if( userStoryModeInfo.CurrentRewardCount >= 2 )
				PlayerPrefs.SetInt( FIRST_COLOSSEUM_PREF_KEY, 1 );
		}

        // Sound
		GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_3" } );

		// The clock stops while the reply is pending; OnSelctCardSpinigEnd restarts it.
		clockWork = false;

		// 이벤트 처리
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORY_MODE_BATTLE_RESULT_DLG, 
            "Button_Reward_Select", cardIndex);
	}
	
	/// <summary>
	/// Allowed only in SHUFFLE_WAIT, with no pending single pick and no take-all in flight. If the
	/// held amount is below the common cost, the buy dialog opens with the shortfall: a cost of 50
	/// with 30 held asks for 20.
	/// </summary>
	public virtual void OnClickRewardAllSelect(UITextButton obj)
	{
		// SHUFFLE_WAIT상태에서만 가능
		if( isBusyToRewardAllSelect ||
			directionState != eDirectionState.SHUFFLE_WAIT ||
			selectedCardIndex >= 0)
		{
			TsLog.Log( "아직 처리가 완료되지 않았습니다" );
			return;
		}

		int cost = COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.SP2_STORY_REWARD_COST );
		if(Common_Item.GetItemNum( 700001 ) < cost)
		{
			MsgBox_BuyGold_Dlg.OpenDlg( cost - Common_Item.GetItemNum( 700001 ));
			return;
		}

		if( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			// packet sending
			GS_CHAR_STORYMODE_REWARDALL_REQ sendData = new GS_CHAR_STORYMODE_REWARDALL_REQ();
			SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_REWARDALL_REQ, sendData );
		}
		else if( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			// packet sending
			GS_COLOSSEUM_BATTLE_REWARDALL_REQ sendData = new GS_COLOSSEUM_BATTLE_REWARDALL_REQ();
			SendPacket.GetInstance().SendObject( (ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARDALL_REQ, sendData );
		}

		clockWork = false;

		isBusyToRewardAllSelect = true;

		// Sound
		GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_4" } );
	}
	
	#endregion
	
	#region Update
	
	/// <summary>
	/// The display phases SHOW_CARDS, SHUFFLE, GET_ALL_CARD and BYE_BYE share ShowAndShuffle, whose
	/// showState picks the step. The two wait phases only wait for input. The clock update runs
	/// after the switch in every phase and returns early when clockWork is off.
	/// </summary>
	public void Update()
	{
		switch( directionState )
		{
		case eDirectionState.SHOW_RANK:

			ShowRank();
			
			break;
			
		case eDirectionState.SHOW_CARDS:
			
		case eDirectionState.SHUFFLE:
			
		case eDirectionState.GET_ALL_CARD:
			
		case eDirectionState.BYE_BYE:
			
			ShowAndShuffle();
			
			break;
			
		case eDirectionState.SELECT_WAIT:
			break;
			
		case eDirectionState.SHUFFLE_WAIT:
			break;
			
		case eDirectionState.WAIT_SPINING_CARD:

			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
				
			// Once the spin delay set in OnReceiveReward has passed, picking is allowed again.
			directionState = eDirectionState.SELECT_WAIT;
			
			break;
		}
		
		UpdateTimeLabel(); // clockWork true or false
		
	}

	// 스타 보여주기
	private void ShowRank()
	{
		switch( rankState )
		{
		case eShowRankState.ENTER_STAR:
			
			EnterRank();
			break;
		}
	}

	// 별 획득 처리
	private void EnterRank()
	{
		// Story mode creates one star effect per call once delayTime has passed, spacing them by
		// STAR_ENTER_NEXT until the count reaches the rank's star number; rank B gives two stars
		// about 0.42 s apart. A missing star sprite ends entry early. The colosseum creates a
		// single win or lose effect on DT_Result and moves on at once.
		if ( m_eDlgType == E_REWARD_TYPE.E_MODE_STORY )
		{
			if( DT_ClearStar == null ||
				DT_ClearStar[enterStarCount] == null )
			{
				directionState = eDirectionState.SHOW_CARDS;
				return;
			}

			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				return;

			BaseEffect effect = BaseEffectManager.GetInstance().CreateUnit( formId, base.container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE,
																			DT_ClearStar[enterStarCount].gameObject,
																			DT_ClearStar[enterStarCount].gameObject,
																			"fx_UI_rating",
																			float.PositiveInfinity,
																			Vector3.zero);

			// The star index travels with the load callback, so StarEffectInit can find the effect
			// and its sprite after loading.
			effect.onLoadFinish.Init( StarEffectInit, enterStarCount );
			starEffects.Add( effect );

			enterStarCount += 1;
			
			if( enterStarCount >= GetStartNum( rank ) )
			{
				rankState		= eShowRankState.NONE;
				directionState	= eDirectionState.SHOW_CARDS;
			}
			else
			{
				delayTime = Plugin_Common.LossSecond_To_Ticks( TimeInfo.STAR_ENTER_NEXT );
			}
		}
		else if ( m_eDlgType == E_REWARD_TYPE.E_MODE_COLOSSEUM )
		{
			string strImg	= String.Empty;
			if( winTeam == StoryModeBattleDlg.eTeam.ASIDE )
				strImg = "fx_colosseum_win";
			else
				strImg = "fx_colosseum_lose";
				
			// 결과 이펙트는 1개만 나오게 함
			BaseEffect effect = BaseEffectManager.GetInstance().CreateUnit( formId, base.container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE,
																			DT_Result.gameObject,
																			DT_Result.gameObject,
																			strImg,
																			float.PositiveInfinity,
																			Vector3.zero);

			// directionState를 바로 위로 올림
			rankState		= eShowRankState.NONE;
			directionState	= eDirectionState.SHOW_CARDS;
		}
	}

	// 스타 Scale 값 계산
	private float GetStartSizeGapRate()
	{
		// With the widths 100 and 50, this gives (100 - 50) / 100 = 0.5.
		float gapSize = LARGE_STAR_WIDTH - SMALL_STAR_WIDTH; // (50 ~ 100) - 50 = 0 ~ 50의 크기 차이값을 얻고				
		float rate = gapSize / LARGE_STAR_WIDTH; // 0 ~ 0.5 비율
		return rate;
	}

	// UI Star가 로드된후 연출
	private void StarEffectInit( int index )
	{
		// Scales the loaded effect, switches the sprite to the finished star and plays the star
		// sound. An index without an effect does nothing.
		if( index < 0 || index >= starEffects.Count || starEffects[index] == null )
			return;

		GameObject effectRoot = starEffects[index].GetEffect();

		float starScale = GetStarScale(index);		
		effectRoot.transform.localScale = new Vector3(starScale, starScale, starScale);

		if( DT_ClearStar == null ||
			DT_ClearStar.Length <= index ||
			DT_ClearStar[index] == null )
		{
			return;
		}

		DT_ClearStar[index].spriteName = "I_FinishStar01";

		// Sound
		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "ETC", "STAR", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

	private int GetStartNum( StoryModeManager.eRank rank )
	{
		// C gives one star, B two, A and S three, and any other rank none.
		switch( rank )
		{
		case StoryModeManager.eRank.C: return 1;
		case StoryModeManager.eRank.B: return 2;
		case StoryModeManager.eRank.A:
		case StoryModeManager.eRank.S: return 3;
		case StoryModeManager.eRank.NONE:
		case StoryModeManager.eRank.OVER_RANK:
		default: return 0;
		}
	}

	private float GetStarScale( int starIndex)
	{
		// Scales by the star's width relative to slot 2, times 0.89: a 50-wide star against a
		// 100-wide slot 2 gives 0.5 × 0.89 = 0.445. Out-of-range indexes get 1, and slot 2 has to
		// exist.
		if( DT_ClearStar == null ||
			starIndex < 0 ||
			starIndex >= DT_ClearStar.Length )
		{
			return 1f;
		}

		float ratio	= 0.89f; // 프레임 수치에 맞추기 위해서
		float baseSize = DT_ClearStar[2].localSize.x; // 2번째로 큰 녀석 사이즈 == 0 ~ 150에서 150
		float starSize = DT_ClearStar[starIndex].localSize.x; // 현재 녀석 실제 사이즈 == 0 ~ 150에서 50
		float convert = starSize / baseSize; // 현재 녀석을 2번째로 큰 98사이즈로 비율 변환 50/98 == 0.511 ~ 1.0
		return ratio * convert;
	}

	private Vector3 GetStarPosition( int starIndex)
	{
		// Returns half the width to the right and half the height down from zero, so a 40 by 30
		// star gives (20, -15, 0). Invalid indexes give Vector3.one.
		if( DT_ClearStar == null ||
			starIndex < 0 ||
			starIndex >= DT_ClearStar.Length )
		{
			return Vector3.one;
		}

		// 가로 세로 동시에 다른 값을 사용하기 때문에 1로 곱해서 I형으로 변경해서 계산함
		Vector3 result		= Vector3.zero;
		Vector2 currentSize	= DT_ClearStar[starIndex].localSize;
		
		result.x += currentSize.x*0.5f;
		result.y -= currentSize.y*0.5f;
		return result;
	}
	
	// 카드들을 등장시키고 셔플 한다
	private void ShowAndShuffle()
	{
		// Each step waits on delayTime, does its tween work and sets the next deadline. ENTER_CARD
		// brings in one card per ENTER_NEXT and then stops at SPINING with SHUFFLE_WAIT, so Update
		// stops calling here until the shuffle button is pressed. SPINING starts without waiting;
		// GATHER, SPREAD and SHUFFLE_END each wait out the previous step's time. POP runs at once
		// after a take-all, and END does nothing.
		TsLog.Log( "State : " + showState.ToString(), null );

		switch( showState )
		{
		case eShowCardState.ENTER_CARD:
			
			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
			
			// The index advances before the check, so with five cards the fifth call leaves it at
			// 5 and ends entry.
			EnterCard( enterCardIndex++ );
			delayTime = Plugin_Common.LossSecond_To_Ticks( TimeInfo.ENTER_NEXT );
			
			if( enterCardIndex >= rewardCards.Length )
			{
				for( int i = 0; i < rewardCards.Length; i++ )
				{
					GameObject root = rewardCards[i].cardRoot;
					// 성간차 테스트
					TsLog.Log( string.Format( "CardPos : {0} ({1}, {2})", 
											  root.name, root.transform.localPosition.x, root.transform.localPosition.y ), null );
				}

				showState = eShowCardState.SPINING;
				
				directionState = eDirectionState.SHUFFLE_WAIT;
			}
			
			break;
			
		case eShowCardState.SPINING:

			delayTime = Plugin_Common.LossSecond_To_Ticks( TimeInfo.SPIN );
			showState = eShowCardState.GATHER;

			// Every card spins with no new front face and no callback.
			for ( int i = 0; i < rewardCards.Length; i++ )
			{
				SpiningCard( i );
			}
			
			break;
			
		case eShowCardState.GATHER:
			
			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
			
			GatherCards();
			
			delayTime			= Plugin_Common.LossSecond_To_Ticks( TimeInfo.GATHER );
			
			showState			= eShowCardState.SPREAD;
			
			break;
			
		case eShowCardState.SPREAD:
			
			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
			
			SpreadCards();
			
			delayTime			= Plugin_Common.LossSecond_To_Ticks( TimeInfo.SPREAD );
			
			showState			= eShowCardState.SHUFFLE_END;
			
			break;
			
		case eShowCardState.SHUFFLE_END:
			
			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
			
			OnShuffleFinish();
			
			break;
			
		case eShowCardState.POP:
			
			PopCards();
			
			delayTime			= Plugin_Common.LossSecond_To_Ticks( TimeInfo.POP );
			
			showState			= eShowCardState.END;
			
			break;
			
		case eShowCardState.EXIT_CARD:
			
			if( Plugin_Common.Is_End_Time( delayTime ) == false )
				break;
			
			// Same pattern as entry: after the fifth card exitCardIndex is 5, and the chain stops
			// at END.
			ExitCard( exitCardIndex++ );
			delayTime	= Plugin_Common.LossSecond_To_Ticks( TimeInfo.EXIT_NEXT );
			
			if( exitCardIndex >= rewardCards.Length )
			{
				showState = eShowCardState.END;
			}
			
			break;
			
		case eShowCardState.END:
			break;
		}

	}
	
	private void EnterCard( int cardIndex )
	{
		// Tweens the card root to its home position over ENTER_CARD seconds.
		GameObject card = rewardCards[cardIndex].cardRoot.gameObject;
		Vector3 targetPosition = rewardCards[cardIndex].rootOrigPosition;
		
		iTween.MoveTo(card, iTween.Hash( "position", targetPosition, 
										"islocal", true, 										
										"time", TimeInfo.ENTER_CARD ) );
	}
	
	/// <summary>
	/// 카드 겹치기
	/// </summary>
	private void GatherCards()
	{
		// All cards move to a point 5% of the way from the first card's home toward the last
		// card's: homes at x -400 and 400 give x -360.
		Vector3 firstVec = rewardCards[0].rootOrigPosition;
		Vector3 endVec = rewardCards[rewardCards.Length-1].rootOrigPosition;
		Vector3 diffVec = endVec - firstVec;
		Vector3 targetPosition = firstVec + (diffVec* 0.05f);
		
		for( int i = 0; i < rewardCards.Length; i++ )
		{		
			GameObject card = rewardCards[i].cardRoot.gameObject;
			
			iTween.MoveTo( card, iTween.Hash( "position", targetPosition, 
												"islocal", true, 
												"time", TimeInfo.GATHER ) );
		}
	}
	
	/// <summary>
	/// 카드 원래대로
	/// </summary>
	private void SpreadCards()
	{
		// Returns each card to its own home, undoing GatherCards.
		for( int i = 0; i < rewardCards.Length; i++ )
		{		
			GameObject card = rewardCards[i].cardRoot.gameObject;
			Vector3 targetPosition = rewardCards[i].rootOrigPosition;
			
			iTween.MoveTo( card, iTween.Hash( "position", targetPosition, 
												"islocal", true, 
												"time", TimeInfo.SPREAD ) );
		}
	}
	
	private void ExitCard( int cardIndex )
	{
		// The target is ten card widths right of the dialog root and one card height above it, so
		// a 100 by 140 card heads to root + (1000, 140).
		GameObject card = rewardCards[cardIndex].cardRoot.gameObject;
		Vector2 cardSize = rewardCards[cardIndex].DT_Card.localSize;

		Vector2 targetPosition = root.transform.position;
		targetPosition.x += cardSize.x * 10f;
		targetPosition.y += cardSize.y;

		iTween.MoveTo(card, iTween.Hash( "position", (Vector3)targetPosition,
													"islocal", true, 
													"time", TimeInfo.EXIT_CARD ) );
	}
	
	private void PopCards()
	{
		// Each card rises 50 units and moves outward by 20% of its own x, so x 200 becomes 240 and
		// x -200 becomes -240; a card at x 0 only rises.
		Vector3 firstVec		= rewardCards[0].rootOrigPosition;
		Vector3 endVec			= rewardCards[rewardCards.Length - 1].rootOrigPosition;
		Vector3 diffVec			= endVec - firstVec;
		Vector3 centerVec		= firstVec + ( diffVec * 0.5f );
		Vector2 cardSize		= rewardCards[0].DT_Card.localSize;		
		for( int i = 0; i < rewardCards.Length; i++ )
		{
			GameObject card = rewardCards[i].cardRoot.gameObject;
			Vector3 targetPosition = rewardCards[i].rootOrigPosition;		
			targetPosition.x += targetPosition.x * 0.2f;
			targetPosition.y += 50;
			
			iTween.MoveTo( card, iTween.Hash( "position", targetPosition,
												"islocal", true, 
												"time", TimeInfo.POP ) );
		}
	}
	
	private void SpiningCard( int cardIndex, Action<int> onSpinEnd = null, int callBackValue = -1, String cardFront = "" )
	{
		// Adds a UIControlSpin to the card sprite on first use and reuses it afterwards. The front
		// face changes only when a name is given, the back is I_WoodCard, and SetDetail_CallBack
		// receives onSpinEnd with callBackValue.
		if( cardIndex < 0 || cardIndex >= rewardCards.Length )
		{
			return;
		}

		UIControlSpin controlSpin = rewardCards[cardIndex].DT_Card.gameObject.GetComponent<UIControlSpin>();
		if( controlSpin == null )
		{
			controlSpin = rewardCards[cardIndex].DT_Card.gameObject.AddComponent<UIControlSpin>();
		}

		if( false == String.IsNullOrEmpty( cardFront ) )
		{
			controlSpin.SetDetail_Front( cardFront );
		}

		controlSpin.SetDetail_Back( false, "I_WoodCard" );
		controlSpin.SetDetail_CallBack( onSpinEnd, callBackValue );
		controlSpin.StartSpin( TimeInfo.SPIN, 1 );
	}
	
	private void OnShuffleFinish()
	{
		// Shows layers 5 and 6 and hides every card's item background and name before picking
		// opens.
		SetShowLayer( 5, true );
		SetShowLayer( 6, true );
		
		for( int i = 0; i < rewardCards.Length; i++ )
		{
			rewardCards[i].DT_UseItemBG.gameObject.SetActive( false );
			DisableRewardItemInfo( i );
		}
		
		// Picking opens here together with a fresh 30-second clock, which OnTimeZero acts on if it
		// runs out.
		directionState = eDirectionState.SELECT_WAIT;
		
		InitRemainTime( true );
	}
	#endregion
}
