/*
 * Keeps the client's copy of item slots and answers every item question against it. The store is a
 * static 19-by-700 grid, indexed by position type and then slot, plus a dictionary of mailbox
 * items keyed by instance ID. SetItem is the main write path: it routes an incoming item to the
 * grid, to the owning general's own slots or to the mailbox by its position type, then refreshes
 * whichever of several dialogs are open. Use, move, delete and sell first run local checks against
 * this state and then send request packets; none of those request paths writes the grid, which
 * changes only through SetItem, SetItemNum and ClearItem. The remaining helpers compute stat text,
 * experience progress, combat power and icon visuals such as piece grade stars.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using Protocol;
using PROTOCOL;
using UnityForms;
using System.Security.Cryptography;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UI;
using Functions;
using StageDefine;
using Debris;

/// <summary>
/// 아이템 보관부분
/// </summary>
public static class Common_Item
{
    private static Comparison<Plugin_Item.GameItem> vs;

	// 업무 로직
	private static Plugin_Item.GameItem[,] s_caItem = new Plugin_Item.GameItem[19, 700];

	/// <summary>
	/// Mailbox items keyed by instance ID m_lID, kept apart from the grid because mailbox items
	/// have no slot there. Set_MailBoxItem stores only entries with a positive count and removes
	/// the key when a count of zero or less arrives, so a null from Get_MailBoxItem covers both an
	/// unknown ID and a used-up item.
	/// </summary>
	private static Dictionary<long, Plugin_Item.GameItem> s_dicMailBoxItem = new Dictionary<long, Plugin_Item.GameItem>();//메일함의 아이템  GameID 를 키값으로 한다

    /// <summary>
    /// Sets every cell of the grid to null, which every reader in this class treats as an empty
    /// slot. The first index is the position type byte and the second is the slot, matching the
    /// 700-slot scans used throughout. The mailbox dictionary and the items held by generals are
    /// left as they are, and no dialog refresh runs, so open windows keep showing old counts until
    /// the next SetItem.
    /// </summary>
    public static void ClearItem()
    {
		for (int i = 0; i < 19; i++)
		{
			for (int j = 0; j < 700; j++)
			{
				s_caItem[i,j] = null;
			}
		}
    }

    //인벤토리에서 해당 uniqueID의 아이템을 얻는다. 없으면 null반환함.
    public static Plugin_Item.GameItem GetEquipItem(long itemUnique)
    {
        // Only the INVENTORY row of the grid is scanned, in slot order, and the first item whose
        // template unique matches is returned. Items held in generals' own slots and in other rows
        // are not searched, and null means no inventory copy of that unique exists.
        int j = (int)Plugin_Item.E_ITEM_POSTYPE.INVENTORY;

        for (int i = 0; i < s_caItem.GetLength(1); i++)
        {
            if (s_caItem[j, i] != null && s_caItem[j, i].m_lUnique == itemUnique)
            {
                return s_caItem[j, i];
            }
        }

        return null;
    }

    /// <summary>
    /// Collects every inventory item that shares the given template unique, leaving out the one
    /// whose instance ID is the target currently selected in ForgeManager, so the target can never
    /// be offered as its own material. Example: three copies with IDs 10, 11 and 12 and a selected
    /// target of 11 give IDs 10 and 12, in slot order. Returns an empty array, not null, when
    /// nothing matches.
    /// </summary>
    public static Plugin_Item.GameItem[] GetReinforcableMateralItems(long itemUnique)
    {
        List<Plugin_Item.GameItem> items = new List<Plugin_Item.GameItem>();
        int j = (int)Plugin_Item.E_ITEM_POSTYPE.INVENTORY;

        for (int i = 0; i < s_caItem.GetLength(1); i++)
        {
            if (s_caItem[j, i] != null && s_caItem[j, i].m_lUnique == itemUnique 
                && s_caItem[j, i].m_lID != ForgeManager.ReinforceSelectedTargetEquipId)
            {
                items.Add(s_caItem[j, i]);
            }
        }

        return items.ToArray();
    }


    /// <summary>
    ///  아이템을 얻어온다.
    /// </summary>
    /// <param name="a_byPosType"></param>
    /// <param name="a_shPosItem"></param>
    /// <param name="a_lGeneralID"></param>
    /// <returns>Plugin_Item.GameItem</returns>
    public static Plugin_Item.GameItem GetItem(byte a_byPosType, short a_shPosItem, long a_lGeneralID)
    {
        // Grid-backed position types read their cell directly once Plugin_Common.Is_Array_Clamp
        // accepts the slot against 700. GENERAL ignores the grid and asks the general with
        // a_lGeneralID for that slot. Any other position type, MAILBOX included, a slot the clamp
        // check rejects, or an unknown general all fall through to null.
        switch ((Plugin_Item.E_ITEM_POSTYPE)a_byPosType)
        {
            case Plugin_Item.E_ITEM_POSTYPE.INVENTORY:
            case Plugin_Item.E_ITEM_POSTYPE.EQUIP:
            case Plugin_Item.E_ITEM_POSTYPE.QUICKSLOT:
            case Plugin_Item.E_ITEM_POSTYPE.WAREHOUSE:
            case Plugin_Item.E_ITEM_POSTYPE.USERINFO:
            case Plugin_Item.E_ITEM_POSTYPE.ENERGY:
            case Plugin_Item.E_ITEM_POSTYPE.PET:
            case Plugin_Item.E_ITEM_POSTYPE.MOVE:
            case Plugin_Item.E_ITEM_POSTYPE.ITEM_PIECE_SLOT:
            case Plugin_Item.E_ITEM_POSTYPE.ITEM_PIECE_TAB:
            case Plugin_Item.E_ITEM_POSTYPE.RECEIPT:
            case Plugin_Item.E_ITEM_POSTYPE.ITEM_GENERAL_PIECE_SLOT:
            case Plugin_Item.E_ITEM_POSTYPE.ITEM_GENERAL_PIECE_TAB:
                if (Plugin_Common.Is_Array_Clamp(a_shPosItem, 700))
					return s_caItem[a_byPosType, a_shPosItem];
                break;
            case Plugin_Item.E_ITEM_POSTYPE.GENERAL:
                {
                    // For GENERAL the slot number is passed to the general's own GetItem, so here
                    // it is an equip slot index rather than a grid slot.
                    NrGeneral l_cCharacter = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);
                    if (l_cCharacter != null)
                        return l_cCharacter.GetItem(a_shPosItem);
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// Uses ContainsKey before the indexer because the Dictionary indexer throws
    /// KeyNotFoundException for a missing key; an unknown ID returns null instead.
    /// </summary>
    public static Plugin_Item.GameItem Get_MailBoxItem( long i64ItemID )
    {
        //메일함에서의 아이템 찾기  GameID 를 키값으로 한다
        if ( !s_dicMailBoxItem.ContainsKey( i64ItemID ) )
            return null;

        return s_dicMailBoxItem[i64ItemID];
    }

    public static void Set_MailBoxItem(Plugin_Item.GameItem a_cItem)
    {
        // A count of zero or less acts as a delete, so an emptied item removes its entry rather
        // than being kept with a zero count.
        if (a_cItem.m_nNum <= 0)											// 수량이 없으면 메일함에서 삭제
        {
            Delete_MailBoxItem( a_cItem.m_lID );
            return;
        }

        // Checked before Add because Dictionary.Add throws on a duplicate key. A known ID has its
        // stored object replaced by the incoming one, and a new ID is inserted.
        if ( s_dicMailBoxItem.ContainsKey( a_cItem.m_lID ) )			 // 재보관
        {
			s_dicMailBoxItem[a_cItem.m_lID] = a_cItem;
        }
        else															// 신규 보관물
        {
            s_dicMailBoxItem.Add( a_cItem.m_lID, a_cItem );
        }
    }

    public static void Delete_MailBoxItem( long i64ItemID )
    {
        // Dictionary.Remove returns false instead of throwing when the ID is absent, so deleting
        // an unknown item does nothing.
        s_dicMailBoxItem.Remove( i64ItemID );
    }

    /// <summary>
    /// 아이템 정보 갱신
    /// </summary>
    /// <param name="l_cItem"></param>
    public static void SetItem(Plugin_Item.GameItem a_cItem)
    {
        // A null item is ignored completely, including the Refresh_Item call at the end.
        if (a_cItem == null)
            return;

        // Routing by position type: grid types overwrite their cell, GENERAL hands the item to the
        // owning general, and MAILBOX goes to the mailbox dictionary. Any other type is stored
        // nowhere but still reaches Refresh_Item, so open dialogs refresh regardless.
        switch ((Plugin_Item.E_ITEM_POSTYPE)a_cItem.m_byPosType)
        {
            case Plugin_Item.E_ITEM_POSTYPE.INVENTORY:			//인벤 토이골드
            case Plugin_Item.E_ITEM_POSTYPE.EQUIP:				//착용
            case Plugin_Item.E_ITEM_POSTYPE.QUICKSLOT:			//드롭바
            case Plugin_Item.E_ITEM_POSTYPE.WAREHOUSE:			//창고
            case Plugin_Item.E_ITEM_POSTYPE.USERINFO:			//유저인포
            case Plugin_Item.E_ITEM_POSTYPE.ENERGY:				//아이템 기력용
            case Plugin_Item.E_ITEM_POSTYPE.PET:				//애완동물용
            case Plugin_Item.E_ITEM_POSTYPE.MOVE:				//이동
			case Plugin_Item.E_ITEM_POSTYPE.ITEM_PIECE_SLOT:		// 아이템조각 슬롯
			case Plugin_Item.E_ITEM_POSTYPE.ITEM_PIECE_TAB:		// 아이템조각 탭
			case Plugin_Item.E_ITEM_POSTYPE.RECEIPT:			// 영수증 바구니
			case Plugin_Item.E_ITEM_POSTYPE.ITEM_GENERAL_PIECE_SLOT: // 용병
			case Plugin_Item.E_ITEM_POSTYPE.ITEM_GENERAL_PIECE_TAB:
				// A slot outside the clamp range returns before Refresh_Item, so a bad slot index
				// leaves both the grid and the dialogs untouched.
				if (!Plugin_Common.Is_Array_Clamp((int)a_cItem.m_shPosItem, 700))
					return;

				// 조각아이템의 갯수가 0일 경우에 분해되어 없어진 조각 아이템이기 때문에 인벤토리 포지션에서 0으로 한다.
				if (a_cItem.m_nNum > 0)
					s_caItem[(int)a_cItem.m_byPosType, (int)a_cItem.m_shPosItem] = a_cItem;
				else
					s_caItem[(int)a_cItem.m_byPosType, (int)a_cItem.m_shPosItem] = null;

				break;
            case Plugin_Item.E_ITEM_POSTYPE.GENERAL:				// 무장
                {
                    // An update for a general that is not known locally is dropped without a
                    // message, but the method still continues to Refresh_Item.
                    NrGeneral l_cCharacter = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_cItem.m_lGeneralID);
                    if (l_cCharacter != null)
                    {
                        l_cCharacter.SetItem(a_cItem);
                        long lDelta = 0;
                        if (a_cItem.m_nNum > 0)
                            lDelta += (long)GetItemCombatPower(a_cItem);
                        else
                            lDelta -= (long)GetItemCombatPower(a_cItem);
                    }
                }
                break;
			case Plugin_Item.E_ITEM_POSTYPE.MAILBOX:			// 메일함
				// Mailbox updates go through Set_MailBoxItem, so the same rule applies there: a
				// count of zero or less deletes the entry instead of storing it.
				Common_Item.Set_MailBoxItem(a_cItem);
				break;
        }

        // Runs only after the store step, so each refreshed dialog reads the already-updated
        // state.
        Refresh_Item(a_cItem);
    }

    public static void SetItemNum(long itemUniq, int itemNum)
    {
        // Finds the item by template unique through GetItem(long), which searches only the
        // position type that Plugin_Item.GetPosType maps the unique to and returns the first
        // match. With several stacks of one unique only the lowest-slot stack changes. The stored
        // object itself is changed before SetItem runs again, so a count of 0 both updates the
        // object and clears its cell.
        Plugin_Item.GameItem item = GetItem(itemUniq);

        item.m_nNum = itemNum;
        SetItem(item);
    }

    /// <summary>
    /// 주어진 아이템 타입의 비어있는 슬롯을 반환 없으면 -1 반환
    /// </summary>
    /// <param name="a_byPosType"></param>
    /// <returns></returns>
    public static int Get_EmptySlot_ItemIndex(byte a_byPosType)
    {
        // A slot counts as free when it is null or holds an item whose m_lID is 0, unlike
        // GetEmptySlot, which accepts only null cells. The grid is indexed directly with the byte,
        // so a position type beyond the grid's first dimension throws IndexOutOfRangeException
        // instead of returning -1.
        for (int i = 0; i < 700; i++)
        {
			if (s_caItem[a_byPosType, i] == null)
				return i;
            if (s_caItem[a_byPosType, i].m_lID == 0)
                return i;
        }

        return -1;
    }

    /// <summary>
	/// 인벤토리에서 캐릭터 아이템
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <returns>Plugin_Item.GameItem</returns>
    public static Plugin_Item.GameItem GetItem(byte a_byPosType, short a_shPosItem)
    {
        // Passes general ID 0, which makes this the grid lookup used by the 700-slot scans below;
        // for GENERAL the result depends on what the character manager returns for ID 0.
        return GetItem(a_byPosType, a_shPosItem, 0L);
    }

    /// <summary>
    /// 인벤토리에서 캐릭터 아이템
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <returns>Plugin_Item.GameItem</returns>
    public static Plugin_Item.GameItem GetItem(long a_lItemUnique)
    {
        // Derives the position type from the unique through Plugin_Item.GetPosType and scans only
        // that row, so the search covers a single row and none of the generals. Within the row the
        // first match in slot order wins: two stacks at slots 5 and 2 return the slot 2 stack.
        // Null means the unique is not in its row.
        byte l_byPosType = Plugin_Item.GetPosType(a_lItemUnique);

        for (short i = 0; i < 700; i++)
        {
            Plugin_Item.GameItem l_Item = GetItem(l_byPosType, i);
            if (l_Item != null && l_Item.m_lUnique == a_lItemUnique)
                return l_Item;
        }

        return null;
    }


    /// <summary>
    /// Matches the instance ID m_lID rather than the template unique, within one position type.
    /// Overload choice matters here: an int constant that fits in a short binds to GetItem(byte,
    /// short) and is read as a slot, while a long value binds to this ID search, so pass IDs typed
    /// as long.
    /// </summary>
    public static Plugin_Item.GameItem GetItem(byte a_byPosType, long a_lItemID)
    {
        for (short j = 0; j < 700; j++)
        {
            Plugin_Item.GameItem item = GetItem(a_byPosType, j);
            if (item != null && item.m_lID == a_lItemID)
                return item;
        }
        return null;
    }


    public static Plugin_Item.GameItem GetItem(long a_lItemUnique, int a_nItemNum)
    {
        // Only the first stack that GetItem(long) finds is tested with Is_Num. Counts held in
        // later stacks of the same unique are not added, so two stacks of 3 do not meet a request
        // for 5 through this method.
        Plugin_Item.GameItem l_cItem = GetItem(a_lItemUnique);
        if (l_cItem != null && l_cItem.Is_Num(a_nItemNum))
            return l_cItem;

        return null;
    }

    /// <summary>
    /// 이 레벨이 정확한 아이템 
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_nItemNum"></param>
    /// <param name="a_shRank"></param>
    /// <returns></returns>
	public static Plugin_Item.GameItem GetItem(long a_lItemUnique, int a_nItemNum, short a_shRank)
	{
		// The rank test applies only to the single stack that the count check returned. A stack
		// with the right rank in a later slot is never found here.
		Plugin_Item.GameItem l_cItem = GetItem( a_lItemUnique, a_nItemNum);
		
		if (l_cItem != null && l_cItem.m_shRank == a_shRank )
			return l_cItem;

		return null;
	}

    public static int GetItemSlotCount(byte a_byPosType)
    {
        // Counts cells holding an item with a positive unique; nulls and placeholders whose unique
        // is 0 or less are not counted.
        int cnt = 0;
        for (short i = 0; i < 700; ++i)
        {
            Plugin_Item.GameItem item = GetItem(a_byPosType, i);
            if (item != null && item.m_lUnique > 0)
                ++cnt;
        }

        return cnt;
    }

    public static int GetItemSlotMargine(byte a_byPosType)
    {
        // Free slots by this measure can differ from what GetEmptySlot finds, because GetEmptySlot
        // treats only null cells as free while the count also skips items with a non-positive
        // unique. Example: 650 counted items leave a margin of 50.
        return 700 - GetItemSlotCount(a_byPosType);
    }

    /// <summary>
    /// 아이템 functionID에 해당하는 리스트 가져이것
    /// </summary>
    /// <param name="functionID"></param>
    /// <returns></returns>
    public static List<Plugin_Item.GameItem> GetItemByFunc(int functionID)
    {
        // Walks every position type row and every slot of the grid, skipping nulls, non-positive
        // uniques and empty stacks, and keeps items whose function ID from Item_Total_Manager
        // equals functionID. Generals' slots and the mailbox are not included. The list comes out
        // in row-major order: lower position type first, then slot.
        List<Plugin_Item.GameItem> retVal = new List<Plugin_Item.GameItem>();
        Plugin_Item.GameItem item;
        Plugin_Item.GameItem[,] slot = s_caItem;
        int col = 0, colLen = slot.GetLength(0);
        int row = 0, rowLen = slot.GetLength(1);

        for (col = 0; col < colLen; ++col)
        {
            for (row = 0; row < rowLen; ++row)
            {
                item = slot[col, row];
                if (item == null)
                    continue;
                if (item.m_lUnique <= 0 || item.m_nNum <= 0)
                    continue;

                if (Item_Total_Manager.Get_Instance().Get_Function(item.m_lUnique) == functionID)
                    retVal.Add(item);
            }
        }

        return retVal;
    }

    /// <summary>
    /// 비교후 값만큼 오버하는경우 
    /// </summary>
    /// <param name="a_cNewItem"></param>
    /// <param name="a_cCurrItem"></param>
    /// <param name="a_Postype"></param>
    /// <returns></returns>
    public static bool Compare_Item(Plugin_Item.GameItem a_cNewItem, Plugin_Item.GameItem a_cCurrItem, int a_Postype)
	{
        // True only when the new item is strictly better for the equip slot given in a_Postype.
        // Weapon and shoes compare the sum of minimum and maximum damage, armor compares defense
        // and then magic defense, and each falls back to the template rank, where the higher rank
        // wins. Example: with equal damage sums, a new rank of 3 against a current rank of 2
        // returns true, while equal ranks return false. Other slots, and a new item with a
        // non-positive unique, return false.
        if (a_cNewItem.m_lUnique <= 0)
            return false;

        int l_nOld = 0;
        int l_nNew = 0;
        int l_curRank;
        int l_newRank;
		switch ( ( Plugin_Item.E_ITEM_EQUIP )a_Postype )
		{
			case Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON:
			case Plugin_Item.E_ITEM_EQUIP.SHOES:
				l_nOld = Get_Min_Damage(a_cCurrItem) + Get_Max_Damage(a_cCurrItem);
				l_nNew = Get_Min_Damage(a_cNewItem) + Get_Max_Damage(a_cNewItem);
				if ( l_nNew > l_nOld )
					return true;
				else if ( l_nNew == l_nOld )
				{
					l_curRank = Item_Total_Manager.Get_Instance().Get_Rank(a_cCurrItem.m_lUnique);
					l_newRank = Item_Total_Manager.Get_Instance().Get_Rank(a_cNewItem.m_lUnique);
					if (l_newRank > l_curRank)
						return true;
				}
				break;
			case Plugin_Item.E_ITEM_EQUIP.EQUIP_ARMOR:
				l_nOld = Get_Defense(a_cCurrItem);
				l_nNew = Get_Defense(a_cNewItem);
				if ( l_nNew > l_nOld )
					return true;
				else if ( l_nNew == l_nOld )
				{
					l_nOld = Get_Magic_Defense(a_cCurrItem);
					l_nNew = Get_Magic_Defense(a_cNewItem);
					if ( l_nNew > l_nOld )
						return true;
					else if ( l_nNew == l_nOld )
					{
						l_curRank = Item_Total_Manager.Get_Instance().Get_Rank(a_cCurrItem.m_lUnique);
						l_newRank = Item_Total_Manager.Get_Instance().Get_Rank(a_cNewItem.m_lUnique);
						if (l_newRank  > l_curRank)
							return true;
					}
				}
				break;
		}

		return false;
	}

    /// <summary>
    /// 인벤토리에 있는 장비 아이템이 필요한  무장 GeneralID 반환 
    /// </summary>
    /// <param name="a_cNewItem"></param>
    /// <returns></returns>
	public static long Can_EquipItem_General(Plugin_Item.GameItem a_cNewItem)
	{
		// Position type 1 is checked before 0 because the loop counts down; within each, generals
		// are checked in the order Common_General.Get_GeneralID returns them. The first general
		// who may wear the item and whose target slot is empty or holds a worse item per
		// Compare_Item wins. Non-positive IDs are skipped, and 0 means nobody qualifies.
		for ( int i = 1; i >= 0; i -- )//주장(그래야지 부장보다 상위렙일수 있다)
		{
			long[] l_lCharID = Common_General.Get_GeneralID((Protocol.Plugin.Define.eGENERAL_POSTYPE)i);
			for (int j = 0; j < l_lCharID.Length; ++j)
			{
				if (l_lCharID[j] <= 0)
					continue;
				if ( NrTSingleton<NrCharacterManager>.Instance.Is_Equip( l_lCharID[j], a_cNewItem ) == false )
					continue;
				NrGeneral l_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(l_lCharID[j]);
				// The slot depends only on the item's unique; whatever that general has in it
				// becomes the baseline that the new item must beat.
				Plugin_Item.E_ITEM_EQUIP l_cEquip = Get_Equip_ItemPos( a_cNewItem.m_lUnique, l_cGeneral );
				Plugin_Item.GameItem l_cCurItem = l_cGeneral.GetItem( (short)l_cEquip );

				if ( l_cCurItem == null )
					return l_lCharID[j];

				if ( Compare_Item( a_cNewItem, l_cCurItem, (int) l_cEquip ) )
					return l_lCharID[j];
			}

		}
		return 0;
	}

    /// <summary>
    /// 보물 장비 추천 GS->DS->WS->CLT로 보냄
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_lItemID"></param>
    public static void Send_Tresure_Recommend( long a_lItemUnique, long a_lItemID )
    {
        // Sends no packet itself: it fills a Game_Guide with the treasure recommendation guide
        // type, the item unique in m_lValue and the instance ID in m_lValue2, then hands it to the
        // character manager's Set_Game_Guide.
        Plugin_Common.Game_Guide l_cGuide = new Plugin_Common.Game_Guide();
        l_cGuide.m_nUnique = (int)GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_TRESURE_RECOMMEND;
        l_cGuide.m_lValue = a_lItemUnique;
        l_cGuide.m_lValue2 = a_lItemID;
        NrTSingleton<NrCharacterManager>.Instance.Set_Game_Guide( l_cGuide );
    }

    /// <summary>
    /// 아이템 장비 추천
    /// </summary>
    public static void Send_ItemRecommend()
    {
        Send_ItemRecommend(0);
    }

    public static void Send_ItemRecommend(long a_lpacketID)
    {
    }

    /// <summary>
    /// 특정아이템이 몇개 있는지 확인.보석용
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <returns></returns>
    public static bool IsItem(long a_lItemUnique, int a_nItemNum)
    {
        // True when the first stack of the unique passes Is_Num for the count; later stacks of the
        // same unique play no part.
        if (GetItem(a_lItemUnique, a_nItemNum) != null)
            return true;

        return false;
    }

    public static int GetItemNum(long a_lItemUnique)
    {
        // Returns the count of the first stack found in the unique's row, not a total across
        // stacks, and 0 when the unique is absent.
        Plugin_Item.GameItem temp = GetItem(a_lItemUnique);
        if (temp != null)
            return temp.m_nNum;

        return 0;
    }

    public static string GetItemNumString(long a_lItemUnique)
    {
        // Formats the same first-stack count through Plugin_Common.Number_Format, so an absent
        // item shows the formatted 0.
        return Plugin_Common.Number_Format(GetItemNum(a_lItemUnique));
    }

    /// <summary>
    /// 아이템 검색해서 리스트로
    /// </summary>
    /// <param name="a_byPosType"></param>
    /// <returns></returns>
    public static Plugin_Item.GameItem[] GetItems(byte a_byPosType, bool includeTimeLimitedItem = true)
    {
        // Returns the occupied cells of one row in slot order. When includeTimeLimitedItem is
        // false, any item with a non-zero m_lEndTime is left out, whether or not that time has
        // already passed. An empty row gives an empty array, never null.
        List<Plugin_Item.GameItem> l_caItem = new List<Plugin_Item.GameItem>();

        for (short i = 0; i < 700; i++)
        {
            Plugin_Item.GameItem l_cItem = GetItem(a_byPosType, i);

            if (l_cItem != null)
            {
                // 기간제 아이템 미포함
                if (includeTimeLimitedItem == false && l_cItem.m_lEndTime != 0)
                    continue;

                l_caItem.Add(l_cItem);
            }
        }

        return l_caItem.ToArray();
    }

    /// <summary>
    /// 인벤 아이템을 얻어온다
    /// </summary>
    /// <param name="a_eItemArea"></param>
    /// <returns></returns>
    public static Plugin_Item.GameItem[] GetItems(Plugin_Item.E_ITEM_AREA a_eItemArea)
    {
        // Maps the item area to a position type byte and returns that whole row, time-limited
        // items included.
        byte l_byPosType = Plugin_Item.GetPosType(a_eItemArea);

        return GetItems(l_byPosType);
    }


    /// <summary>
    /// 아이템 타입의 장비를 얻어온다.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_eEquip"></param>
    /// <returns></returns>
    public static Plugin_Item.GameItem[] GetItems(Plugin_Item.E_ITEM_EQUIP a_eEquip)
    {
        // Reads the whole row that the equip slot maps to, then keeps only items whose unique maps
        // back to the same equip slot, so other item kinds sharing that row are filtered out.
        List<Plugin_Item.GameItem> l_caEquipItem = new List<Plugin_Item.GameItem>();
        Plugin_Item.GameItem[] l_caItem = GetItems(Plugin_Item.GetPosType(a_eEquip));

        for (int i = 0; i < l_caItem.Length; i++)
        {
            if (Plugin_Item.GetEquipmentPos(l_caItem[i].m_lUnique) == a_eEquip)
                l_caEquipItem.Add(l_caItem[i]);
        }

        return l_caEquipItem.ToArray();
    }

    /// <summary>
    /// 아이템 타입의 장비를 얻어온다.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_eEquip"></param>
    /// <returns></returns>
    public static Plugin_Item.GameItem[] GetItems(Plugin_Item.E_ITEM_EQUIP a_eEquip, string weaponType)
    {
        // Starts from the list already filtered by equip slot, so only the weapon type comparison
        // narrows it further. The string comparison is ordinal, which makes weaponType
        // case-sensitive.
        List<Plugin_Item.GameItem> l_caEquipItem = new List<Plugin_Item.GameItem>();
        Plugin_Item.GameItem[] l_caItem = GetItems(a_eEquip);

        for (int i = 0; i < l_caItem.Length; i++)
        {
            if (Plugin_Item.GetEquipmentPos(l_caItem[i].m_lUnique) == a_eEquip && Plugin_Item.Get_Weapon_Type(l_caItem[i].m_lUnique) == weaponType)
                l_caEquipItem.Add(l_caItem[i]);
        }

        return l_caEquipItem.ToArray();
    }

    /// <summary>
    /// Keeps items in the given row that share the upgrade type of itemUnique, sit exactly at their
    /// template's maximum level, have exactly the requested rank, are not the item with itemId, and
    /// whose template allows enhancement. Example: asking for rank 3 excludes a max-level rank 4
    /// item even if every other test passes.
    /// </summary>
    static public Plugin_Item.GameItem[] GetMergeItems(byte postype, long itemUnique, long itemId, int rank)
    {
        List<Plugin_Item.GameItem> lstItems = new List<Plugin_Item.GameItem>();

        Plugin_Item.GameItem[] masterItems = GetItems(postype);

        for (int i = 0; i < masterItems.Length; ++i)
        {
            if (Item_Total_Manager.Get_Instance().GetUpgradeType(itemUnique) == Item_Total_Manager.Get_Instance().GetUpgradeType(masterItems[i].m_lUnique)
                    && Item_Total_Manager.Get_Instance().GetItemMaxLevel(masterItems[i].m_lUnique) == masterItems[i].m_nLevel
                    && masterItems[i].m_shRank == rank
                    && masterItems[i].m_lID != itemId
                    && Item_Total_Manager.Get_Instance().Is_Enhance(masterItems[i].m_lUnique))                
            {
                lstItems.Add(masterItems[i]);
            }
        }

        return lstItems.ToArray();
    }


    /// <summary>
    /// 아이템 정보 갱신
    /// </summary>
    private static void Refresh_Item(Plugin_Item.GameItem a_cItem)
    {
        // 헤드업 정보 갱신
        MainTop_Dlg top_UI = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
        // Each dialog is only looked up through its manager, never opened, and a null result is
        // skipped. Because this runs after every SetItem, a dialog showing item counts is
        // refreshed only if it is listed here.
        if (top_UI != null)
        {
            top_UI.RefreshBaseInfo();
        }

        Pub_Dlg pub = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Pub_Dlg>(G_ID.PUB_DLG, string.Empty);
        if (pub != null)
        {
            pub.Set_UserItemInfo();
        }

        Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
        if (store != null)
        {
            store.Set_UserItemInfo();
        }

		// The trade dialog gets both calls in this order, resource data first and then the price
		// refresh.
		Trade_Dlg trade = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Trade_Dlg>(G_ID.TRADE_DLG, string.Empty);
		if (trade != null)
		{
			trade.SetResourceData();
			trade.RefreshPrice();
		}

        NewGuild_Skill_Dlg guildBuildingSkillDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Skill_Dlg>(G_ID.NEWGUILD_SKILL_DLG, string.Empty);
        if (guildBuildingSkillDlg != null)
        {
            guildBuildingSkillDlg.Set_MineItemNum();
        }

		DLG_MGMG_Buy dlgMgmgBuy = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_MGMG_Buy>(G_ID.dlg_MGMG_Buy, string.Empty);
		if (dlgMgmgBuy != null)
		{
			dlgMgmgBuy.SetGoldRemain();
		}
    }

    /// <summary>
    /// 비어있는 슬롯가져와
    /// </summary>
    /// <param name="PosType"></param>
    /// <returns></returns>
    public static short GetEmptySlot(byte PosType)
    {
        // Returns the first slot whose cell is null, or -1 when all 700 are taken. A cell holding
        // an item whose m_lID is 0 counts as occupied here, unlike in Get_EmptySlot_ItemIndex.
        for (short i = 0; i < 700; i++)
        {
            Plugin_Item.GameItem item = GetItem(PosType, i);
            if (item == null)
                return i;
        }

        return -1;
    }


    public static short CanAddItem(Plugin_Item.GameItem a_cItem)
    {
        // Checks room for the item's whole current count under its own unique.
        return CanAddItem(a_cItem.m_lUnique, a_cItem.m_nNum);
    }

    /// <summary>
    /// 인벤에 넣었을시 넣을수있는 아이템 위치 반환
    /// 겹처 보관 불가 아이템일 경우 음수 반환
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_nItemNum"></param>
    /// <returns></returns>
    public static short CanAddItem(long a_lItemUnique, int a_nItemNum)
    {
        //1.섞이 보관가능 아이템인지?
        if (Plugin_Item.Is_Stack(a_lItemUnique))
        {
            //2.인벤에 이템이 존재하는지?
            Plugin_Item.GameItem l_cItem = GetItem(a_lItemUnique);
            // Stacking looks only at the first stack of the unique. If that stack plus a_nItemNum
            // would exceed 9999999, the method falls through to an empty slot rather than trying a
            // later stack. Example: a stack of 9999990 plus 5 returns that stack's slot, while
            // plus 20 returns a free slot or -1.
            if (l_cItem != null)
            {
                //3.겹치기가 가능하면 반환
                if (l_cItem.m_nNum + a_nItemNum <= 9999999)
                    return l_cItem.m_shPosItem;
            }
        }


        // Non-stackable items, and stackable ones without room, go to the first null cell of the
        // unique's row; -1 means no room, which IsCanAddItem turns into false.
        return GetEmptySlot(Plugin_Item.GetPosType(a_lItemUnique));
    }

    /// <summary>
    /// 해당 수치만큼 인벤에 겹처 보관이 가능한지 체크
    /// true 가능 false 불가능
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_nItemNum"></param>
    /// <returns></returns>
    public static bool IsCanAddItem(long a_lItemUnique, int a_nItemNum)
    {
        // The count matters only for stackable items; a non-stackable item passes whenever a null
        // slot exists.
        if (CanAddItem(a_lItemUnique, a_nItemNum) < 0)
            return false;

        return true;
    }

	/// <summary>
	/// 인벤에 넣었을시 넣을수있는 아이템 위치 반환
	/// 없으면 음수 반환
	/// </summary>
	/// <param name="a_lItemUnique"></param>
	/// <returns></returns>
	public static short GetPosItem(long a_lItemUnique)
	{
        // Returns the slot of the first stack of this unique in its row, or -1 when there is none.
        // It does not search for free space.
        Plugin_Item.GameItem l_cItem = GetItem(a_lItemUnique);

        if (l_cItem != null)
            return l_cItem.m_shPosItem;

        return -1;
	}


	/// <summary>
	/// 레벨이 낮은 것 아이템 우선 ( 낮은게 먼저 나간다 )
	/// </summary>
	/// <param name="l_lItemUnique"></param>
	/// <returns></returns>
	public static Plugin_Item.GameItem GetFristItemByUniqueLowRank(long i64ItemUnique)
	{
		// Keeps the lowest m_shRank among items with this unique in its row. The strict
		// greater-than means ties keep the earlier slot. Example: ranks 3, 1 and 1 in slots 0, 4
		// and 9 return the slot 4 item.
		Plugin_Item.GameItem l_cRetItem = null;

		byte l_byPosType = Plugin_Item.GetPosType(i64ItemUnique);
		for (short i = 0; i < 700; i++)
		{
			Plugin_Item.GameItem l_cItem = GetItem(l_byPosType, i);
			if (l_cItem != null)
			{
				if (l_cItem.m_lUnique == i64ItemUnique)
				{
					if (l_cRetItem == null || l_cRetItem.m_shRank > l_cItem.m_shRank)
					{
						l_cRetItem = l_cItem;
					}
				}
			}
		}

		return l_cRetItem;
	}

    
    /// <summary>
    /// 소비아이템 용도 리스트 가져와
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static List<Plugin_Item.GameItem> GetQuestConItem(Plugin_Item.GameItem item)
    {
        // Collects every other item with the same unique in the row the unique maps to. The passed
        // item's own cell is skipped only when its position type matches that row, so an item held
        // elsewhere does not exclude a slot. Example: the item in inventory slot 12 with further
        // stacks at 3 and 40 returns the items at 3 and 40.
        List<Plugin_Item.GameItem> itemList = new List<Plugin_Item.GameItem>();

        byte PosType = Plugin_Item.GetPosType(item.m_lUnique);

        for (short i = 0; i < 700; i++)
        {
            if (PosType == item.m_byPosType && i == item.m_shPosItem)
                continue;

            Plugin_Item.GameItem item_new = GetItem(PosType, i);

            if (item_new == null)
                continue;

            if (item_new.m_lUnique != item.m_lUnique)
                continue;

            itemList.Add(item_new);
        }

        return itemList;
    }

    /// <summary>
    /// 아이템을 갖고있는 슬롯컨트롤을 만든다.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_shPosItem"></param>
    /// <param name="a_nSetupKey"></param>
    /// <returns></returns>
    public static ImageSlot Get_Image_Slot(Plugin_Item.GameItem a_cItem, short a_shPosItem, int a_nKey)
    {
        // Both branches set the same slot index and key; a null item just leaves the slot empty,
        // so the slot still carries its index and key.
        ImageSlot l_cImageSlot = new ImageSlot();

        if (a_cItem != null)
        {
            l_cImageSlot.p_cItem = a_cItem;
            l_cImageSlot.Index = a_shPosItem;
            l_cImageSlot.m_nKey = a_nKey;
        }
        else
        {
            l_cImageSlot.p_cItem = null;
            l_cImageSlot.Index = a_shPosItem;
            l_cImageSlot.m_nKey = a_nKey;
        }
        return l_cImageSlot;
    }

    /// <summary>
    /// 아무것도 들어있지않은 슬롯 아이템 을 만들면서 무장 아이디를 지정하여 가로 책갈피를 구해온다.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_shPosItem"></param>
    /// <param name="a_nSetupKey"></param>
    /// <returns></returns>
    public static ImageSlot Get_Image_Slot(long a_lGeneralID, int a_nIndex)
    {
        // Builds an item-less slot. Only a positive general ID fills in the general and the
        // character kind looked up from the character manager; otherwise those fields keep the
        // ImageSlot defaults.
        ImageSlot l_cImageSlot = new ImageSlot();
        l_cImageSlot.Index = a_nIndex;

        if (a_lGeneralID > 0)
        {
            l_cImageSlot.m_lGeneralID = a_lGeneralID;
            l_cImageSlot.m_nCharKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
        }

        return l_cImageSlot;
    }

    /// <summary>
    /// 아이템을 갖고있는 슬롯컨트롤을 만든다.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_shPosItem"></param>
    /// <param name="a_nSetupKey"></param>
    /// <returns></returns>
    public static ImageSlot Get_Image_Slot(Plugin_Item.GameItem a_cItem, short a_shPosItem)
    {
        // Uses -1 as the key when the caller has none.
        return Get_Image_Slot(a_cItem, a_shPosItem, -1);
    }

    /// <summary>
    /// 아이템타입으로 무기 종류(칼,활,창) 얻어옮.
    /// </summary>
    /// <param name="a_byItemType"></param>
    /// <returns></returns>
	public static byte Get_Weapon_Kind( byte a_byItemType )
	{
        // Maps the item type byte through E_WEAPON_TYPE: sword, spear and hammer are NORMAL, arrow
        // is RANGED, and wand is MAGIC. Any other value, undefined ones included, returns NONE.
        switch ((E_WEAPON_TYPE)a_byItemType)
		{
			case E_WEAPON_TYPE.SWORD:
			case E_WEAPON_TYPE.SPEAR:
			case E_WEAPON_TYPE.HAMMER:
				return (byte)Plugin_Item.E_WEAPON_KIND.NORMAL;
			case E_WEAPON_TYPE.ARROW:
				return (byte)Plugin_Item.E_WEAPON_KIND.RANGED;
			case E_WEAPON_TYPE.WAND:
				return (byte)Plugin_Item.E_WEAPON_KIND.MAGIC;
		}

		return (byte)Plugin_Item.E_WEAPON_KIND.NONE;
	}

    /// <summary>
    /// 특정 수량 만큼 해당아이템이 보관가능한지
    /// </summary>
    /// <param name="a_lUnique"></param>
    /// <param name="a_nItemNum"></param>
    /// <returns></returns>
    public static bool Is_Stack_Num(long a_lUnique, int a_nItemNum)
    {
        // A count of zero or less shows a failure notice and returns false, so this check has a
        // visible side effect. Stackable items accept 1 to 9999999 and non-stackable ones exactly
        // 1. Example: a non-stackable item with count 2 returns false without any message.
        if (a_nItemNum <= 0)
        {
			string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "424");
            Main_UI_SystemMessage.ADDMessage(l_strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
            return false;
        }

        if (Plugin_Item.Is_Stack(a_lUnique) == true)
            return (a_nItemNum <= 9999999);
        else
            return (a_nItemNum == 1);
    }
    
    private static void Item_Use_Receive( object a_oItem)
    {
        Plugin_Item.GameItem l_cItem = a_oItem as Plugin_Item.GameItem;
        if (l_cItem != null)
            Item_Use(l_cItem);
    }

    /// <summary>
    /// 아이템 사용 함수
    /// </summary>
    /// <param name="a_cItem"></param>
    public static void Item_Use(Plugin_Item.GameItem a_cItem)
    {
        // Uses no general and a count of 0. Equipment areas therefore show a notice and stop, and
        // most supply functions return early on the zero count.
        Item_Use(a_cItem, null, 0, 0, 0, 0);
    }

    /// <summary>
    /// 거래 아이템인지 확인
    /// </summary>
    /// <param name="l_lItemUnique"></param>
    /// <returns></returns>
    private static bool Is_Trade_Item(Plugin_Item.GameItem a_cItem)
    {
        return false;
    }

    /// <summary>
    /// 해당캐릭터 착용 가능한 장비 얻어옯.
    /// </summary>
    /// <param name="a_eEquipPos"></param>
    /// <param name="a_lGeneralID"></param>
    /// <returns></returns>
    public static Plugin_Item.GameItem[] Get_Equip_Item_List(Plugin_Item.E_ITEM_EQUIP a_eEquipPos, long a_lGeneralID)
    {
        // Narrows the equip-slot candidates to those the character manager's Is_Equip allows for
        // this general, keeping their slot order.
        List<Plugin_Item.GameItem> retVal = new List<Plugin_Item.GameItem>();
        Plugin_Item.GameItem[] l_caItem = GetItems(a_eEquipPos);

        if (l_caItem != null)
        {
            for (int i = 0; i < l_caItem.Length; i++)
            {
                if (NrTSingleton<NrCharacterManager>.Instance.Is_Equip(a_lGeneralID, l_caItem[i]) == true)
                    retVal.Add(l_caItem[i]);
            }
        }

        return retVal.ToArray();
    }

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_lGeneralID"></param>
    /// <param name="a_nUseItemNum"></param>
    public static void Item_Use(Plugin_Item.GameItem a_cItem, long a_lGeneralID)
    {
        // Forwards a count of 0, which most supply functions reject.
        Item_Use(a_cItem, a_lGeneralID, 0);
    }

    public static void Item_Use(Plugin_Item.GameItem a_cItem, long a_lGeneralID, int a_nUseItemNum)
    {
        // An unknown general ID makes the call do nothing, with no message.
        NrGeneral l_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);

        if (l_cGeneral != null)
        {
            Item_Use(a_cItem, l_cGeneral, a_nUseItemNum);
        }
    }

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <param name="a_nUseItemNum"></param>
    public static void Item_Use(Plugin_Item.GameItem a_cItem, NrGeneral a_cGeneral, int a_nUseItemNum)
    {
        // Passes zero for the extra parameter, the index and the target.
        Item_Use(a_cItem, a_cGeneral, 0, 0, a_nUseItemNum, 0);
    }

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <param name="a_lPara1"></param>
    /// <param name="a_lDragonballIndex"></param>
    public static void Item_Use(Plugin_Item.GameItem a_cItem, NrGeneral a_cGeneral, long a_lPara1, long a_lDragonballIndex)
    {
        // Passes zero for the use count and the target.
        Item_Use(a_cItem, a_cGeneral, a_lPara1, a_lDragonballIndex, 0, 0);
    }

	public static void Item_Use_Target(Plugin_Item.GameItem item, int itemNum, long target)
	{
		// Targets the player's own general and forwards the target ID, which BUILDING_TIME_REDUCE
		// and HUD_TIME_REDUCE read.
		Item_Use(item, NrTSingleton<NrCharacterManager>.Instance.GetGeneral(), 0, 0, itemNum, target);
	}

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <param name="a_lPara1"></param>
    /// <param name="a_lDragonballIndex"></param>
    /// <param name="a_nUseItemNum"></param>
    public static void Item_Use(Plugin_Item.GameItem a_cItem, NrGeneral a_cGeneral, long a_lPara1, long a_lDragonballIndex, int a_nUseItemNum, long a_lTarget)
    {
        // Gates run in this order: null item, trade check, template lookup and expiry, all before
        // any area-specific handling. An expired item therefore only ever produces the expiry
        // notice.
        if (a_cItem == null)
            return;

        if (Is_Trade_Item(a_cItem))
            return;

        Item_Total_Info l_cInfo = Item_Total_Manager.Get_Instance().Get_Value(a_cItem.m_lUnique);
        if (l_cInfo == null)
            return;

        //기간이 지났을시
        if (a_cItem.Is_End_Time())
        {
            string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "711");
            Main_UI_SystemMessage.ADDMessage(l_strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
            return;
        }

        // Dispatches on the unique's item area. BOX opens a box view, STORE and SUPPLY validate
        // per supply function and send GS_ITEM_USE_REQ, and PIECE and GENERALPIECE send their own
        // packets without the Is_Use_Item check. Equipment areas become a move onto the given
        // general, and any other area shows a not-usable notice.
        switch (Plugin_Item.Get_Item_Area(a_cItem.m_lUnique))
        {
            case Plugin_Item.E_ITEM_AREA.BOX:

                // Checks against the player's own general with messages enabled; Is_Use_Item
                // passes every box that has a template entry.
                if (Is_Use_Item(a_cItem, NrTSingleton<NrCharacterManager>.Instance.GetGeneralID(), true) == false)
                    return;

                // The template's item type byte is read as the box type. RANDOM shows the
                // random-box view, while NO_RANDOM and OPEN_BOX close any open instance of the
                // all-contents dialog before loading it again and passing the item. Other box
                // types do nothing.
                switch ((Plugin_Item.E_BOX_TYPE)l_cInfo.m_byItemType)
                {
                    case Plugin_Item.E_BOX_TYPE.RANDOM:
                        Protocol_Item_Box.Item_Box_Random_Show(a_cItem);
                        break;
                    case Plugin_Item.E_BOX_TYPE.NO_RANDOM:
                    case Plugin_Item.E_BOX_TYPE.OPEN_BOX:
                        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.ITEM_BOX_ALL);
                        Item_Box_All_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_BOX_ALL) as Item_Box_All_Dlg;
                        dlg.Set_Item(a_cItem, (Plugin_Item.E_BOX_TYPE)l_cInfo.m_byItemType);
                        break;
                }

                break;
            case Plugin_Item.E_ITEM_AREA.STORE:
            case Plugin_Item.E_ITEM_AREA.SUPPLY:
                {
                // The template's function byte selects the rules. Each case either returns, after
                // rejecting the use or handling it fully with its own dialog, or breaks into the
                // shared tail: Is_Use_Item for the chosen general, the buff selection hook, then
                // the GS_ITEM_USE_REQ send.
                Plugin_Item.E_SUPPLY_FUNCTION l_eFunction = (Plugin_Item.E_SUPPLY_FUNCTION)l_cInfo.m_byFunctions;

                switch (l_eFunction)
                {
                    case Plugin_Item.E_SUPPLY_FUNCTION.EXP:
                        // Experience items need a positive use count; otherwise the use ends
                        // silently.
                        if (a_nUseItemNum <= 0)
                            return;

                        break;

                    #region ## 07_11_수련장관련수정(수련장시간단축아이템) ##

                    case Plugin_Item.E_SUPPLY_FUNCTION.FIELDTRAINING_TIME_REDUCE:
                        if (a_nUseItemNum <= 0)
                            return;

                        break;

                    #endregion

                    #region ## 11_21_건물건설촉진기능관련 수정(건물건설촉진아이템) ##

                    case Plugin_Item.E_SUPPLY_FUNCTION.BUILDING_TIME_REDUCE:
                        // Without a target, the building with the best acceleration for this item
                        // is chosen; if none qualifies, a notice and a failure sound end the use.
                        // A null general is then replaced by the player's, because the shared tail
                        // reads the general's ID.
                        if (a_lTarget <= 0)
                        {
                            // 타겟을 정하지 않았으면 알아서 돌린다.
                            Protocol.Plugin.Define.Building l_cBuilding = Common_Building_Manager.GetBestAccelBuildingByItem(a_cItem.m_lUnique);    // ItemFunctionID에서 건설촉진 기능이나 건물 완성시간 또는 재료 건물 완성시간을 단축하는게 있는지 검색시킨다.

                            if (l_cBuilding == null)
                            {
                                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                                NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
                                return;
                            }

                            // The chosen building's ID becomes the target, so the request below
                            // carries it in m_lTarget.
                            a_lTarget = l_cBuilding.BuildingID;
                        }
                        if (a_cGeneral == null)
                            a_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral();
                        break;

                    #endregion

                    // 기력 회복계열
                    case Plugin_Item.E_SUPPLY_FUNCTION.ENERGY_PLUS:
                        // Energy items need a positive count; zero or negative counts end the use
                        // silently.
                        if (0 >= a_nUseItemNum)
                            return;

                        break;

                    // 마법석 충전아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHARGE_ALTAR:
                        // The count must be at least 1 and no more than the altar's remaining free
                        // charges. Going over only writes an error log, with no on-screen message.
                        // Example: with 3 free charges left, a count of 4 is rejected.
                        if (a_nUseItemNum < 1)
                            return;

                        if (a_nUseItemNum > NrTSingleton<UserData>.Instance.Altar.GetLeftFreeChargeCnt())
                        {
                            TsLog.LogError("최대 사용횟수보다 더 많이 충전할 수 없습니다. ");
                            return;
                        }
                        break;

                    // 군주스킬 초기화 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.GOONZU_SKILL_RESET:
                        // Beyond a positive count, the reset is refused while the transmit detail
                        // flag is 1, then while any active skill still has waiting time, then when
                        // the summed skill levels are 0 or less, checked in that order. With a
                        // null MyCharInfo none of these checks run and the use proceeds.
                        if (0 >= a_nUseItemNum)
                            return;

                        // 군주스킬 선택-아이템-사용시, 스킬초기화하거나 하면 사용 되지 않도록 아이템 사용 여부 조건 체크
                        NrMyCharInfo l_mCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                        if (l_mCharInfo != null)
                        {
                            GoonzuSkill goonzuSkill = null;
                            bool isGoonzuSkillActive = false;
                            long goonzuSkillWaitTime = 0;
                            long goonzuSkillCoolTime = 0;
                            string goonzuSkillActiveName = string.Empty;
                            int goonzuSkillLevel = 0;
                            // 군주스킬이 액티브 스킬일때, 쿨타임 적용중이라면, 사용불가
                            // 군주스킬 레벨이 1이상일때만, 사용가능
                            Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection values = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
                            // For active skills the remaining wait is completion time minus now,
                            // and the name of the skill with the longest remaining wait is kept
                            // for the message. Example: waits of 30 and 90 keep the name of the 90
                            // one. Levels are summed over every skill the character has, active or
                            // not.
                            foreach (GOONZU_SKILL_KIND info in values)
                            {
                                goonzuSkill = l_mCharInfo.GetGoonzuSkill(info.SKILL_KIND);
                                if (goonzuSkill != null)
                                {
                                    if (info.SKILL_ACTIVE == 1) // 액티브 스킬, 추후 추가될 리더코스트 스킬 고려
                                    {
                                        goonzuSkillWaitTime = goonzuSkill.GetWaitCompleteTime() - Plugin_Common.GetCurTime();
                                        if (goonzuSkillWaitTime > 0)
                                        {
                                            isGoonzuSkillActive = true;

                                            if (goonzuSkillCoolTime < goonzuSkillWaitTime)
                                            {
                                                goonzuSkillCoolTime = goonzuSkillWaitTime;
                                                goonzuSkillActiveName = NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE, info.LANG_IDX);
                                            }
                                        }
                                    }
                                    goonzuSkillLevel += goonzuSkill.GetLevel();
                                }
                            }

                            // The transmit state is checked first; when the manager finds the
                            // transmit buff's skill, its name replaces the one from the loop.
                            // Otherwise the loop's name is used, which may still be empty.
                            if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)Protocol.Plugin.Define.ePLAYER_DETAIL_TYPE.GOONZU_TRANSMIT) == 1)
                            {                           
                                string strDetail = NrTSingleton<TableText>.Instance.GetTextByNotify("797");
                                string strMessage = string.Empty;
                                GOONZU_SKILL_KIND transmitKind = NrTSingleton<NrGoonzuSkillManager>.Instance.GetByBuffFunction((int)Protocol.Plugin.Define.eBUFF_FUNCTION.STATE_GOONZU_TRANSMIT);
                                if(transmitKind != null)
                                    goonzuSkillActiveName = NrTSingleton<TableText>.Instance.GetText(transmitKind.LANG_TYPE, transmitKind.LANG_IDX);
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, new object[] { strDetail, "skillname", goonzuSkillActiveName });
                                Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                                return;
                            }
                            
                            else if (isGoonzuSkillActive == true)
                            {
                                string strDetail = NrTSingleton<TableText>.Instance.GetTextByNotify("797");
                                string strMessage = string.Empty;
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, new object[] { strDetail, "skillname", goonzuSkillActiveName });
                                Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                                return;
                            }
                            else if (0 >= goonzuSkillLevel)
                            {
                                string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("153");
                                Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                                return;
                            }
                        }
                        break;

                    /// 원정군 해금 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.ADD_REINFORCE_POINT:
                        // Only a positive count is checked here; the lord check for this function
                        // happens later, in Is_Use_Item.
                        if (a_nUseItemNum <= 0)
                            return;
                        break;

                    /// 원정군 초기화아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.RESET_REINFORCE_POINT:
                        if (a_nUseItemNum <= 0)
                            return;

                        // Sends no packet on this path: it opens the reset menu while the init
                        // cooldown is still in the future, otherwise the reset info dialog, and
                        // then returns.
                        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetInitCoolTime() > Plugin_Common.GetCurTime())
                            MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_CharReset_Menu_Dlg>(G_ID.SYSTEM_CHARRESET_MENU_DLG);
                        else
                            MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgCharResetInfo>(G_ID.DLG_CHARRESET_INFO);

                        return;

                    #region ## 11_04_계정시스템 ##

                    case Plugin_Item.E_SUPPLY_FUNCTION.ACCOUNT_SERVER_CHANGE_CASH_ITEM:
                        // With a positive count it only opens the server selection dialog and
                        // returns, so no use request is sent from here.
                        if (a_nUseItemNum <= 0)
                            return;
                        MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Server_Select>(G_ID.DLG_SERVER_SELECT);

                        return;
                    #endregion

                    /**
						천랑기 사용
					*/
                    case Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_SOCKET_MAX_LEVEL_UP01:
                    case Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_BUFF_MAX_LEVEL_UP01:
                    case Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_UPGRADE_RATE01_PLUS:
                        // A positive count is required. A null general is filled with the player's
                        // own only for the upgrade-rate item; the other two functions end silently
                        // without a general.
                        if (a_nUseItemNum <= 0)
                            return;
                        if (a_cGeneral == null)
                        {
                            if (l_eFunction == Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_UPGRADE_RATE01_PLUS)
                            {
                                // 강화확률 증가아이템은 타곳 을 본인으로 세팅한다.(게임캐릭터 -> NrCharUser)
                                a_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral();
                            }
                            else
                            {
                                return; 
                            }
                        }
                        break;

                    // 내정시설 시간 단축 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.HUD_TIME_REDUCE:
                        // Needs both a positive count and a positive target, since this function
                        // has no automatic target choice.
                        if (a_nUseItemNum <= 0 || a_lTarget <= 0)
                            return;
                        break;
                    // (HUD)내정시설체력회복
                    case Plugin_Item.E_SUPPLY_FUNCTION.HUD_LIFE_RECOVERY:
                        if (a_nUseItemNum <= 0)
                            return;
                        break;
                    // 내정시설 120회 감소 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.HUD_INTERIOR_FACILITY_DECREASE:
                        if (a_nUseItemNum <= 0)
                            return;
                        break;

                    // 본인에게 사용하는 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.EVENT_ITEM:
                    case Plugin_Item.E_SUPPLY_FUNCTION.VALUE_CHECK_28:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DEF_ZERO_SEAL:
                    case Plugin_Item.E_SUPPLY_FUNCTION.STAGE_REARRANGE:
                    case Plugin_Item.E_SUPPLY_FUNCTION.STAGE_TIME_ADD:
                    case Plugin_Item.E_SUPPLY_FUNCTION.INTERSTIT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_TARGETSWITCH:
                    case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_KILLPOINT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_KILLCOUNT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_INFLUENCEPOINT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_GETINFLUENCEPOINT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHOOSE_HORSETOOL:
                    case Plugin_Item.E_SUPPLY_FUNCTION.NEXT_AUTOBATTLE_USABLE:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DEVELOPMENT_COMBINE_BUFF:
                    case Plugin_Item.E_SUPPLY_FUNCTION.SKILL_COOLTIME_RESET:
                    case Plugin_Item.E_SUPPLY_FUNCTION.WAREHOUSE_EXPAND:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CONNECTED_TIME_RESET:
                    case Plugin_Item.E_SUPPLY_FUNCTION.SKILL_RESET_ITEM:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHANGE_QUALIFICATION_LEVEL:
                        // These functions always act on the player's own general, so a_cGeneral is
                        // overwritten after this switch whatever the caller passed. Three
                        // exceptions come first: WAREHOUSE_EXPAND only opens the warehouse dialog,
                        // FIXATION_GETINFLUENCEPOINT needs a positive count, and
                        // CHANGE_QUALIFICATION_LEVEL without a positive a_lDragonballIndex opens
                        // the item-use dialog instead of sending.
                        switch (l_eFunction)
                        {
                            case Plugin_Item.E_SUPPLY_FUNCTION.WAREHOUSE_EXPAND:
                                NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_WAREHOUSE_DLG);
                                return;
                            case Plugin_Item.E_SUPPLY_FUNCTION.FIXATION_GETINFLUENCEPOINT:
                                if (a_nUseItemNum <= 0)
                                    return;
                                break;
                            case Plugin_Item.E_SUPPLY_FUNCTION.CHANGE_QUALIFICATION_LEVEL:
                                if (a_lDragonballIndex <= 0)
                                {
                                    Show_Item_Use_Dlg(a_cItem);
                                    return;
                                }
                                break;
                        }

                        a_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral();
                        break;

                    case Plugin_Item.E_SUPPLY_FUNCTION.UNITY_POINT_GET:
                        {
                            // The dialog receives the item and takes over, so nothing is sent from
                            // here and a failed form load just does nothing.
                            DLG_UnityPointGet unityPointDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_UNITYPOINT_GET) as DLG_UnityPointGet;
                            if (unityPointDlg != null)
                                unityPointDlg.SetItem(a_cItem);
                        }
                        return;

                    // 한 개씩만 사용하는 아이템
                    case Plugin_Item.E_SUPPLY_FUNCTION.ABILITY_RESET:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHANGE_CLASS:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHANGE_RACE:
                    case Plugin_Item.E_SUPPLY_FUNCTION.NAME_CHANGE_ITEM:			// 이름변경권
                    case Plugin_Item.E_SUPPLY_FUNCTION.EMBLEM_CHANGE_ITEM:
                    case Plugin_Item.E_SUPPLY_FUNCTION.CHANGE_STATUS_ITEM:			//	change status
                        // These functions accept exactly one item per use; any other count returns
                        // silently.
                        if (a_nUseItemNum != 1)
                            return;

                        break;

                    case Plugin_Item.E_SUPPLY_FUNCTION.DIVINEREALM_RECOVER:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DIVINEREALM_COOLTIME_REDUCE:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DIVINEREALM_UNLOCK_HUD:
                    case Plugin_Item.E_SUPPLY_FUNCTION.RECRUIT:
                    case Plugin_Item.E_SUPPLY_FUNCTION.OPENING_UP:
                        if (a_nUseItemNum < 1)
                            return;

                        // For recruit items the first template parameter is read as a soldier ID.
                        // Unless that soldier's weapon type is 5,
                        // Common_Building_Manager.IsGetSoldier must accept the count, otherwise a
                        // notice ends the use.
                        if (l_eFunction == Plugin_Item.E_SUPPLY_FUNCTION.RECRUIT)
                        {
                            short weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type((int)l_cInfo.m_laParam[0]);
                            if (weaponType != 5 && !Common_Building_Manager.IsGetSoldier(a_nUseItemNum))
                            {
                                string l_strText = NrTSingleton<TableText>.Instance.GetTextByNotify("2475");
                                Main_UI_SystemMessage.ADDMessage(l_strText, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                                return;
                            }
                        }
                        break;

                    case Plugin_Item.E_SUPPLY_FUNCTION.SKILL_INIT_ITEM:
                        // Needs a positive count and has no further checks in this switch.
                        if (a_nUseItemNum <= 0)
                            return;

                        break;

                    // 용감한스카웃 청소상사 사장님 용사시련
                    case Plugin_Item.E_SUPPLY_FUNCTION.DROPITEM_GETUP:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DROPITEM_RAREUP:
                    case Plugin_Item.E_SUPPLY_FUNCTION.DROPITEM_EVENTRAREUP:
                        // No count check on this path; the player's own general is always the
                        // target.
                        a_cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral();
                        break;

                    default:
                        {
                            // Supply functions without a case here are refused with a notice, so a
                            // new function is usable only once it is listed in this switch.
                            string l_strText = NrTSingleton<TableText>.Instance.GetText("Notify", "235");
                            Main_UI_SystemMessage.ADDMessage(l_strText);
                            return;
                        }
                }

                // 아이템 사용
                if (Is_Use_Item(a_cItem, a_cGeneral.GetGeneralID(), true) == false)
                    return;


                // 인터페이스에서 버프 타입 고르도록한다
                if (Item_Buff_Select(a_cItem, a_cGeneral, a_lPara1, a_lDragonballIndex) == true)
                    return;

                // Only cases that broke out of the function switch reach this point, after
                // Is_Use_Item passed for the chosen general and Item_Buff_Select declined. The
                // request carries the target general's ID, the index parameter, the use count, the
                // target, and the item filled in through Set_Item.
                GS_ITEM_USE_REQ l_cREQ = new GS_ITEM_USE_REQ();
                l_cREQ.m_lTargetGeneralID = a_cGeneral.GetGeneralID();
                l_cREQ.m_lDragonballIndex = a_lDragonballIndex;
                l_cREQ.m_nUseItemNum = a_nUseItemNum;
                l_cREQ.m_lTarget = a_lTarget;
                l_cREQ.m_cItem.Set_Item(a_cItem);
                SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_USE_REQ, l_cREQ);

                {
                    // Packet fields are logged only when the developer inspector grants
                    // SHOW_ITEM_PACKET, each line stamped with Environment.TickCount.
                    if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
                    {
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_lTargetGeneralID -- " + l_cREQ.m_lTargetGeneralID + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_lDragonballIndex -- " + l_cREQ.m_lDragonballIndex + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_cItem.m_lItemID -- " + l_cREQ.m_cItem.m_lID + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_cItem.m_lUnique -- " + l_cREQ.m_cItem.m_lUnique + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_cItem.m_iItemNum -- " + l_cREQ.m_cItem.m_nNum + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_cItem.m_byPosType -- " + l_cREQ.m_cItem.m_byPosType + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_cItem.m_shPosItem -- " + l_cREQ.m_cItem.m_shPosItem + " -- " + Environment.TickCount);
                        Debug.Log("--- Common_Item.cs -- GS_ITEM_USE_REQ -- l_cREQ.m_nUseItemNum -- " + l_cREQ.m_nUseItemNum + " -- " + Environment.TickCount);
                    }
                }
                break;
                }
            // 조각아이템 
			case Plugin_Item.E_ITEM_AREA.PIECE:
				{
					// 조각아이템인벤토리 - 다른인벤과 패킷이 달라 공유못함
					InvenRefreshLock.Lock();

					// Piece items send their own request carrying only the unique and the count,
					// with no slot or instance ID, after InvenRefreshLock is locked.
					GS_ITEM_PIECE_USE_REQ l_cREQ = new GS_ITEM_PIECE_USE_REQ();
					l_cREQ.m_ItemUseUnique = a_cItem.m_lUnique;
					l_cREQ.m_ItemUseNum = a_nUseItemNum;
					SendPacket.GetInstance().SendObject((int)ePACKET_ID.CG_ITEM_PIECE_USE_REQ, l_cREQ);
				}
				break;

			// 장수조각아이템 
			case Plugin_Item.E_ITEM_AREA.GENERALPIECE:
				{
					// General pieces send a notify with the unique and the count, and they do not
					// take the lock that item pieces take.
					GS_ITEM_GENERALPIECE_USE_NFY l_cREQ = new GS_ITEM_GENERALPIECE_USE_NFY();
					l_cREQ.m_ItemUseUnique = a_cItem.m_lUnique;
					l_cREQ.m_ItemUseNum = a_nUseItemNum;
					SendPacket.GetInstance().SendObject((int)ePACKET_ID.CG_ITEM_GENERALPIECE_USE_NFY, l_cREQ);
				}
				break;

			// 장비
			case Plugin_Item.E_ITEM_AREA.WEAPON:
			case Plugin_Item.E_ITEM_AREA.ARMOR:
			case Plugin_Item.E_ITEM_AREA.ACCESSORY:
			case Plugin_Item.E_ITEM_AREA.TREASURE:
			case Plugin_Item.E_ITEM_AREA.GENERAL:
			case Plugin_Item.E_ITEM_AREA.PET:
			case Plugin_Item.E_ITEM_AREA.GEM:
				// Using equipment means moving it onto the given general. A missing general shows
				// a notice; otherwise Send_Inven_To_Equip passes slot -1 so that Send_Item_Move
				// picks the slot from the item's equip position.
				if (a_cGeneral == null)
				{
					string l_strText = NrTSingleton<TableText>.Instance.GetText("Notify", "196");
					Main_UI_SystemMessage.ADDMessage(l_strText);
					return;
				}
				else
				{
					Send_Inven_To_Equip(a_cItem, a_cGeneral.GetGeneralID());
				}
				break;

			default:
				{
					// Areas not listed here, for example MAILBOX-only kinds, show the not-usable
					// notice and stop.
					string l_strText = NrTSingleton<TableText>.Instance.GetText("Notify", "235");
					Main_UI_SystemMessage.ADDMessage(l_strText);
				}
				return;
		}
    }

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <param name="a_lPara1"></param>
    /// <param name="a_lDragonballIndex"></param>
    /// <param name="a_nUseItemNum"></param>
    public static void Item_Use_WORLDCHAT(Plugin_Item.GameItem a_cItem, NrGeneral a_cGeneral, long a_lPara1, long a_lDragonballIndex, string Text)
    {
        // Accepts only SUPPLY area items, unlike Item_Use, which also handles STORE. The level
        // check uses the given general's level with messages shown. The request always uses one
        // item, chat type 2 and zero for room and color. Its destination field takes the general's
        // character kind rather than its general ID, and the text goes into szChatStr through
        // TKMarshal.StringChar.
        if (a_cItem == null || a_cGeneral == null)
            return;

        Plugin_Item.E_ITEM_AREA eItemArea = Plugin_Item.Get_Item_Area(a_cItem.m_lUnique);
        if(eItemArea != Plugin_Item.E_ITEM_AREA.SUPPLY)
        {
            string strText;
            strText = NrTSingleton<TableText>.Instance.GetText("Notify", "235");
            Main_UI_SystemMessage.ADDMessage(strText);
            return;
        }

        // 아이템 레벨체크
        if (Use_Level(a_cItem.m_lUnique, a_cGeneral.GetLevel(), true) == false)
            return;

        Item_Total_Info l_cInfo = Item_Total_Manager.Get_Instance().Get_Value(a_cItem.m_lUnique);
        if (l_cInfo == null)
            return;

        // 인터페이스에서 버프 타입 고르도록한다
        if (Item_Buff_Select(a_cItem, a_cGeneral, a_lPara1, a_lDragonballIndex) == true)
            return;

        GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ l_cREQ = new GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ();
        l_cREQ.m_lItemUnique = a_cItem.m_lUnique;
        l_cREQ.m_nDestGID = a_cGeneral.GetCharKind();
        l_cREQ.m_shItemNum = 1;
        l_cREQ.m_byPosType = a_cItem.m_byPosType;
        l_cREQ.m_shPosItem = a_cItem.m_shPosItem;
        l_cREQ.m_lPara1 = a_lPara1;
        l_cREQ.m_lDragonballIndex = a_lDragonballIndex;
        l_cREQ.iRoomUnique = 0;
        l_cREQ.iColor = 0;
        l_cREQ.iChatType = 2;       // 월드채팅 아이템사용 = 2;
        TKMarshal.StringChar(Text, ref l_cREQ.szChatStr);

        SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_SUPPLY_USE_WORLD_CHAT_NFY, l_cREQ);

        {
            if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
            {
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_lItemUnique -- " + l_cREQ.m_lItemUnique + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_nDestGID -- " + l_cREQ.m_nDestGID + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_shItemNum -- " + l_cREQ.m_shItemNum + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_byPosType -- " + l_cREQ.m_byPosType + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_shPosItem -- " + l_cREQ.m_shPosItem + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.m_lItemUnique -- " + l_cREQ.m_lItemUnique + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SUPPLY_USE_WORLDCHAT_REQ -- l_cREQ.Msg -- " + l_cREQ.szChatStr + " -- " + Environment.TickCount);
            }
        }

    }



    public static bool Item_Buff_Select(Plugin_Item.GameItem a_cItem, NrGeneral a_cGeneral, long a_lPara1, long a_lDragonballIndex)
    {
        Item_Total_Info l_cInfo = Item_Total_Manager.Get_Instance().Get_Value(a_cItem.m_lUnique);

        if (l_cInfo.m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.INTERSTIT
            || l_cInfo.m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.CHOOSE_HORSETOOL)
        {

        }

        return false;
    }

	/// <summary>
	/// Message-box callback whose payload must be a GS_ITEM_SUPPLY_USE_REQ; the explicit cast
	/// throws for any other type.
	/// </summary>
	public static void Item_Buff_Select_Ok( MsgBoxUI a_cthis, object _Object )
	{
		GS_ITEM_SUPPLY_USE_REQ l_cReq = (GS_ITEM_SUPPLY_USE_REQ)_Object;

		SendPacket.GetInstance().SendObject( ePACKET_ID.CG_ITEM_SUPPLY_USE_REQ, l_cReq );
	}


    /// <summary>
    /// 아이템 사용
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static bool Is_Use_Item(Plugin_Item.GameItem a_cItem)
    {
        // Checks against the player's own general with messages switched off.
        return Is_Use_Item(a_cItem, NrTSingleton<NrCharacterManager>.Instance.GetGeneralID(), false);
    }

    public static bool Is_Use_Item(Plugin_Item.GameItem a_cItem, long a_lGeneralID, bool a_bIsMessageVisible)
    {
        // Requires a template entry, then decides by area. Boxes always pass, and store items need
        // the template's use flag. Supply items pass unless a lord-only function is used by a
        // non-lord or the buff max-level enchant item is used by a lord. Equipment defers to
        // Is_Equip for the general. Any other area, PIECE and GENERALPIECE included, returns
        // false, as does a null item.
        if (a_cItem != null)
        {
            if (Item_Total_Manager.Get_Instance().Is_Value(a_cItem.m_lUnique) == false)
                return false;

            switch (Plugin_Item.Get_Item_Area(a_cItem.m_lUnique))
            {
                case Plugin_Item.E_ITEM_AREA.BOX: // 상자아이템
                    return true;
                case Plugin_Item.E_ITEM_AREA.STORE: // 상점아이템
                    if (Item_Total_Manager.Get_Instance().Is_Use(a_cItem.m_lUnique) == false)
                    {
                        if (a_bIsMessageVisible)
                        {
                            string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "235");
                            Main_UI_SystemMessage.ADDMessage(l_strMessage);
                        }
                        return false;
                    }
                    return true;
                case Plugin_Item.E_ITEM_AREA.SUPPLY: // 소비아이템
                    // Supply functions not listed in this switch pass without any lord check.
                    switch ((Plugin_Item.E_SUPPLY_FUNCTION)Item_Total_Manager.Get_Instance().Get_Function(a_cItem.m_lUnique))
                    {
                        // 군주 전용 계열은 군주체크 한다.
                        case Plugin_Item.E_SUPPLY_FUNCTION.ENERGY_PLUS:
                        case Plugin_Item.E_SUPPLY_FUNCTION.GOONZU_SKILL_RESET:
                        case Plugin_Item.E_SUPPLY_FUNCTION.ADD_REINFORCE_POINT:

                            if (NrTSingleton<NrCharacterManager>.Instance.IsLord(a_lGeneralID) == false)
                            {
                                if (a_bIsMessageVisible)
                                {
                                    {
                                        string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "653");
                                        Main_UI_SystemMessage.ADDMessage(l_strMessage);
                                    }
                                }
                                return false;
                            }

                            break;
                        // 강화확률 증가 아이템은 군주체크 한다.
                        case Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_UPGRADE_RATE01_PLUS:
                            if (NrTSingleton<NrCharacterManager>.Instance.IsLord(a_lGeneralID) == false)
                            {
                                if (a_bIsMessageVisible)
                                {
                                    {
										string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "653");
                                        Main_UI_SystemMessage.ADDMessage(l_strMessage);
                                    }
                                }
                                return false;
                            }

                            break;

                        // 일반무장이 사용하는경우만 허용한다
                        case Plugin_Item.E_SUPPLY_FUNCTION.ENCHANT_BUFF_MAX_LEVEL_UP01:
                            if (NrTSingleton<NrCharacterManager>.Instance.IsLord(a_lGeneralID) == true)
                            {
                                if (a_bIsMessageVisible)
                                {
                                    {
                                        string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "652");
                                        Main_UI_SystemMessage.ADDMessage(l_strMessage);
                                    }
                                }
                                return false;
                            }

                            break;
                    }

                    return true;

                case Plugin_Item.E_ITEM_AREA.WEAPON:       // 무기
                case Plugin_Item.E_ITEM_AREA.ARMOR:      // 방어구  
                case Plugin_Item.E_ITEM_AREA.ACCESSORY:  // 악세서리
                case Plugin_Item.E_ITEM_AREA.TREASURE:   // 보물    
                case Plugin_Item.E_ITEM_AREA.GENERAL:    // 무장    
                case Plugin_Item.E_ITEM_AREA.PET:
                case Plugin_Item.E_ITEM_AREA.GEM:
                    return NrTSingleton<NrCharacterManager>.Instance.Is_Equip(a_lGeneralID, a_cItem);
            }
        }

        return false;
    }

    /// <summary>
    /// 레벨이 맞는지 체크후 메시지 출력
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_nLevel">레벨</param>
    /// <returns></returns>
    public static bool Use_Level(long a_lItemUnique, int a_nLevel, bool a_bIsMessage)
    {
        // A positive maximum level bounds from above, and the minimum level always bounds from
        // below. Example: min 10 with max 0 accepts level 50; min 10 with max 30 rejects 31 with
        // the max-level notice and 9 with the min-level notice, and accepts exactly 30. A unique
        // with no template returns false with no message.
        Item_Total_Info l_cInfo = Item_Total_Manager.Get_Instance().Get_Value(a_lItemUnique);

        if (l_cInfo != null)
        {
            if (l_cInfo.m_nUseMaxLevel > 0)
            {
                if (l_cInfo.m_nUseMaxLevel < a_nLevel)
                {
                    if (a_bIsMessage)
                    {
                        string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "357");
                        Main_UI_SystemMessage.ADDMessage(l_strMessage);
                    }
                    return false;
                }
                else if (a_nLevel < l_cInfo.m_nUseMinLevel)
                {
                    if (a_bIsMessage)
                    {
                        string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "356");
                        Main_UI_SystemMessage.ADDMessage(l_strMessage);
                    }
                    return false;
                }
            }
            else if (a_nLevel < l_cInfo.m_nUseMinLevel)
            {
                if (a_bIsMessage)
                {
                    string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "356");
                    Main_UI_SystemMessage.ADDMessage(l_strMessage);
                }
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 사용가능한 레벨인지 체크
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_nLevel"></param>
    /// <returns></returns>
    public static bool Use_Level(long a_lItemUnique)
    {
        // Uses the player's level and shows no messages.
        return Use_Level(a_lItemUnique, NrTSingleton<NrCharacterManager>.Instance.GetLevel(), false);
    }

    /// <summary>
    /// 아이템에 따른 슬롯값 얻어옯.
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <param name="a_cCharInfo"></param>
    /// <returns></returns>
    public static Plugin_Item.E_ITEM_EQUIP Get_Equip_ItemPos(long a_lItemUnique, NrGeneral a_cGeneral)
    {
        // Starts from -1 cast to the enum so callers can test for a negative slot. A null general
        // returns that -1; otherwise the slot depends only on the unique, not on which general is
        // passed.
        Plugin_Item.E_ITEM_EQUIP l_cEquipPos = (Plugin_Item.E_ITEM_EQUIP)(-1);

        if (a_cGeneral == null)
            return l_cEquipPos;

        l_cEquipPos = Plugin_Item.GetEquipmentPos(a_lItemUnique);

        return l_cEquipPos;
    }

    /// <summary>
    /// Inven of Item -> Slot of General
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <returns></returns>
    public static bool Send_Inven_To_Equip(Plugin_Item.GameItem a_cItem, long a_lGeneralID)
    {
        // A non-positive general ID is refused before Send_Item_Move runs.
        if (a_cItem == null || a_lGeneralID <= 0)
            return false;

        return Send_Item_Move(a_cItem, (byte)(Plugin_Item.E_ITEM_POSTYPE.GENERAL), -1, a_lGeneralID);
    }

    /// <summary>
    /// Byte of General -> Inven
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_cGeneral"></param>
    /// <returns></returns>
    public static bool Send_Equip_To_Inven(Plugin_Item.GameItem a_cItem)
    {
        if (a_cItem == null)
            return false;

        // Sends the item back to the row its unique maps to, with slot -1 so an empty slot is
        // chosen, and names the player's own general as the destination owner; Send_Item_Move
        // needs that general to exist.
        byte PosType = Plugin_Item.GetPosType(a_cItem.m_lUnique);

        return Send_Item_Move(a_cItem, PosType, -1, NrTSingleton<NrCharacterManager>.Instance.GetGeneralID());
    }

    /// <summary>
    /// 아이템 이동. 목적지가 음수일 경우 비어있는 슬룻에 넣는다.
    /// </summary>
    /// <param name="a_cSrcItem"></param>
    /// <param name="a_byDesPosType"></param>
    /// <param name="a_shDesPosItem"></param>
    /// <param name="a_lDesGeneralID"></param>
    /// <returns></returns>
    public static bool Send_Item_Move(Plugin_Item.GameItem a_cSrcItem, byte a_byDesPosType, short a_shDesPosItem, long a_lDesGeneralID)
    {
        // Passes 0 as the extra value carried in the request.
        return Send_Item_Move(a_cSrcItem, a_byDesPosType, a_shDesPosItem, a_lDesGeneralID, 0);
    }

	/// <summary>
	/// 아이템 이동. 목적지가 음수일 경우 비어있는 슬룻에 넣는다.
	/// </summary>
	/// <param name="a_cSrcItem"></param>
	/// <param name="a_byDesPosType"></param>
	/// <param name="a_shDesPosItem"></param>
	/// <param name="a_lDesGeneralID"></param>
	/// <returns></returns>
	public static bool Send_Item_Move(Plugin_Item.GameItem a_cSrcItem, byte a_byDesPosType, short a_shDesPosItem, long a_lDesGeneralID, long a_lValue)
    {
        // Validates a move locally, then sends GS_ITEM_MOVE_REQ. Every rejection returns false,
        // and true only means the request was sent; the grid is not changed here. Both the source
        // item's general and the destination general must exist, which is why inventory moves pass
        // the player's general ID.
        if (a_cSrcItem == null)
            return false;

        NrGeneral l_cSrcCharInfo = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_cSrcItem.m_lGeneralID);
        NrGeneral l_cDesCharInfo = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lDesGeneralID);

        if (l_cSrcCharInfo == null || l_cDesCharInfo == null)
            return false;

        // 이동하려는 슬롯과 원래의 슬롯이 모두 동일하다면 이동시킬 필요없으니 탈출한다.
        if (a_cSrcItem.m_byPosType == a_byDesPosType && a_cSrcItem.m_shPosItem == a_shDesPosItem && a_cSrcItem.m_lGeneralID == a_lDesGeneralID)
            return false;

        // 목적지 슬롯에 들어있는 아이템이 필요하다.
        Plugin_Item.GameItem l_cDesItem = GetItem(a_byDesPosType, a_shDesPosItem, a_lDesGeneralID);

        // 같은 타입의 슬롯 사이에서 이동하는 경우
        if (a_cSrcItem.m_byPosType == a_byDesPosType)
        {
            // Moves within one position type are allowed only for INVENTORY and WAREHOUSE. On this
            // path the destination slot is used as given; a negative slot is not resolved.
            switch ((Plugin_Item.E_ITEM_POSTYPE)a_cSrcItem.m_byPosType)
            {
                // 같은 타입일수 있는 슬롯 
                case Plugin_Item.E_ITEM_POSTYPE.INVENTORY:      // Inventory
                case Plugin_Item.E_ITEM_POSTYPE.WAREHOUSE:      // WareHouse
                    break;
                // 같은 타입일 수 없는 슬룻은 제외
                default:
                    return false;
            }
        }
        else
        {
            // 목적지 아이템이 음수일때 Inven으로 가는 경우에는 Inven으로 가야하고 그게 아닐경우에는 장착슬럿으로 가야한다.............
            if (a_shDesPosItem < 0)
            {
                // A negative destination slot is resolved here. Position types up to INVENCHNAGE
                // take the first null slot and fail with a notice when there is none, GENERAL
                // takes the slot the unique equips into, and anything else is rejected. The
                // destination occupant is then read again for the resolved slot.
                if (a_byDesPosType <= (int)Plugin_Item.E_ITEM_POSTYPE.INVENCHNAGE) // 인벤토리와 보관함이라 하면 체인지 3개까지 해당함
                {
                    // 목적지 슬롯을 비어있는 슬롯으로 낙찰시킨다.
                    a_shDesPosItem = GetEmptySlot(a_byDesPosType);

                    if (a_shDesPosItem < 0)
                    {
                        string l_strMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "46");
                        Main_UI_SystemMessage.ADDMessage(l_strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
                        return false;
                    }
                }
                else if(a_byDesPosType == (int)Plugin_Item.E_ITEM_POSTYPE.GENERAL)
                {
					a_shDesPosItem = (short)Get_Equip_ItemPos(a_cSrcItem.m_lUnique, l_cDesCharInfo);
					if (a_shDesPosItem < 0)
						return false;
                }
                else
                {
                    return false;
                }
                l_cDesItem = GetItem(a_byDesPosType, a_shDesPosItem, a_lDesGeneralID);
            }

            // 인벤에서 장착으로 가는경우
            if (a_cSrcItem.m_byPosType == (int)Plugin_Item.E_ITEM_POSTYPE.INVENTORY &&
                a_byDesPosType == (int)Plugin_Item.E_ITEM_POSTYPE.GENERAL)
            {
                // 목적지 슬롯에 들어갈 수 있는 슬롯인지 체크한다.
                if (l_cDesCharInfo.Is_Equip(a_cSrcItem, (Plugin_Item.E_ITEM_EQUIP)a_shDesPosItem, true) == false)
                    return false;
            }
            // 장착에서 인벤으로 가는경우 
            else if (a_cSrcItem.m_byPosType == (int)Plugin_Item.E_ITEM_POSTYPE.GENERAL &&
                     a_byDesPosType == (int)Plugin_Item.E_ITEM_POSTYPE.INVENTORY)
            {
                // 목적지에 슬롯이 들어있다면 그 아이템이 장착이 가능하면서 출발지 슬롯에 들어갈 수 있는 슬롯인지 체크한다.
                if (l_cDesItem != null)
                {
                    // An occupied inventory slot makes this a swap, so its occupant must be
                    // wearable in the equip slot that the source item leaves.
                    if (l_cSrcCharInfo.Is_Equip(l_cDesItem, (Plugin_Item.E_ITEM_EQUIP)a_cSrcItem.m_shPosItem, true) == false)
                        return false;
                }
            }
            else
            {
                // Across position types only inventory to general and general to inventory are
                // allowed; any other pair is rejected.
                return false;
            }
        }

        // An occupied destination is sent with its full item fields. Otherwise only the general,
        // position type and slot are set, describing an empty destination. m_lValue carries the
        // caller's extra value unchanged.
        GS_ITEM_MOVE_REQ l_cREQ = new GS_ITEM_MOVE_REQ();
        l_cREQ.m_cSrcItem.Set_Item(a_cSrcItem);
        l_cREQ.m_lValue = a_lValue;

        
        if (l_cDesItem != null)
        {
            l_cREQ.m_cDesItem.Set_Item(l_cDesItem);
        }
        else
        {
            l_cREQ.m_cDesItem.m_lGeneralID = a_lDesGeneralID;
            l_cREQ.m_cDesItem.m_byPosType = a_byDesPosType;
            l_cREQ.m_cDesItem.m_shPosItem = a_shDesPosItem;
        }

        SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_MOVE_REQ, l_cREQ);

        {
            if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
            {
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cSrcItem.m_lGeneralID -- " + l_cREQ.m_cSrcItem.m_lGeneralID + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cSrcItem.m_lUnique -- " + l_cREQ.m_cSrcItem.m_lUnique + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cSrcItem.m_byPosType -- " + l_cREQ.m_cSrcItem.m_byPosType + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cSrcItem.m_shPosItem -- " + l_cREQ.m_cSrcItem.m_shPosItem + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cDesItem.m_lGeneralID -- " + l_cREQ.m_cDesItem.m_lGeneralID + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cDesItem.m_lUnique -- " + l_cREQ.m_cDesItem.m_lUnique + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cDesItem.m_byPosType -- " + l_cREQ.m_cDesItem.m_byPosType + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_MOVE_REQ -- l_cREQ.m_cDesItem.m_shPosItem -- " + l_cREQ.m_cDesItem.m_shPosItem + " -- " + Environment.TickCount);
            }

        }

        return true;
    }

    public static long GetRepairFee(Plugin_Item.GameItem srcitem)
    {
        return 0;
    }

    /// <summary>
    /// 임시 아이템 딜리트
    /// </summary>
    public static void Clear_Copy_Item()
    {
       
    }

    /// <summary>
    /// 아이템 폐기
    /// </summary>
    /// <param name="a_cItem"></param>
    public static void Item_Delete(Plugin_Item.GameItem a_cItem)
    {
        // The wastebasket sound plays before the deletable check, so it also plays when deletion
        // is refused. Items that cannot be deleted get a notice naming them; the rest open an
        // OK/Cancel box with On_Delete as its callback and the item as payload.
        if (a_cItem == null)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "WASTEBASKET", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (Plugin_Item.Is_Delete(a_cItem.m_lUnique) == false)
        {
            string l_strMessage = "";
            string l_strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_cItem);
            string l_ConstString = NrTSingleton<TableText>.Instance.GetText("Notify", "234");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref l_strMessage, new object[] { l_ConstString, "targetname", l_strItemName });
            Main_UI_SystemMessage.ADDMessage(l_strMessage, SYSTEM_MESSAGE_TYPE.FAIL_MESSAGE);
            return;
        }

        // 버린다 했을때 창
        string l_strTitle = NrTSingleton<TableText>.Instance.GetText("MessageBox", "52");
        string l_strText = "";
        string strGetString = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_cItem);
        string strConstString = NrTSingleton<TableText>.Instance.GetText("MessageBox", "14");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref l_strText, new object[] { strConstString, "Target_Item", strGetString });
        MsgBoxUI.Create(On_Delete, a_cItem, l_strTitle, l_strText, eMsgType.MB_OK_CANCEL);
    }

    private static void On_Delete(MsgBoxUI a_cthis, object a_oObject)
    {
        // The payload is the object given to MsgBoxUI.Create, and anything that is not a GameItem
        // is ignored. The request identifies the item through Set_Item, and the sound plays a
        // second time after sending.
        Plugin_Item.GameItem l_cItem = a_oObject as Plugin_Item.GameItem;
        if (l_cItem != null)
        {
            GS_ITEM_DELETE_REQ l_cREQ = new GS_ITEM_DELETE_REQ();
            l_cREQ.m_cItemVerify.Set_Item(l_cItem);
            SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_DELETE_REQ, l_cREQ);

            {
                if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
                {
                    Debug.Log("--- Common_Item.cs -- On_Delete() -- GS_ITEM_DELETE_REQ -- l_cREQ.m_lItemUnique -- " + l_cREQ.m_cItemVerify.m_lUnique + " -- " + Environment.TickCount);
                    Debug.Log("--- Common_Item.cs -- On_Delete() -- GS_ITEM_DELETE_REQ -- l_cREQ.PosType -- " + l_cREQ.m_cItemVerify.m_byPosType + " -- " + Environment.TickCount);
                    Debug.Log("--- Common_Item.cs -- On_Delete() -- GS_ITEM_DELETE_REQ -- l_cREQ.PosItem -- " + l_cREQ.m_cItemVerify.m_shPosItem + " -- " + Environment.TickCount);
                    Debug.Log("--- Common_Item.cs -- On_Delete() -- GS_ITEM_DELETE_REQ -- l_cREQ.m_nItemNum -- " + l_cREQ.m_cItemVerify.m_nNum + " -- " + Environment.TickCount);
                }
            }
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "WASTEBASKET", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
    }

    public static Plugin_Item.GameItem Get_Item_Temp(long a_lItemUnique, int a_nItemNum, short a_shItemRank)
    {
        // Builds a detached item that is stored nowhere. Its m_lID is long.MinValue, so it differs
        // from the 0 that Get_EmptySlot_ItemIndex treats as an empty slot. Returns null when the
        // unique has no template.
        Item_Total_Info l_cInfo = Item_Total_Manager.Get_Instance().Get_Value(a_lItemUnique);
        if (l_cInfo != null)
        {
            Plugin_Item.GameItem l_cItem = new Plugin_Item.GameItem();
            l_cItem.m_lID = long.MinValue;
            l_cItem.m_lUnique = a_lItemUnique;
            l_cItem.m_nNum = a_nItemNum;
            l_cItem.m_shRank = a_shItemRank;
            return l_cItem;
        }

        return null;
    }

    public static void Show_Item_Use_Dlg(Plugin_Item.GameItem a_cItem)
    {
        // Opens the item-use dialog in cash-slot mode; CHANGE_QUALIFICATION_LEVEL uses this when
        // no index has been chosen yet.
        Item_Use_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_USE_DLG) as Item_Use_Dlg;
        dlg.Set_Item(a_cItem, Item_Use_Dlg.TYPE.SLOT_CASH);
    }

    /// <summary>
    /// 아이템 판매시 돈
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static long Get_Item_Sell_Price(Plugin_Item.GameItem a_cItem)
    {
        // The price is looked up from two ranks: the template rank held in Item_Total_Manager and
        // the instance's own m_shRank.
        int rank = Item_Total_Manager.Get_Instance().Get_Rank( a_cItem.m_lUnique );
        return NrTSingleton<NrTable_Item_Sell_Manager>.Instance.Get_Price( rank, a_cItem.m_shRank );
    }

    public static string Get_Item_Sell_Price_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Item_Sell_Price(a_cItem));
    }

    /// <summary>
    /// 아이템 판매시 돈
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="_nSellPrice"></param>
    /// <returns></returns>
    public static void Send_Item_Sell(Plugin_Item.GameItem a_cItem)
    {
        if (a_cItem == null)
            return;

        // The price computed here travels in the request together with the item's identity.
        GS_ITEM_SELL_REQ l_cREQ = new GS_ITEM_SELL_REQ();
        l_cREQ.m_lPrice = Get_Item_Sell_Price(a_cItem);
        l_cREQ.m_cItemVerify.Set_Item(a_cItem);
        SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_SELL_REQ, l_cREQ);

        {
            if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
            {
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SELL_REQ -- m_lGeneralID -- " + l_cREQ.m_cItemVerify.m_lGeneralID + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SELL_REQ -- m_lUnique -- " + l_cREQ.m_cItemVerify.m_lUnique + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SELL_REQ -- m_byPosType -- " + l_cREQ.m_cItemVerify.m_byPosType + " -- " + Environment.TickCount);
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SELL_REQ -- m_shPosItem -- " + l_cREQ.m_cItemVerify.m_shPosItem + " -- " + Environment.TickCount);
            }
        }
    }

    /// <summary>
    /// 아이템 판매시 돈
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="_nSellPrice"></param>
    /// <returns></returns>
    public static void Send_Item_Sell_Money()
    {
        // The request is sent as freshly constructed, so the logged m_lPrice is whatever value its
        // construction leaves.
        GS_ITEM_SELL_MONEY_REQ l_cREQ = new GS_ITEM_SELL_MONEY_REQ();
        SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_SELL_MONEY_REQ, l_cREQ);
    
        {
            if (NrDebugInspector.IsAuthLevel((ushort)DevelopInspectorAuthLevel.SHOW_ITEM_PACKET))
            {
                Debug.Log("--- Common_Item.cs -- GS_ITEM_SELL_MONEY_REQ -- m_lPrice -- " + l_cREQ.m_lPrice + " -- " + Environment.TickCount);
            }
        }
    }


    /// <summary>
    /// 아이템 선택창 보기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_eType"></param>
    public static void Show_Item_Select(Plugin_Item.GameItem a_cItem, Plugin_Item.GameItem a_cItemCompare, Item_Select_Dlg.E_TYPE a_eType, long a_lGeneralID)
    {
        // With both items, a twin layout shows a_cItem in the main dialog and a_cItemCompare in a
        // child linked back through twinFormID. With only one, a single dialog shows whichever is
        // non-null, and with neither it receives null. Both layouts centre the dialog and show the
        // dark background.
        if (a_cItem != null && a_cItemCompare != null)
        {
            {
                Item_Select_Dlg l_cDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_SELECT_DLG_TWIN) as Item_Select_Dlg;
                l_cDlg.Set_Item(a_eType, a_cItem, a_lGeneralID);

                Item_Select_Dlg l_cChildDlg = l_cDlg.SetChildForm(G_ID.ITEM_SELECT_DLG) as Item_Select_Dlg;
                l_cChildDlg.InteractivePanel.twinFormID = (G_ID)l_cDlg.WindowID;
                l_cChildDlg.Set_Item(a_eType, a_cItemCompare, a_lGeneralID);

                l_cDlg.SetScreenCenter();

                l_cDlg.ShowBlackBG();
            }
        }
        else
        {
            Item_Select_Dlg l_cDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_SELECT_DLG) as Item_Select_Dlg;
            l_cDlg.Set_Item(a_eType, a_cItem != null ? a_cItem : a_cItemCompare, a_lGeneralID);

            l_cDlg.SetScreenCenter();

            l_cDlg.ShowBlackBG();
        }
    }

    /// <summary>
    /// 아이템 선택창 보기.
    /// </summary>
    /// <param name="a_cItem"></param>
    public static void Show_Item_Select(Plugin_Item.GameItem a_cItem)
    {
        // Defaults to the sell type with no comparison item.
        Show_Item_Select(a_cItem, Item_Select_Dlg.E_TYPE.E_SELL);
    }

    /// <summary>
    /// 아이템 선택창 보기.
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_eType"></param>
    public static void Show_Item_Select(Plugin_Item.GameItem a_cItem, Item_Select_Dlg.E_TYPE a_eType)
    {
        // Passes no comparison item and general 0, so the single-dialog layout is used.
        Show_Item_Select(a_cItem, null, a_eType, 0);
    }

    /// <summary>
    /// 아이템 선택 창 보기
    /// </summary>
    public static void Show_Item_Select_List(Plugin_Item.GameItem a_cItem, Plugin_Item.GameItem[] a_caItemList, long a_lGeneralID, Action<Plugin_Item.GameItem> a_deSelect)
    {
        // The dialog receives the callback and calls it with the chosen item; nothing is sent from
        // here.
        Item_Select_List_Dlg l_cDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_SELECT_LIST_DLG) as Item_Select_List_Dlg;
        l_cDlg.Set_Item(a_cItem, a_caItemList, a_lGeneralID, a_deSelect);
    }

    /// <summary>
    /// 아이템 선택 창 보기
    /// </summary>
    public static void Show_Item_Select_List(Plugin_Item.E_ITEM_EQUIP a_eEquipPos, long a_lGeneralID, Action<Plugin_Item.GameItem> a_deSelect)
    {
        // Passes no current item, so the list shows only the candidates.
        Show_Item_Select_List(null, a_eEquipPos, a_lGeneralID, a_deSelect);
    }


    /// <summary>
    /// 아이템 선택 창 보기
    /// </summary>
    public static void Show_Item_Select_List(Plugin_Item.GameItem a_cItem, Action<Plugin_Item.GameItem> a_deSelect)
    {
        // Uses the item's own equip slot and owning general to build the candidate list.
        Show_Item_Select_List(a_cItem, Plugin_Item.GetEquipmentPos(a_cItem.m_lUnique), a_cItem.m_lGeneralID, a_deSelect);
    }

    /// <summary>
    /// 아이템 선택 창 보기
    /// </summary>
    public static void Show_Item_Select_List(Plugin_Item.GameItem a_cItem, Plugin_Item.E_ITEM_EQUIP a_eEquipPos, long a_lGeneralID, Action<Plugin_Item.GameItem> a_deSelect)
    {
        // Candidates are the items of that slot kind in its row that the general may wear.
        Plugin_Item.GameItem[] l_caItem = Get_Equip_Item_List(a_eEquipPos, a_lGeneralID);

        Show_Item_Select_List(a_cItem, l_caItem, a_lGeneralID, a_deSelect);
    }

    /// <summary>
    /// 아이템 판매 보기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_lPrice"></param>
    /// <param name="a_nItemCount"></param>
    /// <param name="a_deOk"></param>
    public static void Show_Item_Sell(Plugin_Item.GameItem a_cItem, long a_lPrice, int a_nItemCount, Action a_deOk)
    {
        // The dialog receives the price, count and confirm callback; no request is sent here.
        Item_Sell_Dlg l_cDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_SELL_DLG) as Item_Sell_Dlg;
        l_cDlg.Set_Sell_Item(a_cItem, a_lPrice, a_nItemCount, a_deOk);
    }

    /// <summary>
    /// 아이템 판매 보기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_deOk"></param>
    public static void Show_Item_Sell(Plugin_Item.GameItem a_cItem, Action a_deOk)
    {
        // Uses the computed sell price with count 0.
        Show_Item_Sell(a_cItem, Get_Item_Sell_Price(a_cItem), 0, a_deOk);
    }


    /// <summary>
    /// 아이템 옵션 얻기
    /// </summary>
    /// <param name="l_cItem"></param>
    /// <param name="a_nOptionIndex"></param>
    /// <returns></returns>
    public static int Get_Option(Plugin_Item.GameItem a_cItem, int a_nOptionIndex)
    {
        int l_nOption = 0;

        return l_nOption;
    }

    /// <summary>
    /// 아이템 옵션 얻기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <param name="a_nOptionIndex"></param>
    /// <returns></returns>
    public static string Get_Option_Text(int a_nOptionIndex)
    {
        string l_strOption = string.Empty;
        // Only STR, DEX and INT map to interface text; any other option index returns an empty
        // string.
        switch ( ( Plugin_Item.E_ITEM_OPTION )a_nOptionIndex )
        {
            case Plugin_Item.E_ITEM_OPTION.STR:
                l_strOption = NrTSingleton<TableText>.Instance.GetText("Interface", "164");
                break;
            case Plugin_Item.E_ITEM_OPTION.DEX:
                l_strOption = NrTSingleton<TableText>.Instance.GetText("Interface", "165");
                break;
            case Plugin_Item.E_ITEM_OPTION.INT:
                l_strOption = NrTSingleton<TableText>.Instance.GetText("Interface", "166");
                break;
        }

        return l_strOption;
    }

    /// <summary>
    /// 무게 계산
    /// </summary>
    /// <param name="a_lItemUnique"></param>
    /// <returns></returns>
    private static int Get_Weight(long a_lItemUnique, int a_nRank)
    {
        return 0;
    }

    /// <summary>
    /// cmd 얻기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>

    public static int Get_CMD(Plugin_Item.GameItem a_cItem)
    {
        // Passes no bonus to the two-argument form.
        return Get_CMD(a_cItem, 0);
    }

    /// <summary>
    /// cmd 얻기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_CMD(Plugin_Item.GameItem a_cItem, int a_nValue)
    {
        // a_nValue is added to the template value before weighting, and the product is divided by
        // 100 in int, truncating toward zero. Example: template 90, bonus 10 and weight 50 give
        // (100 × 50) / 100 = 50.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_CMD(a_cItem.m_lUnique) + a_nValue;
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_CMD_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_CMD(a_cItem));
    }

    /// <summary>
    /// cmd 얻기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_CMD_Total(Plugin_Item.GameItem a_cItem)
    {
        // Gives the same result as Get_CMD with no bonus.
        return Get_CMD(a_cItem);
    }

    /// <summary>
    /// STR 얻기
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_STR(Plugin_Item.GameItem a_cItem)
    {
        // Uses the same truncating percentage formula as Get_CMD but with no bonus parameter.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_STR(a_cItem.m_lUnique);
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_STR_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_STR(a_cItem));
    }

    /// <summary>
    /// INT
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_INT(Plugin_Item.GameItem a_cItem)
    {
        // Uses the same truncating percentage formula with the template's INT value.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_INT(a_cItem.m_lUnique);
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

	public static int Get_POL(Plugin_Item.GameItem a_cItem)
	{
		// Uses the same truncating percentage formula with the template's POL value.
		int l_nOption = Item_Total_Manager.Get_Instance().Get_POL(a_cItem.m_lUnique);
		int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
		return (l_nOption * l_nWeight) / 100;
	}

	public static string Get_INT_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_INT(a_cItem));
    }

    /// <summary>
    /// 데미지 계산
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_Min_Damage(Plugin_Item.GameItem a_cItem)
    {
        return 0;
    }

    public static int Get_Min_Damage(Plugin_Item.GameItem a_cItem, int a_nValue)
    {
        // The bonus is added to the template minimum damage before the same truncating weight
        // formula.
        int l_nOption =  Item_Total_Manager.Get_Instance().Get_Min_Damage(a_cItem.m_lUnique) + a_nValue;
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Min_Damage_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Min_Damage(a_cItem));
    }

    /// <summary>
    /// 데미지 계산
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_Max_Damage(Plugin_Item.GameItem a_cItem)
    {
        return 0;
    }

    public static int Get_Max_Damage(Plugin_Item.GameItem a_cItem, int a_nValue)
    {
        // The bonus is added to the template maximum damage before the same truncating weight
        // formula.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_Max_Damage(a_cItem.m_lUnique) + a_nValue;
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Max_Damage_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Max_Damage(a_cItem));
    }

    /// <summary>
    /// 방어력 계산
    /// </summary>
    /// <param name="l_cItem"></param>
    /// <returns></returns>
    public static int Get_Defense(Plugin_Item.GameItem a_cItem)
    {
        return 0;
    }

    public static int Get_Defense(Plugin_Item.GameItem a_cItem, int a_nValue)
    {
		// The bonus is added to the template defense before weighting, as in Get_CMD.
		int l_nOption = Item_Total_Manager.Get_Instance().Get_Defense(a_cItem.m_lUnique) + a_nValue;
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Defense_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Defense(a_cItem));
    }

    /// <summary>
    /// 매직 방어력 계산
    /// </summary>
    /// <param name="l_cItem"></param>
    /// <returns></returns>
    public static int Get_Magic_Defense(Plugin_Item.GameItem a_cItem)
    {
        return 0;
    }

    public static int Get_Magic_Defense(Plugin_Item.GameItem a_cItem, int a_nValue)
    {
        // Armor, accessory and treasure items return the raw template value, ignoring both the
        // rank weight and a_nValue. For other items the bonus is added to the weight, not to the
        // value as in Get_Defense. Example: value 40, weight 50 and bonus 10 give (40 × 60) / 100
        // = 24.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_Magic_Defense(a_cItem.m_lUnique);

        // 마법 방어력의 경우 방어구, 장식구, 보물에만 붙도록 처리.

        if ((Plugin_Item.Is_Armor(a_cItem.m_lUnique)) ||
            (Plugin_Item.Is_Accessory(a_cItem.m_lUnique)) ||
            (Plugin_Item.Is_Treasure(a_cItem.m_lUnique)))
        {
            return l_nOption;
        }

        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank) + a_nValue;
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Magic_Defense_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Magic_Defense(a_cItem));
    }

    /// <summary>
    /// 크리티컬
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_Critical(Plugin_Item.GameItem a_cItem)
    {
        // Uses the same truncating percentage formula with the template's critical value.
        int l_nOption = Item_Total_Manager.Get_Instance().Get_Critical(a_cItem.m_lUnique);
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank);
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Critical_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Critical(a_cItem));
    }

    /// <summary>
    /// 이동속도
    /// </summary>
    /// <param name="a_cItem"></param>
    /// <returns></returns>
    public static int Get_Move_Speed(Plugin_Item.GameItem a_cItem)
    {
        int l_nOption = Item_Total_Manager.Get_Instance().Get_Move_Speed(a_cItem.m_lUnique);
        // The weight is multiplied by 100 before the usual division by 100, so the result is value
        // times weight with no percentage scaling. Example: value 3 and weight 2 give (3 × 200) /
        // 100 = 6.
        int l_nWeight = Get_Weight(a_cItem.m_lUnique, a_cItem.m_shRank) * 100;
        return (l_nOption * l_nWeight) / 100;
    }

    public static string Get_Move_Speed_String(Plugin_Item.GameItem a_cItem)
    {
        return Plugin_Common.Number_Format(Get_Move_Speed(a_cItem));
    }


    /// <summary>
    /// 아이템 적성 계산
    /// </summary>
    /// <param name="l_cItem"></param>
    /// <returns></returns>
    public static int GetItemScore(Plugin_Item.GameItem l_cItem)
    {
        // Higher scores are better. The score is 100 minus the instance rank, plus 10000 for a
        // unique of 0, or otherwise plus 1000 minus ten times the template's minimum use level.
        // Example: rank 2 with minimum level 30 gives 98 + 700 = 798. A unique with no template
        // logs a warning and keeps only the rank part.
        int Score = 0;

        if (null == l_cItem)
            return 0;

        Score += (100 - l_cItem.m_shRank);

        if (l_cItem.m_lUnique == 0)
        {
            Score += 10000;
        }
        else
        {
            Item_Total_Info l_cItemInfo = Item_Total_Manager.Get_Instance().Get_Value(l_cItem.m_lUnique);
            if (null != l_cItemInfo)
            {
                Score += 1000 - (l_cItemInfo.m_nUseMinLevel * 10);
            }
            else
            {
                TsLog.LogWarning("KKIComment2012/5/8/ : GetItemScore{0} ", l_cItem.m_lID);
            }
        }

        return Score;
    }



    /// <summary>
    /// 등급으로 비교하고 등급이 같으면 레벨로 비교한다
    /// </summary>
    /// <param name="srcItem"></param>
    /// <param name="compareItem"></param>
    /// <returns></returns>
    public static int Item_Sorting(Plugin_Item.GameItem compareItem0, Plugin_Item.GameItem compareItem1, bool gradeDesc = true)
    {
        // Orders by template rank ascending. gradeDesc affects only the level tie-break: true
        // compares item 0 with item 1, putting lower levels first, and false reverses it. Rank
        // order stays ascending either way.
        int grade0 = Item_Total_Manager.Get_Instance().Get_Rank(compareItem0.m_lUnique);
        int grade1 = Item_Total_Manager.Get_Instance().Get_Rank(compareItem1.m_lUnique);
        int ret = 0;

        ret = grade0.CompareTo(grade1);

        // 등급같으면
        if (ret == 0)
        {
            if (gradeDesc)
                ret = compareItem0.m_nLevel.CompareTo(compareItem1.m_nLevel);
            else
                ret = compareItem1.m_nLevel.CompareTo(compareItem0.m_nLevel);
        }

        return ret;
    }

    public static Plugin_Item.GameItem[] GetGradeItems(byte posType, int grade)
    {
        // Keeps items whose template rank equals grade exactly, in slot order.
        List<Plugin_Item.GameItem> items = new List<Plugin_Item.GameItem>();
        for (short i = 0; i < 700; ++i)
        {
            Plugin_Item.GameItem item = GetItem(posType, i);
            if (item != null && grade == Item_Total_Manager.Get_Instance().Get_Rank(item.m_lUnique))
                items.Add(item);
        }

        return items.ToArray();
    }

    public static Plugin_Item.GameItem[] GetGradeBelowItems(byte posType, int grade)
    {
        // Keeps ranks equal to or below grade. Example: grade 3 keeps ranks 3, 2, 1 and anything
        // lower.
        List<Plugin_Item.GameItem> items = new List<Plugin_Item.GameItem>();
        for (short i = 0; i < 700; ++i)
        {
            Plugin_Item.GameItem item = GetItem(posType, i);
            if (item != null && grade >= Item_Total_Manager.Get_Instance().Get_Rank(item.m_lUnique))
                items.Add(item);
        }

        return items.ToArray();
    }

    public static Plugin_Item.GameItem[] GetGradeItems(Plugin_Item.E_ITEM_EQUIP equip, int grade)
    {
        // Adds the equip-slot filter to the exact rank test, within the row the slot maps to.
        List<Plugin_Item.GameItem> items = new List<Plugin_Item.GameItem>();
        byte posType = Plugin_Item.GetPosType(equip);
        for (short i = 0; i < 700; ++i)
        {
            Plugin_Item.GameItem item = GetItem(posType, i);
            if (item != null
                    && grade == Item_Total_Manager.Get_Instance().Get_Rank(item.m_lUnique)
                    && Plugin_Item.GetEquipmentPos(item.m_lUnique) == equip)
                items.Add(item);
        }

        return items.ToArray();
    }

    public static Plugin_Item.GameItem[] GetGradeItems(Plugin_Item.E_ITEM_EQUIP equip, int grade, string weaponType)
    {
        // Adds an ordinal weapon type match to the rank and slot tests.
        List<Plugin_Item.GameItem> items = new List<Plugin_Item.GameItem>();
        byte posType = Plugin_Item.GetPosType(equip);
        for (short i = 0; i < 700; ++i)
        {
            Plugin_Item.GameItem item = GetItem(posType, i);
            if (item != null
                    && grade == Item_Total_Manager.Get_Instance().Get_Rank(item.m_lUnique)
                    && Plugin_Item.GetEquipmentPos(item.m_lUnique) == equip
                    && Plugin_Item.Get_Weapon_Type(item.m_lUnique) == weaponType)
                items.Add(item);
        }

        return items.ToArray();
    }

    public static string GetItemInfo(Plugin_Item.GameItem item)
    {
        // Builds tooltip text. Each of the five option slots that has a buff contributes PARAM1
        // scaled by the reinforce rate for that slot and by the template's BuffOptions percentage,
        // and options sharing a buff function are summed. The text then lists each summed line, a
        // notice for items that cannot be upgraded or enhanced, a blank line, a heading and the
        // template's tooltip text.
        Item_Total_Info itemCSV = Item_Total_Manager.Get_Instance().Get_Value(item.m_lUnique);
        var optionList = new List<Plugin_Item.ItmeOptionInfo>();

        for (int i = 0; i < 5; ++i)
        {
            BUFF_DETAIL detaildData = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(item.m_Option[i].m_BuffUnique);
            if (detaildData != null)
            {
                float increaseRate = Item_Rank_Manager.Get_Instance().Get_Item_Reinforce_Rate(item.m_lUnique, i, item.m_Reinforce);

                // BuffOptions is a percentage, and a missing entry counts as 1. Example: 50 halves
                // the rate, so PARAM1 200 at reinforce rate 1.5 contributes 200 × 0.75 = 150.
                float sRate = i < itemCSV.BuffOptions.Length ? itemCSV.BuffOptions[i] / 100f : 1;
                increaseRate *= sRate;

                // 동일 Buff Function이 있으면 더하고 없으면 추가해준다.
                bool matched = false;
                // New entries are added only when nothing matched, so the list holds at most one
                // entry per function and this loop adds to at most one of them.
                for (int j = 0; j < optionList.Count; ++j)
                {
                    if (optionList[j].function == detaildData.Functions)
                    {
                        optionList[j].value += (detaildData.PARAM1 * increaseRate);
                        matched = true;
                    }
                }

                if (!matched)
                {
                    Plugin_Item.ItmeOptionInfo optionInfo = new Plugin_Item.ItmeOptionInfo();
                    optionInfo.function = detaildData.Functions;
                    optionInfo.value = (detaildData.PARAM1 * increaseRate);
                    optionList.Add(optionInfo);
                }
            }
        }

        StringBuilder sb = new StringBuilder();
        sb.AppendLine(NrTSingleton<TableText>.Instance.GetTextByInterface("241"));


        for (int i = 0; i < optionList.Count; ++i)
        {
            BUFF_KIND buffKind = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(optionList[i].function);
            if (buffKind != null)
            {
                string buffInfo = string.Empty;
                // Non-percent buffs, IsPercent 0, are divided by 100 before display. The {0:#.#}
                // format shows at most one decimal and no leading zero: 0.5 shows as .5 and 0 as
                // an empty string.
                float increaseRateValue = buffKind.IsPercent == 0 ? optionList[i].value / 100 : optionList[i].value;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buffInfo, new object[]{
															NrTSingleton<TableText>.Instance.GetTextByMagic(buffKind.Magic_Text_Lang),
                                                                 "Value",string.Format("{0:#.#}",increaseRateValue) });

                sb.AppendLine(buffInfo);
            }
        }

        if (!Item_Total_Manager.Get_Instance().Is_UpGrade(item.m_lUnique))
        {
            sb.AppendLine(NrTSingleton<TableText>.Instance.GetTextByInterface("2381"));
        }
        if (!Item_Total_Manager.Get_Instance().Is_Enhance(item.m_lUnique))
        {
            sb.AppendLine(NrTSingleton<TableText>.Instance.GetTextByInterface("2382"));
        }
        sb.AppendLine();
        sb.AppendLine(NrTSingleton<TableText>.Instance.GetTextByInterface("243"));

        sb.Append(NrTSingleton<TableText>.Instance.GetText(itemCSV.m_nTT_LangType, itemCSV.m_strTT_LangIndex));

        return sb.ToString();
    }

    /// <summary>
    /// Uses the same merge as GetItemInfo, but with the given reinforce level instead of the item's
    /// and without the BuffOptions percentage, so values can differ from the tooltip at the same
    /// level.
    /// </summary>
    public static List<Plugin_Item.ItmeOptionInfo> GetItemInfoList(Plugin_Item.GameItem item, Int16 reinforce)
    {
        List<Plugin_Item.ItmeOptionInfo> optionList = new List<Plugin_Item.ItmeOptionInfo>();

        for (int i = 0; i < 5; ++i)
        {
            BUFF_DETAIL detaildData = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(item.m_Option[i].m_BuffUnique);
            if (detaildData == null)
            {
                continue;
            }

            bool matched = false;
            float increaseRate = Item_Rank_Manager.Get_Instance().Get_Item_Reinforce_Rate(item.m_lUnique, i, reinforce);

            // 동일 Buff Function이 있으면 더하고 없으면 추가해준다.
            for (int j = 0; j < optionList.Count; ++j)
            {
                if (optionList[j].function == detaildData.Functions)
                {
                    optionList[j].value += (detaildData.PARAM1 * increaseRate);
                    matched = true;
                }
            }

            if (!matched)
            {
                Plugin_Item.ItmeOptionInfo optionInfo = new Plugin_Item.ItmeOptionInfo();
                optionInfo.function = detaildData.Functions;
                optionInfo.value = (detaildData.PARAM1 * increaseRate);
                optionList.Add(optionInfo);
            }
        }
		return optionList;
	}

    /// <summary>
    /// Max-level items report a full bar. Otherwise progress is experience since the current
    /// level's threshold over the span to the next level, with level 1 starting from 0, and is
    /// capped at 1. Example: thresholds 1000 and 1500 with m_lExp 1200 give 200 / 500 = 0.4.
    /// </summary>
    public static float GetItemExpProgressBarValue(Plugin_Item.GameItem item)
    {
        if (item.m_nLevel == Item_Total_Manager.Get_Instance().GetItemMaxLevel(item.m_lUnique))
        {
            return 1f;
        }

        long qualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(item.m_lUnique);
        long currentExp = 0;
        if (item.m_nLevel != 1)
        {
            currentExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualityLevel, item.m_shRank, item.m_nLevel);
        }
        long nextExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualityLevel, item.m_shRank, item.m_nLevel + 1);

        return System.Math.Min(1f, (float)(item.m_lExp - currentExp) / (float)(nextExp - currentExp));
    }

    /// <summary>
    /// Shows the same two numbers as the progress bar: experience gained since the current level
    /// and the span to the next. Max-level items get a fixed text instead.
    /// </summary>
    public static string GetItemExpString(Plugin_Item.GameItem item)
    {
        if (item.m_nLevel == Item_Total_Manager.Get_Instance().GetItemMaxLevel(item.m_lUnique))
        {
            return NrTSingleton<TableText>.Instance.GetTextByInterface("994");
        }


        string itemExp = string.Empty;
        long qualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(item.m_lUnique);
        long currentExp = 0;
        if (item.m_nLevel != 1)
        {
            currentExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualityLevel, item.m_shRank, item.m_nLevel);
        }
        long nextExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualityLevel, item.m_shRank, item.m_nLevel + 1);
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemExp, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("270"),
                                                                    "setsolnum", Plugin_Common.Number_Format(item.m_lExp-currentExp),
                                                                    "maxsolnum", Plugin_Common.Number_Format(nextExp-currentExp)});

        return itemExp;
    }

    /** 
		아이템 functionID에 의해서 해당하는 기능을 자동사용(유료 아이템에 해당됨)
	*/
    public static void Item_UseByFunc(int funcID, long itemKind, int itemNum, long targetId, long targetValue)
    {
        // Locally it checks only that the first stack of itemKind holds at least one item and has
        // not expired. The function, count and target values go into the notify packet exactly as
        // given.
        Plugin_Item.GameItem item = Common_Item.GetItem(itemKind);
        if (item == null || item.m_nNum < 1)
            return;

        if (item.Is_End_Time())
            return;

        GS_ITEM_FUNC_ITEM_USE_NFY packet = new GS_ITEM_FUNC_ITEM_USE_NFY();
        packet.funcID = funcID;
        packet.itemKind = itemKind;
        packet.itemNum = itemNum;
        packet.targetID = targetId;
        packet.targetValue = targetValue;
        SendPacket.GetInstance().SendObject(ePACKET_ID.CG_ITEM_FUNC_ITEM_USE_NFY, packet);
    }


    /// <summary>
    /// 조각 아이템의 완성 가능 여부
    /// </summary>
    /// <returns>사용 가능하면 true 사용불가면 false</returns>
	public static bool IsItemPieceMakePossbile()
	{
        // For each occupied piece slot, compares GetItemNum, the count of the first stack of that
        // unique in its own row, against the completion requirement; the first one that reaches it
        // returns true. Example: 7 held with 5 needed returns true. No pieces means false.
        Plugin_Item.GameItem[] items = Common_Item.GetItems((byte)Plugin_Item.E_ITEM_POSTYPE.ITEM_PIECE_SLOT, true);

        for (short i = 0; i < items.Length; ++i)
        {
            int count = Common_Item.GetItemNum(items[i].m_lUnique);
            int nedCnt = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(items[i].m_lUnique);

            if (count >= nedCnt)
            {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// Layout of the five grade stars: size is both width and height, gap is the horizontal step,
    /// and offset is the first star's local position. Example: offset x 4 with gap 12 places star 3
    /// at x 40.
    /// </summary>
    public struct GradeInfo
    {
        public int size;
        public int gap;
        public Vector3 offset;
    }

    /// <summary>
    /// Each widget argument is optional and handled separately. The icon uses the recruit texture
    /// for SUPPLY_RECRUIT items, the completed general's portrait for general pieces and the normal
    /// texture otherwise, plus the count text. Pieces show a marker, and supply items with a
    /// positive content language index show a coloured tag. Piece items get five star children
    /// named pieceGradeImage_0 to 4, reused by name, while other items hide stars left from earlier
    /// use of the same icon.
    /// </summary>
    public static void SetItemView(long itemUnique, long itemNum, ItemTexture IT_Item, DrawTexture DT_Piece, DrawTexture DT_Tag, Label LB_Tag, GradeInfo gradeInfo)
    {
        Item_Total_Manager item_info = Item_Total_Manager.Get_Instance();
        if (IT_Item != null)
        {
            //무장 조각 아이템일시
            if (Item_Total_Manager.Get_Instance().Get_Function(itemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
            {
                //아이템 설정
                IT_Item.SetTexture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(itemUnique));
            }
            //장수 조각 아이템 
            else if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
            {
                //아이템 설정
                long itemCompleteUnique = item_info.Get_Complete_Unique(itemUnique);
                IT_Item.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)itemCompleteUnique, eCHAR_IMG_TYPE.SLOT));
            }
            else
            {
                //아이템 설정
                IT_Item.SetTexture(item_info.Get_Item_Texture(itemUnique));
            }

            //아이템 갯수
            IT_Item.SetText(string.Empty, itemNum.ToString(), 16);

            IT_Item.Visible = true;
        }

        //조각아이템 또는 장수조각 마크 표시
        if (DT_Piece != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE || 
                Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.PIECE)
            {
                DT_Piece.Visible = true;
            }
            else
            {
                DT_Piece.Visible = false;
            }
        }

        //태그: 특정 조건 아이템만 태그 표시 - 스탯 초기화 아이템 or 이름 변경 아이템
        if (DT_Tag != null && LB_Tag != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.SUPPLY)
            {
                // The content index is parsed with int.Parse, so it must be numeric text; anything
                // else throws FormatException.
                if (int.Parse(item_info.GetItemContantLangIdx(itemUnique)) > 0)
                {
                    string sText = NrTSingleton<TableText>.Instance.GetText(item_info.GetItemContantLangType(itemUnique), item_info.GetItemContantLangIdx(itemUnique));
                    sText = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), sText);
                    LB_Tag.SetText(sText);
                    DT_Tag.Visible = true;
                    LB_Tag.Visible = true;
                }
                else
                {
                    DT_Tag.Visible = false;
                    LB_Tag.Visible = false;
                }
            }
            else
            {
                DT_Tag.Visible = false;
                LB_Tag.Visible = false;
            }
        }

        StringBuilder strGradeImage = new StringBuilder(32);
        strGradeImage.Length = 0;

        if (IT_Item != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE || 
                Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.PIECE)
            {
                //무장 조각 용도이기 때문에 연결된 무장의 FunctionID 값은 동일하므로 그냥 사용
                long itemCompleteUnique = item_info.Get_Complete_Unique(itemUnique);
                // General pieces take the completion grade, which Plugin_Item.GetGeneralStar reads
                // per star position. Item pieces take the rank of the completed item, and the
                // first that many stars are lit. Example: rank 3 lights stars 0 to 2 and shows the
                // empty star at 3 and 4.
                int iGrade = 0;

                // 정보에 넣을때는 현재 무장의 별갯수 15555 이렇게 넣어준다.
                if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
                    iGrade = Item_Total_Manager.Get_Instance().GetItemCompleteGrade(itemUnique);
                // 정보에 넣을때는  텍스쳐 아이템번호 11000 같은 방식으로 넣어준다.
                else
                    iGrade = Item_Total_Manager.Get_Instance().Get_Rank(itemCompleteUnique);

                UIBaseInfoLoder baseLoader = null;
                for (int j = 0; j < 5; ++j)
                {
                    // 아이템 별등급이미지 이름 설정
                    strGradeImage.Length = 0;
                    strGradeImage.AppendFormat("pieceGradeImage_{0}", j);

                    // 기본 변수 
                    GameObject totalGameObject = null;
                    DrawTexture pieceGradeTexture = null;

                    // IT_Item의 자식오브젝트에 별등급이미지가 이미 있으면 그대로 쓰고 없으면 만든다.
                    Transform findedTransform = IT_Item.gameObject.transform.FindChild(strGradeImage.ToString());
                    if (findedTransform != null)
                    {
                        totalGameObject = findedTransform.gameObject;
                    }
                    else
                    {
                        totalGameObject = new GameObject(strGradeImage.ToString());
                    }

                    totalGameObject.SetActive(true);
                    pieceGradeTexture = totalGameObject.GetComponent<DrawTexture>();
                    // DrawTexture 로 설정함

                    // 없으면 추가한다.
                    if (pieceGradeTexture == null)
                    {
                        pieceGradeTexture = totalGameObject.AddComponent<DrawTexture>();
                    }

                    pieceGradeTexture.SetUseBoxCollider(false);
                    // 마우스 클릭에 걸림돌이 되지 않게 레이어 설정
                    pieceGradeTexture.gameObject.layer = GUICamera.UILayer;
                    // Size is set explicitly from gradeInfo just below, which is why automatic
                    // resizing is turned off here.
                    pieceGradeTexture.autoResize = false;

                    if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
                    {
                        baseLoader = Plugin_Item.GetGeneralStar(j, iGrade);
                    }
                    else
                    {
                        // 1. 등급미만의 별의 경우 별이미지로 표시
                        if (j < iGrade)
                        {

                            baseLoader = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star");
                        }
                        // 2. 별등급보다 높으면 별없는그림으로 표시
                        else
                        {
                            baseLoader = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG");
                        }
                    }

                    pieceGradeTexture.SetTexture(baseLoader);

                    pieceGradeTexture.width = gradeInfo.size;
                    pieceGradeTexture.height = gradeInfo.size;

                    // 간격 조정
                    Vector3 newPieceGradePosition = new Vector3(gradeInfo.offset.x + (j * gradeInfo.gap), gradeInfo.offset.y, gradeInfo.offset.z);

                    pieceGradeTexture.SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_LEFT);
                    // Parenting runs on every call, which also attaches newly created stars. Local
                    // position and unit scale are set after it, so the layout is relative to the
                    // icon.
                    pieceGradeTexture.gameObject.transform.parent = IT_Item.gameObject.transform;
                    pieceGradeTexture.gameObject.transform.localPosition = newPieceGradePosition;
                    pieceGradeTexture.gameObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                // 일반아이템일 경우에는 5번을 돌면서 해당 별들이 이전에 표시되었엇다면 숨겨질수 있도록 한다.
                for (int j = 0; j < 5; ++j)
                {
                    // 아이템 별등급이미지 이름 설정
                    strGradeImage.Length = 0;
                    strGradeImage.AppendFormat("pieceGradeImage_{0}", j);

                    // IT_Item의 자식오브젝트에 별등급이미지가 있으면 숨긴다.
                    Transform findedTransform = IT_Item.gameObject.transform.FindChild(strGradeImage.ToString());
                    // Only stars that exist are hidden; an icon that never showed a piece has
                    // none, and nothing is created for it.
                    if (findedTransform != null)
                    {
                        findedTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same logic as the overload above for a different widget set: Item_Slot, UISprite and UILabel
    /// are shown and hidden with SetActive, the icon uses a sprite name for ordinary items, and the
    /// count goes into the bottom text with the top text cleared. The grade stars are still
    /// DrawTexture children placed the same way.
    /// </summary>
    public static void SetItemView(long itemUnique, long itemNum, Item_Slot IT_Item, UISprite DT_Piece, UISprite DT_Tag, UILabel LB_Tag, GradeInfo gradeInfo)
    {
        Item_Total_Manager item_info = Item_Total_Manager.Get_Instance();
        if (IT_Item != null)
        {
            //무장 조각 아이템일시
            if (Item_Total_Manager.Get_Instance().Get_Function(itemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
            {
                //아이템 설정
                IT_Item.Set_Texture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(itemUnique));
            }
            //장수 조각 아이템 
            else if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
            {
                //아이템 설정
                long itemCompleteUnique = item_info.Get_Complete_Unique(itemUnique);
                IT_Item.Set_Texture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)itemCompleteUnique, eCHAR_IMG_TYPE.SLOT));
            }
            else
            {
                //아이템 설정
                IT_Item.Set_ItemSprite(item_info.Get_Item_SpriteName(itemUnique));
            }

            //아이템 갯수
            IT_Item.SetTopText(string.Empty, 16);
            IT_Item.SetDownText(itemNum.ToString(), 16);

            IT_Item.gameObject.SetActive(true);

        }

        //조각아이템 또는 장수조각 마크 표시
        if (DT_Piece != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE ||
                Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.PIECE)
            {
                DT_Piece.gameObject.SetActive(true);
            }
            else
            {
                DT_Piece.gameObject.SetActive(false);
            }
        }

        //태그: 특정 조건 아이템만 태그 표시 - 스탯 초기화 아이템 or 이름 변경 아이템
        if (DT_Tag != null && LB_Tag != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.SUPPLY)
            {
                // Same numeric requirement as above: int.Parse throws FormatException on
                // non-numeric index text.
                if (int.Parse(item_info.GetItemContantLangIdx(itemUnique)) > 0)
                {
                    string sText = NrTSingleton<TableText>.Instance.GetText(item_info.GetItemContantLangType(itemUnique), item_info.GetItemContantLangIdx(itemUnique));
                    sText = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), sText);
                    LB_Tag.text = sText;
                    DT_Tag.gameObject.SetActive(true);
                    LB_Tag.gameObject.SetActive(true);
                }
                else
                {
                    DT_Tag.gameObject.SetActive(false);
                    LB_Tag.gameObject.SetActive(false);
                }
            }
            else
            {
                DT_Tag.gameObject.SetActive(false);
                LB_Tag.gameObject.SetActive(false);
            }
        }

        StringBuilder strGradeImage = new StringBuilder(32);
        strGradeImage.Length = 0;

        if (IT_Item != null)
        {
            if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE ||
                Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.PIECE)
            {
                //무장 조각 용도이기 때문에 연결된 무장의 FunctionID 값은 동일하므로 그냥 사용
                long itemCompleteUnique = item_info.Get_Complete_Unique(itemUnique);
                int iGrade = 0;

                // 정보에 넣을때는 현재 무장의 별갯수 15555 이렇게 넣어준다.
                if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
                    iGrade = Item_Total_Manager.Get_Instance().GetItemCompleteGrade(itemUnique);
                // 정보에 넣을때는  텍스쳐 아이템번호 11000 같은 방식으로 넣어준다.
                else
                    iGrade = Item_Total_Manager.Get_Instance().Get_Rank(itemCompleteUnique);

                UIBaseInfoLoder baseLoader = null;
                for (int j = 0; j < 5; ++j)
                {
                    // 아이템 별등급이미지 이름 설정
                    strGradeImage.Length = 0;
                    strGradeImage.AppendFormat("pieceGradeImage_{0}", j);

                    // 기본 변수 
                    GameObject totalGameObject = null;
                    DrawTexture pieceGradeTexture = null;

                    // IT_Item의 자식오브젝트에 별등급이미지가 이미 있으면 그대로 쓰고 없으면 만든다.
                    Transform findedTransform = IT_Item.gameObject.transform.FindChild(strGradeImage.ToString());
                    // Same reuse by name as above, so a recycled slot keeps at most five star
                    // children.
                    if (findedTransform != null)
                    {
                        totalGameObject = findedTransform.gameObject;
                    }
                    else
                    {
                        totalGameObject = new GameObject(strGradeImage.ToString());
                    }

                    totalGameObject.SetActive(true);
                    pieceGradeTexture = totalGameObject.GetComponent<DrawTexture>();
                    // DrawTexture 로 설정함

                    // 없으면 추가한다.
                    if (pieceGradeTexture == null)
                    {
                        pieceGradeTexture = totalGameObject.AddComponent<DrawTexture>();
                    }

                    pieceGradeTexture.SetUseBoxCollider(false);
                    // 마우스 클릭에 걸림돌이 되지 않게 레이어 설정
                    pieceGradeTexture.gameObject.layer = GUICamera.UILayer;
                    pieceGradeTexture.autoResize = false;

                    if (Plugin_Item.Get_Item_Area(itemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
                    {
                        baseLoader = Plugin_Item.GetGeneralStar(j, iGrade);
                    }
                    else
                    {
                        // 1. 등급미만의 별의 경우 별이미지로 표시
                        if (j < iGrade)
                        {

                            baseLoader = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star");
                        }
                        // 2. 별등급보다 높으면 별없는그림으로 표시
                        else
                        {
                            baseLoader = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG");
                        }
                    }

                    pieceGradeTexture.SetTexture(baseLoader);

                    pieceGradeTexture.width = gradeInfo.size;
                    pieceGradeTexture.height = gradeInfo.size;

                    // 간격 조정
                    Vector3 newPieceGradePosition = new Vector3(gradeInfo.offset.x + (j * gradeInfo.gap), gradeInfo.offset.y, gradeInfo.offset.z);

                    pieceGradeTexture.SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_LEFT);
                    pieceGradeTexture.gameObject.transform.parent = IT_Item.gameObject.transform;
                    pieceGradeTexture.gameObject.transform.localPosition = newPieceGradePosition;
                    pieceGradeTexture.gameObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                // 일반아이템일 경우에는 5번을 돌면서 해당 별들이 이전에 표시되었엇다면 숨겨질수 있도록 한다.
                for (int j = 0; j < 5; ++j)
                {
                    // 아이템 별등급이미지 이름 설정
                    strGradeImage.Length = 0;
                    strGradeImage.AppendFormat("pieceGradeImage_{0}", j);

                    // IT_Item의 자식오브젝트에 별등급이미지가 있으면 숨긴다.
                    Transform findedTransform = IT_Item.gameObject.transform.FindChild(strGradeImage.ToString());
                    if (findedTransform != null)
                    {
                        findedTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums the five option buffs. Flat STR, DEX, INT and CON go to attack, defense, magic attack
    /// and magic defense. Their percent forms are in ten-thousandths and become multipliers on
    /// those totals. Any other function is scaled by its battle-power rate, after division by 100
    /// when the rate manager marks it as percent. A null item returns 0 because every total stays
    /// zero.
    /// </summary>
    public static float GetItemCombatPower(Plugin_Item.GameItem item)
    {
        float attack = 0f;
        float defense = 0f;
        float magic_attack = 0f;
        float magic_defense = 0f;

        float atk_rate = 0f;
        float def_rate = 0f;
        float magic_atk_rate = 0f;
        float magic_def_rate = 0f;

        float other = 0f;

        if (item != null)
        {
            for (int i = 0; i < 5; i++)
            {
                var buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(item.m_Option[i].m_BuffUnique);
                if (buffDetail == null)
                {
                    continue;
                }

                switch ((Protocol.Plugin.Define.eBUFF_FUNCTION)buffDetail.Functions)
                {
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_STR:
                        {
                            float temp = buffDetail.PARAM1;
                            attack += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_DEX:
                        {
                            float temp = buffDetail.PARAM1;
                            defense += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_INT:
                        {
                            float temp = buffDetail.PARAM1;
                            magic_attack += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_CON:
                        {
                            float temp = buffDetail.PARAM1;
                            magic_defense += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_STR_PERCENT:
                        {
                            float temp = buffDetail.PARAM1 / 10000.0f;
                            atk_rate += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_DEX_PERCENT:
                        {
                            float temp = buffDetail.PARAM1 / 10000.0f;
                            def_rate += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_INT_PERCENT:
                        {
                            float temp = buffDetail.PARAM1 / 10000.0f;
                            magic_atk_rate += temp;
                        }
                        break;
                    case Protocol.Plugin.Define.eBUFF_FUNCTION.FIGURE_CON_PERCENT:
                        {
                            float temp = buffDetail.PARAM1 / 10000.0f;
                            magic_def_rate += temp;
                        }
                        break;
                    default:
                        {
                            float temp = 0;

                            if (NrTSingleton<ItemBattlePowerRate_Manager>.Instance.Is_Percent(buffDetail.Functions) == true)
                            {
                                temp = buffDetail.PARAM1 / 100.0f;
                            }
                            else
                            {
                                temp = buffDetail.PARAM1;
                            }

                            other += (temp * NrTSingleton<ItemBattlePowerRate_Manager>.Instance.GetBP_Value(buffDetail.Functions));
                        }
                        break;
                }
            }

            // Percent buffs scale only the flat sums from the same item. Example: flat STR 100
            // with STR percent 1500 gives a rate of 0.15 and attack 115; with a weight of 2,
            // attack power is 230.
            if (atk_rate != 0)
            {
                attack += attack * atk_rate;
            }
            if (def_rate != 0)
            {
                defense += defense * def_rate;
            }
            if (magic_atk_rate != 0)
            {
                magic_attack += magic_attack * magic_atk_rate;
            }
            if (magic_def_rate != 0)
            {
                magic_defense += magic_defense * magic_def_rate;
            }
        }

        // The cast to long drops the fraction of each weighted total before summing, so 57.8
        // becomes 57. The other total is added untruncated.
        float power_attack = (long)(attack * BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)Protocol.Plugin.Define.CONSTANT_TYPE.ITEM_FIGURE_STR_BP_WEIGHT));
        float power_defense = (long)(defense * BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)Protocol.Plugin.Define.CONSTANT_TYPE.ITEM_FIGURE_DEX_BP_WEIGHT));
        float power_magic_attack = (long)(magic_attack * BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)Protocol.Plugin.Define.CONSTANT_TYPE.ITEM_FIGURE_INT_BP_WEIGHT));
        float power_magic_defense = (long)(magic_defense * BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)Protocol.Plugin.Define.CONSTANT_TYPE.ITEM_FIGURE_CON_BP_WEIGHT));

        return  power_attack + power_defense + power_magic_attack + power_magic_defense + other;
    }

    public static Texture2D GetItemBasicImage(long _ItemUnique)
    {
        // Returns a texture only for recruit-function items and general pieces, using the recruit
        // texture or the completed general's portrait; every other item returns null.
        Texture2D TD_Image = null;
        int funcID = Item_Total_Manager.Get_Instance().Get_Function(_ItemUnique);

        if (funcID == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
        {
            //무장 조각 아이템일 경우
            //아이템 설정
            TD_Image = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(_ItemUnique);
        }
        else if (Plugin_Item.Get_Item_Area(_ItemUnique) == Plugin_Item.E_ITEM_AREA.GENERALPIECE)
        {
            //아이템 사용할 GeneralCharKindID 가져오기
            long iGeneralKind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(_ItemUnique);

            TD_Image = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)iGeneralKind, eCHAR_IMG_TYPE.SLOT);
        }
        else
        {
            TD_Image = null;
        }
        return TD_Image;
    }

    // 장수 조각 선물 보상 아이템 툴팁에서 선물 상자만 열지 않고 선물 상자 아이템도 같이 표기하기 위해 임시로 생성된 아이템들임
    public static List<Plugin_Item.GameItem> GetDummyBuildingChangeItems()
    {
        // 서버 관련(DB에 시리얼 넘버 넣지 않기 위해서) 부분과 크게 연결된 것도 없어서 그냥 Unique 값을 쓰고 있음.
        List<Plugin_Item.GameItem> itemList = new List<Plugin_Item.GameItem>();

        // Builds six detached items with fixed uniques and counts and every ID and position set to
        // zero. They are not stored in the grid, so lookups in this class never return them.
        Plugin_Item.GameItem healingBuildingChange = new Plugin_Item.GameItem();
        healingBuildingChange.m_lID = 0;
        healingBuildingChange.m_lGeneralID = 0;
        healingBuildingChange.m_lUnique = 702002;
        healingBuildingChange.m_byPosType = 0;
        healingBuildingChange.m_shPosItem = 0;
        healingBuildingChange.m_nNum = 1;
        healingBuildingChange.m_lExp = 0;
        healingBuildingChange.m_nLevel = 0;
        healingBuildingChange.m_shRank = 0;
        healingBuildingChange.m_lEndTime = 0;
        healingBuildingChange.m_bySealInfo = 0;
        healingBuildingChange.m_Reinforce = 0;
        itemList.Add(healingBuildingChange);

        Plugin_Item.GameItem warMonumentBuildingChange = new Plugin_Item.GameItem();
        warMonumentBuildingChange.m_lID = 0;
        warMonumentBuildingChange.m_lGeneralID = 0;
        warMonumentBuildingChange.m_lUnique = 702000;
        warMonumentBuildingChange.m_byPosType = 0;
        warMonumentBuildingChange.m_shPosItem = 0;
        warMonumentBuildingChange.m_nNum = 2;
        warMonumentBuildingChange.m_lExp = 0;
        warMonumentBuildingChange.m_nLevel = 0;
        warMonumentBuildingChange.m_shRank = 0;
        warMonumentBuildingChange.m_lEndTime = 0;
        warMonumentBuildingChange.m_bySealInfo = 0;
        warMonumentBuildingChange.m_Reinforce = 0;
        itemList.Add(warMonumentBuildingChange);

        Plugin_Item.GameItem mySisterBuildingChange = new Plugin_Item.GameItem();
        mySisterBuildingChange.m_lID = 0;
        mySisterBuildingChange.m_lGeneralID = 0;
        mySisterBuildingChange.m_lUnique = 702001;
        mySisterBuildingChange.m_byPosType = 0;
        mySisterBuildingChange.m_shPosItem = 0;
        mySisterBuildingChange.m_nNum = 3;
        mySisterBuildingChange.m_lExp = 0;
        mySisterBuildingChange.m_nLevel = 0;
        mySisterBuildingChange.m_shRank = 0;
        mySisterBuildingChange.m_lEndTime = 0;
        mySisterBuildingChange.m_bySealInfo = 0;
        mySisterBuildingChange.m_Reinforce = 0;
        itemList.Add(mySisterBuildingChange);

        Plugin_Item.GameItem tacticsBuildingChange = new Plugin_Item.GameItem();
        tacticsBuildingChange.m_lID = 0;
        tacticsBuildingChange.m_lGeneralID = 0;
        tacticsBuildingChange.m_lUnique = 702003;
        tacticsBuildingChange.m_byPosType = 0;
        tacticsBuildingChange.m_shPosItem = 0;
        tacticsBuildingChange.m_nNum = 3;
        tacticsBuildingChange.m_lExp = 0;
        tacticsBuildingChange.m_nLevel = 0;
        tacticsBuildingChange.m_shRank = 0;
        tacticsBuildingChange.m_lEndTime = 0;
        tacticsBuildingChange.m_bySealInfo = 0;
        tacticsBuildingChange.m_Reinforce = 0;
        itemList.Add(tacticsBuildingChange);

        Plugin_Item.GameItem internalEvulBuildingChange = new Plugin_Item.GameItem();
        internalEvulBuildingChange.m_lID = 0;
        internalEvulBuildingChange.m_lGeneralID = 0;
        internalEvulBuildingChange.m_lUnique = 702004;
        internalEvulBuildingChange.m_byPosType = 0;
        internalEvulBuildingChange.m_shPosItem = 0;
        internalEvulBuildingChange.m_nNum = 3;
        internalEvulBuildingChange.m_lExp = 0;
        internalEvulBuildingChange.m_nLevel = 0;
        internalEvulBuildingChange.m_shRank = 0;
        internalEvulBuildingChange.m_lEndTime = 0;
        internalEvulBuildingChange.m_bySealInfo = 0;
        internalEvulBuildingChange.m_Reinforce = 0;
        itemList.Add(internalEvulBuildingChange);

        Plugin_Item.GameItem eternalProtectorBuildingChange = new Plugin_Item.GameItem();
        eternalProtectorBuildingChange.m_lID = 0;
        eternalProtectorBuildingChange.m_lGeneralID = 0;
        eternalProtectorBuildingChange.m_lUnique = 702005;
        eternalProtectorBuildingChange.m_byPosType = 0;
        eternalProtectorBuildingChange.m_shPosItem = 0;
        eternalProtectorBuildingChange.m_nNum = 3;
        eternalProtectorBuildingChange.m_lExp = 0;
        eternalProtectorBuildingChange.m_nLevel = 0;
        eternalProtectorBuildingChange.m_shRank = 0;
        eternalProtectorBuildingChange.m_lEndTime = 0;
        eternalProtectorBuildingChange.m_bySealInfo = 0;
        eternalProtectorBuildingChange.m_Reinforce = 0;
        itemList.Add(eternalProtectorBuildingChange);

        // The comparer compares b to a, which sorts by unique in descending order, so the list
        // does not keep its construction order.
        itemList.Sort((Plugin_Item.GameItem a, Plugin_Item.GameItem b) =>
        {
            return b.m_lUnique.CompareTo(a.m_lUnique);
        });

        return itemList;
    }

    /// <summary>
    /// The sprite, in the item windows' atlas, of a state of an item icon's parts: the lit rank
    /// star and the empty one.
    /// </summary>
    public static string Get_Str_UISpriteName(Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE a_eState)
    {
        // Any other state returns an empty string.
        switch (a_eState)
        {
            case Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_ACTIVE:
                return "Win_I_Star";
            case Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_DEACTIVE:
                return "Win_I_StarBG";
        }

        return string.Empty;
    }
}
