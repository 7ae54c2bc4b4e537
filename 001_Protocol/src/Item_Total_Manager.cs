/*
 * Holds every loaded item record in one lookup keyed by item unique and answers item queries for
 * the client through a shared instance created on first use. Add_Value checks each record against
 * the limit-item table before storing it, so stored records carry that table's sell and make-list
 * values. Most getters go through Get_Value and return a fixed default when the unique is absent.
 * Area lists, icon loaders and atlas textures are cached on first request and kept for the life of
 * the instance.
 */
using System;
using System.Collections.Generic;
using TsLibs;
using TsBase;
using UnityEngine;

public class Item_Total_Manager
{
	/// <summary>
	/// Item records keyed by unique; the sorted dictionary makes enumeration run in ascending
	/// unique order.
	/// </summary>
	private SortedDictionary<long, Item_Total_Info> m_sdItemCollection = null;
	/// <summary>
	/// Icon loaders built by Get_Item_Texture, one per unique, reused on later calls.
	/// </summary>
	private Dictionary<long, UIBaseInfoLoder> m_diIconCollection = null;
	/// <summary>
	/// Per-area arrays built by Get_Values on first request; nothing in this class rebuilds or
	/// clears them.
	/// </summary>
	private Dictionary<Plugin_Item.E_ITEM_AREA, Item_Total_Info[]> m_diItemType = null;

	public Item_Total_Manager( )
	{
		m_sdItemCollection = new SortedDictionary<long, Item_Total_Info>( );
		m_diIconCollection = new Dictionary<long, UIBaseInfoLoder>( );
		m_diItemType = new Dictionary<Plugin_Item.E_ITEM_AREA, Item_Total_Info[]>( );
	}

    private static Item_Total_Manager m_cInstance = null;
    /// <summary>
    /// Creates the instance on the first call and returns the same one afterwards;
    /// GetSupplyItemNameByKind and Get_ItemRecruit_Texture read through it rather than through
    /// this.
    /// </summary>
    public static Item_Total_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new Item_Total_Manager();
        }
        return m_cInstance;
    }

	/// <summary>
	/// Records with a unique of zero or below are ignored. If a matching limit-item row has
	/// ActiveCode of zero or less, the record is dropped and any entry already stored under that
	/// unique is left as it was. Otherwise the row's sell and make-list values overwrite those on
	/// the record before it is stored. A record with no limit row is stored as loaded, and a
	/// repeated unique replaces the earlier record.
	/// </summary>
	public void Add_Value( Item_Total_Info a_cValue )
	{
		if ( a_cValue.m_lUnique > 0 )
		{

            // The limit table is looked up by the unique's decimal text, e.g. 600001 is looked up
            // as "600001".
            LIMITINFO_ITEM pInfo = NrTSingleton<NrBaseTableManager>.Instance.GetLimitItemInfo(a_cValue.m_lUnique.ToString());
            if (pInfo != null)
            {
                if (pInfo.ActiveCode <= 0)
                    return;

                a_cValue.m_bySell = pInfo.m_bySell;
                a_cValue.m_byShowMakeList = pInfo.ShowMakeList;
            }

			// Assigning instead of calling Add keeps a repeated unique from throwing.
			if ( m_sdItemCollection.ContainsKey( a_cValue.m_lUnique ) )
			{
				m_sdItemCollection[a_cValue.m_lUnique] = a_cValue;
			}
			else
			{
				m_sdItemCollection.Add( a_cValue.m_lUnique, a_cValue );
			}
		}
	}

	public Item_Total_Info Get_Value( long a_lUnique )
	{
		if ( m_sdItemCollection.ContainsKey( a_lUnique ) )
		{
			return m_sdItemCollection[a_lUnique];
		}
		return null;
	}

	/// <summary>
	/// The first call for an area scans all records, keeps those that Plugin_Item.Get_Item_Area
	/// maps to that area, sorts them by unique and caches the array. Later calls return the cached
	/// array, so records added after that first call do not appear in it. Every caller gets the
	/// same array instance, so changing its contents changes the cache.
	/// </summary>
	public Item_Total_Info[] Get_Values( Plugin_Item.E_ITEM_AREA a_eItemType )
	{
		if ( m_diItemType.ContainsKey( a_eItemType ) )
		{
			return m_diItemType[a_eItemType];
		}
		
		List<Item_Total_Info> cList = new List<Item_Total_Info>();

		foreach( Item_Total_Info kValue in m_sdItemCollection.Values )
		{
			if ( Plugin_Item.Get_Item_Area( kValue.m_lUnique ) == a_eItemType )
			{
				cList.Add( kValue );
			}
		}

		cList.Sort( ( a_cX, a_cY ) =>
		            {
			return a_cX.m_lUnique.CompareTo( a_cY.m_lUnique );
		} );

		m_diItemType.Add( a_eItemType, cList.ToArray() );
		return m_diItemType[a_eItemType];
	}
	
	/// <summary>
	/// Builds a new array on every call from records whose m_byFunctions equals funcID, ordered by
	/// ascending m_Item_Sort_Num; nothing is cached.
	/// </summary>
	public Item_Total_Info[] Get_ValuesFuncID( int funcID )
	{
		List<Item_Total_Info> cList = new List<Item_Total_Info>();
		
		foreach( Item_Total_Info kValue in m_sdItemCollection.Values )
		{
			if ( kValue.m_byFunctions == funcID )
			{
				cList.Add( kValue );
			}
		}
		
		cList.Sort( ( itemA, itemB ) =>
		           {
			return itemA.m_Item_Sort_Num - itemB.m_Item_Sort_Num;
		} );
		
		return cList.ToArray();
	}

	public bool Is_Value( long a_lUnique )
	{
		if ( Get_Value( a_lUnique ) != null )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// When the unique is missing, the result is the fallback text with the unique appended, e.g.
	/// 123 gives "Miss Item Unique : 123". When it is found, that same fallback string is passed to
	/// CTextParser.ReplaceParam together with the localized name, looked up by the record's
	/// language type and index.
	/// </summary>
	public string GetItemNameByItemID( long a_lItemUnique )
	{
		string kResult = "Miss Item Unique : " + a_lItemUnique;
		
		Item_Total_Info pkInfo = null;
		if( m_sdItemCollection.TryGetValue(a_lItemUnique, out pkInfo) == true )
		{
			string kName = NrTSingleton<TableText>.Instance.GetText( pkInfo.m_nLangType, pkInfo.m_strLangIndex );
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref kResult,kName );
		}
		return kResult;
	}

	/// <summary>
	/// Reads the item's constant-language type and index. An index of "0" or empty logs an error
	/// and returns an empty string instead of doing a table lookup.
	/// </summary>
	public string GetSupplyItemNameByKind( long itemKind )
	{
		int LangType = Get_Instance().GetItemContantLangType( itemKind );
		string LangIdx = Get_Instance().GetItemContantLangIdx( itemKind );
		
		if( LangIdx == "0" || LangIdx == string.Empty )
		{
			TsLog.LogError( "GetSupplyItemNameByKind Error ItemKind {0}, langType {1}, langIdx {2}", itemKind, LangType, LangIdx );
			return string.Empty;
		}

		string itemName = NrTSingleton<TableText>.Instance.GetText( LangType, LangIdx );
		return itemName;
	}
	
	/// <summary>
	/// A null argument yields the literal text "Item == null"; otherwise the unique and rank go to
	/// the rank-aware overload.
	/// </summary>
	public string GetItemNameByItemID( Plugin_Item.Item_Verify a_cItemVerify )
	{
		if ( a_cItemVerify != null )
		{
			return GetItemNameByItemID( a_cItemVerify.m_lUnique, a_cItemVerify.m_shRank );
		}
		return "Item == null" ;
	}
	
	/// <summary>
	/// Same as the Item_Verify overload, reading the unique and rank from a GameItem.
	/// </summary>
	public string GetItemNameByItemID( Plugin_Item.GameItem a_cItem )
	{
		if ( a_cItem != null )
		{
			return GetItemNameByItemID( a_cItem.m_lUnique, a_cItem.m_shRank );
		}
		return "Item == null" ;
	}
	
	/// <summary>
	/// Only equipment with a positive rank gets the graded name: interface text "1040" is filled
	/// with the rank under "grade" and the plain item name under "targetname". Every other case,
	/// including rank 0, falls back to the plain name lookup.
	/// </summary>
	public string GetItemNameByItemID( long i64ItemUnique, short i16Rank )
	{
		if( i16Rank > 0 && Plugin_Item.Is_EquipItem( i64ItemUnique) == true )
		{
			string kResultGrade = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref kResultGrade, NrTSingleton<TableText>.Instance.GetTextByInterface( "1040" ), "grade", i16Rank, "targetname", GetItemNameByItemID( i64ItemUnique ) );					
			return kResultGrade;
		}
		return GetItemNameByItemID( i64ItemUnique );
	}

	/// <summary>
	/// Only items whose function code is 27 have a recruit picture; their first param is passed as
	/// the soldier kind to Base_Soldier_Manager. Other items, and unknown ones, which report
	/// function 255, return null.
	/// </summary>
	public Texture2D Get_ItemRecruit_Texture( long _ItemUnique )
	{
		int Function = Get_Instance().Get_Function( _ItemUnique );
		if ( Function == 27 )
		{
			long lParam = Get_Instance().Get_Param( _ItemUnique, 0 );
			return Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture((int)lParam);
		}

		return null;
	}

	/// <summary>
	/// Reads a_cItem.m_lUnique directly, so a null item throws.
	/// </summary>
	public UIBaseInfoLoder Get_Item_Texture( Plugin_Item.GameItem a_cItem )
	{
		return Get_Item_Texture( a_cItem.m_lUnique );
	}
	
	/// <summary>
	/// Builds a UI loader pointing at the item's icon material and at the cell of the icon sheet
	/// for its icon index, caches it per unique and returns it. Unknown uniques return null and are
	/// not cached, so they are looked up again on every call.
	/// </summary>
	public UIBaseInfoLoder Get_Item_Texture( long a_lUnique )
	{
		if ( m_diIconCollection.ContainsKey( a_lUnique ) )
		{
		    return m_diIconCollection[a_lUnique];
		}

		Item_Total_Info pkItemInfo = null;
		if( m_sdItemCollection.TryGetValue(a_lUnique, out pkItemInfo) )
		{
			UIBaseInfoLoder cTexture = new UIBaseInfoLoder();
			cTexture.Tile = SpriteTile.SPRITE_TILE_MODE.STM_MIN;
			cTexture.Material = "Material/Icon/" + pkItemInfo.m_strIconFile_mobie;
			
			float fX = 0;
			float fY = 0;

			if ( Plugin_Item.Is_Quest(a_lUnique) )
			{
				// 퀘스트 아이템 아이콘은 50*50 아이콘
				int x = pkItemInfo.m_shIconIndex_mobile % 20;
				// Quest sheets hold 20 cells per row; e.g. index 21 gives column 1, row 1.
				int y = pkItemInfo.m_shIconIndex_mobile / 20;

				// The offset is 50 per cell plus one pixel per gap after the first, so column 1
				// starts at 50 and column 3 at 152.
				fX = x * 50 + (x-1);
				fY = y * 50 + (y-1);
					
				cTexture.UVs = new Rect( fX, fY, 50, 50 );
			}
			else
			{
				// Other icons sit 13 per row on a 151-pixel pitch with 150-pixel cells, leaving a
				// one-pixel gap; e.g. index 15 is column 2, row 1, giving (302, 151).
				fX = ( pkItemInfo.m_shIconIndex_mobile % 13 )*151;
				fY = ( pkItemInfo.m_shIconIndex_mobile / 13 )*151;


				cTexture.UVs = new Rect( fX, fY, 150, 150 );
			}
			
			
			// Add cannot collide here, because the ContainsKey check above already returned for
			// cached uniques.
			m_diIconCollection.Add( a_lUnique, cTexture );
			return cTexture;
		}
		return null;
	}
	
	/// <summary>
	/// The sprite name is the icon file name, with the lowercase form "mobile_icon01" rewritten to
	/// "Mobile_Icon01", followed by an underscore and the icon index, e.g. "Mobile_Icon01_12".
	/// Unknown uniques return an empty string.
	/// </summary>
	public string Get_Item_SpriteName( long a_lUnique )
	{
		Item_Total_Info pkItemInfo = null;
		if( m_sdItemCollection.TryGetValue(a_lUnique, out pkItemInfo) )
		{
			string spriteName = pkItemInfo.m_strIconFile_mobie;
			if( spriteName.Equals("mobile_icon01") )
			{
				spriteName = "Mobile_Icon01";
			}
			string path = string.Format("{0}_{1}", spriteName, pkItemInfo.m_shIconIndex_mobile);
			return path;
		}

		return string.Empty;
	}

    /// <summary>
    /// Atlas textures keyed by the sprite name built in Get_Item_Texture2D, shared by all items
    /// that use the same icon cell.
    /// </summary>
    private Dictionary<string, Texture2D > itemTextDic = new Dictionary<string, Texture2D >();
    /// <summary>
    /// Builds the same sprite name as Get_Item_SpriteName and fetches it from AtlasMgr on first
    /// use. Only textures that were found are cached, so a missing sprite is requested again on
    /// each call; unknown uniques return null.
    /// </summary>
    public Texture2D Get_Item_Texture2D(long a_lUnique)
    {
        Item_Total_Info pkItemInfo = null;
        if (m_sdItemCollection.TryGetValue(a_lUnique, out pkItemInfo))
        {
            string spriteName = pkItemInfo.m_strIconFile_mobie;
            if (spriteName.Equals("mobile_icon01"))
            {
                spriteName = "Mobile_Icon01";
            }
            string path = string.Format("{0}_{1}", spriteName, pkItemInfo.m_shIconIndex_mobile);

            Texture2D tempTexture = null;
            if (!itemTextDic.TryGetValue(path,out tempTexture))
            {
                tempTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(path);

                if (tempTexture != null)
                    itemTextDic.Add(path, tempTexture);
            }

            return tempTexture;
        }

        return null;
    }

    public string Get_Item_MaterialCode(long a_lUnique)
    {
        Item_Total_Info pkItemInfo = Get_Value(a_lUnique);
        if (pkItemInfo != null)
        {
            return pkItemInfo.m_strMaterialCode;
        }
        return null;
    }

	/// <summary>
	/// -1 marks an unknown box unique, both here and in GetBoxUseType.
	/// </summary>
	public int GetBoxType( long boxUnique )
	{
		Item_Total_Info itemInfo = Get_Value( boxUnique );
		if(itemInfo != null)
		{
			return itemInfo.m_BoxType;
		}
		
		return -1;
	}

	public int GetBoxUseType( long boxUnique )
	{
		Item_Total_Info itemInfo = Get_Value( boxUnique );
		if(itemInfo != null)
		{
			return itemInfo.m_BoxUseType;
		}
		
		return -1;
	}

	/// <summary>
	/// Unknown items are priced at 0, which Get_Price_String formats like any other amount.
	/// </summary>
	public long Get_Price( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_lPrice;
		}
		return 0;
	}
	
	public string Get_Price_String( long a_lItemUnique )
	{
		return Plugin_Common.Number_Format( Get_Price( a_lItemUnique ) );
	}

	public int Get_Rank( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Rank;
		}
		return 0;
	}

	/// <summary>
	/// The upgrade, enhance, use, quest-drop, star and package flags count as set only when the
	/// stored value is exactly 1. Any other value, or an unknown item, reads as false.
	/// </summary>
	public bool Is_UpGrade( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_IsUpgrade == 1 ) ? true : false;
		}
		return false;
	}
	
	public bool Is_Enhance( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_IsEnhance == 1 ) ? true : false;
		}
		return false;
	}

	public bool Is_Use( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_byIsUse == 1 ) ? true : false;
		}
		return false;
	}

	/// <summary>
	/// A positive m_lUseDate marks a time-limited item; Get_Use_Date converts that amount to
	/// seconds using the record's date type.
	/// </summary>
	public bool Is_Use_Date( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_lUseDate > 0;
		}
		return false;
	}

	public long Get_Use_Date( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null && pkItemInfo.m_lUseDate > 0 )
		{
			return Plugin_Common.Get_Second( (Plugin_Common.eITEM_TIME_TYPE)pkItemInfo.m_nDateType, pkItemInfo.m_lUseDate );
		}
		return 0;
	}

	/// <summary>
	/// Using-time type 1 fills interface text "185" under the "min" parameter and type 2 fills text
	/// "182" under "day", both with m_Using_Time. Other types and unknown items give an empty
	/// string.
	/// </summary>
	public string Get_Treasure_Time_Str( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo == null ) return string.Empty;

		if( pkItemInfo.m_Using_Time_Type == 1 )
		{
			string kReturn = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref kReturn, NrTSingleton<TableText>.Instance.GetTextByInterface( "185" ), "min", pkItemInfo.m_Using_Time );
			return kReturn;
		}
		else if( pkItemInfo.m_Using_Time_Type == 2 )
		{
			string kReturn = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref kReturn, NrTSingleton<TableText>.Instance.GetTextByInterface( "182" ), "day", pkItemInfo.m_Using_Time );
			return kReturn;
		}
		
		return string.Empty;
	}
	
	public bool Is_Drop_Quest(long a_lUnique)
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_byQuestIsDrop == 1 ) ? true : false;
		}
		return false;
	}

	/// <summary>
	/// Unknown items report 255 rather than 0, so a check for a function code such as 27 in
	/// Get_ItemRecruit_Texture does not match them.
	/// </summary>
	public int Get_Function(long a_lUnique)
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_byFunctions;
		}
		return 255;
	}

	public int Get_Defense(long a_lUnique)
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nDefense;
		}
		return 0;
	}
	
	public int Get_Magic_Defense(long a_lUnique)
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nMagicDefense;
		}
		return 0;
	}
	
	public int Get_CMD( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nCMD;
		}
		return 0;
	}
	
	public int Get_STR( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nSTR;
		}
		return 0;
	}
	
	public int Get_INT( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nINT;
		}
		return 0;
	}

	public int Get_POL( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nPol;
		}
		return 0;
	}

	public int Get_Min_Damage( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nMinDamage;
		}
		return 0;
	}
	
	public int Get_Max_Damage( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nMaxDamage;
		}
		return 0;
	}
	
	public int Get_Critical( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nCritical;
		}
		return 0;
	}

	public int Get_Move_Speed( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nMoveSpeed;
		}
		return 0;
	}
	
	/// <summary>
	/// Only indexes 0 to 3 are read. Any index outside that range, or an unknown item, returns 0
	/// before the param array is touched.
	/// </summary>
	public long Get_Param( long a_lItemUnique, int a_nIndex )
	{
		if (a_nIndex < 0 || a_nIndex >= 4)
		{
			return 0;
		}
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_laParam[a_nIndex];
		}
		return 0;
	}

	public int Get_Min_Level( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nUseMinLevel;
		}
		return 0;
	}

	public string Get_Min_Level_String( long a_lItemUnique )
	{
		return Plugin_Common.Number_Format( (long)Get_Min_Level( a_lItemUnique ) );
	}

	public string Get_Tooltip( long a_lItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( a_lItemUnique );
		if ( pkItemInfo != null )
		{
			return NrTSingleton<TableText>.Instance.GetText( pkItemInfo.m_nTT_LangType, pkItemInfo.m_strTT_LangIndex );
		}
		return string.Empty;
	}

	/// <summary>
	/// The completion, sort, max-level, grade and piece-type lookups return -1 for unknown items,
	/// unlike the stat getters above, which return 0.
	/// </summary>
	public long Get_Complete_Unique( long itemunique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemunique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Complete_Unique;
		}

		return -1;
	}

	public int Get_Complete_NeedNum( long itemunique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemunique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Need_ItemNum;
		}

		return -1;
	}
	
	public int GetItemSortNum( long itemKind )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemKind );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Item_Sort_Num;
		}

		return -1;
	}

	public int GetItemMaxLevel( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Item_Max_Level;
		}
		return -1;
	}

	public string GetItemType( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Item_Type;
		}
		return string.Empty;
	}

	public string GetUpgradeType( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Upgrade_Type;
		}
		return string.Empty;
	}

	public long GetItemQualityLevel( long Itemunique )
	{
		Item_Total_Info pkItemInfo = Get_Value( Itemunique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_nQualityLevel;
		}

		return 0;
	}

	/// <summary>
	/// A language index of "0" means there is no constant text and yields an empty string without a
	/// table lookup.
	/// </summary>
	public string GetItemConstantLang( long itemKind )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemKind );
		if ( pkItemInfo != null )
		{
			if( pkItemInfo.m_CONSTANT_LANG_IDX == "0" )
				return string.Empty;

			return NrTSingleton<TableText>.Instance.GetText( pkItemInfo.m_CONSTANT_LANG_TYPE, pkItemInfo.m_CONSTANT_LANG_IDX );
		}

		return string.Empty;
	}

	public int GetItemContantLangType( long ItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( ItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_CONSTANT_LANG_TYPE;
		}

		return 0;
	}

	public string GetItemContantLangIdx( long ItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( ItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_CONSTANT_LANG_IDX;
		}

		return string.Empty;
	}

	public int GetItemCompleteGrade( long ItemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( ItemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_Complete_Grade;
		}

		return -1;
	}

	public int GetPieceItemType( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return pkItemInfo.m_PieceItem_Type;
		}

		return -1;
	}

	public bool IsShowStar( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_IsShowStar == 1 ) ? true : false;
		}
		return false;
	}
	
	public bool IsPackage( long itemUnique )
	{
		Item_Total_Info pkItemInfo = Get_Value( itemUnique );
		if ( pkItemInfo != null )
		{
			return ( pkItemInfo.m_IsPackage == 1 ) ? true : false;
		}
		return false;
	}

	/// <summary>
	/// Maps a fixed set of resource uniques to their icon sprite names without reading the item
	/// records; every other unique gets the default icon name.
	/// </summary>
	public string GetResourceIcon( long a_lItemUnique )
	{
		string kIconName = string.Empty;
		switch( a_lItemUnique )
		{
		case 600001:
			kIconName = "Win_I_RiceS";
			break;
		case 600011:
			kIconName = "Win_I_WoodS";
			break;
		case 600021:
			kIconName = "Win_I_CopperS";
			break;
		case 600031:
			kIconName = "Win_I_IronS";
			break;
		case 700001:
			kIconName = "Win_I_GoldS";
			break;
		default:
			kIconName = "Win_I_Deco02";
			break;
		}
		return kIconName;
	}
}
