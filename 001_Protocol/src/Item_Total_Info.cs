/// <summary>
/// Holds one item definition and fills it from a single data row, with one Set_ method per item
/// category. Each Set_ method starts a column index at 0 and reads columns strictly by position
/// into fields, some declared here and some inherited from Item_Total_Base such as m_lUnique and
/// the language fields. Columns it has no use for are stepped over with ++nIndex. Most methods read
/// the unique and the two language pairs first; Set_Quest reads its tooltip language pair near the
/// end instead. The Set_ methods never reset the fields they skip, so those fields keep whatever
/// values they held before the call. The fixed-size arrays are allocated up front, and the Set_
/// methods write into fixed slots of them, so the layouts depend on those sizes.
/// </summary>
public class Item_Total_Info : Item_Total_Base
	{
		public byte	m_byItemType;
		public byte	m_byItemKind;
		public int	m_nUseMinLevel;
		public int	m_nUseMaxLevel;
		public byte	m_byIsUse;
	
		/// <summary>
		/// Despite the prefix this is an int. It is read only by Set_Supplies and Set_Quest, and in
		/// both it comes directly before the four m_laParam columns.
		/// </summary>
		public int m_byFunctions;
	
		public int m_nMinDamage;
		public int m_nMaxDamage;
		public int	m_nCritical;
		public int	m_nDefense;
		public int	m_nMagicDefense;
		public int m_nCMD;
	
		public int m_nSTR;
		public int m_nINT;
		public int m_nPol;
		public int m_nHP;
		public byte	m_byDurability;
		public int m_nMoveSpeed;
		public int m_nQualityLevel;
		public int m_nGroupIndex;
		public long m_lUseDate;
		public int m_nDateType;
		public long m_lPrice;
		/// <summary>
		/// Starts as null but is replaced in the constructor by a 4-element array. Set_Supplies and
		/// Set_Quest write slots 0 to 3 from consecutive columns, so shrinking it would throw
		/// IndexOutOfRangeException during loading.
		/// </summary>
		public long[] m_laParam = null;
		public int m_nBoxRank;
		public int m_nBoxSealInfo;
	
		/// <summary>
		/// These three box arrays are given 10 slots each in the constructor. None of the Set_
		/// methods in this class write to them.
		/// </summary>
		public long[] m_laBoxItemUnique = null;
		public int[] m_naBoxItemNumber = null;
		public int[] m_naBoxItemProbability = null;
	
		/// <summary>
		/// Sized to 3 in the constructor to hold the three consecutive link columns that Set_Quest
		/// reads.
		/// </summary>
		public string[] m_naQuestLink = null;
		public byte m_byQuestIsDrop;
		public byte m_byQuestIsDisappear;
		public int m_nTrainingPoint;
		public int m_nMating;
		public byte m_byMatingType;

		public byte m_byCategory;

		public int m_IsShow;				//통합
		public int m_IsUpgrade; 			//통합
		public int m_IsEnhance; 			//통합
		public int m_IsAwake;			//통합
		public string m_Item_Type; 			//통합
		public string m_Upgrade_Type;		//통합
		public int m_Rank;					//통합
		public int m_Item_Max_Level;		//통합
		public long m_Base_Item_Exp_Min;	//통합
		public long m_Base_Item_Exp_Max;	//통합
		
		public int m_Random_Option_Num;
		/// <summary>
		/// Has four slots from its initializer. Set_Weapon, Set_Armor, Set_Ride and Set_Treasure
		/// fill index 0 to 3 from four adjacent columns.
		/// </summary>
		public long[] m_Buff_Unique = new long[4];
		public string m_Icn_Bundle_Name;
		/// <summary>
		/// These three strings start as empty rather than null, and no Set_ method here assigns
		/// them.
		/// </summary>
		public string m_strIconPath = string.Empty;
		public string m_strModelPath = string.Empty;
		public string m_strTextColorCode = string.Empty;
		public int m_Multi_Use_Limit;		//추가
		public int m_Item_Sort_Num;			//추가

		/// <summary>
		/// Has four slots, filled from the last four columns read by Set_Weapon, Set_Armor,
		/// Set_Ride and Set_Treasure.
		/// </summary>
		public int[] BuffOptions = new int[4];	//추가
		public int m_Use_Select_Default;		//추가
		public long m_Complete_Unique;		// 완성품 유니크
		public int m_Need_ItemNum;	// 조각개수
		public int m_Complete_Grade;	// 완성품 등급
		public int m_BoxType;		//상자 타입 변경
		public int m_BoxUseType;	// 0 인벤토리와 상관없이 열수 있음\n1 인벤토리가 가득차면 오픈 안됨
		/// <summary>
		/// Only Set_Box assigns this field, and it converts it from an integer column.
		/// </summary>
		public bool	m_CanDuplicate;		// 중복 여부. 0은 true, 다른 정수는 false


		public int m_CONSTANT_LANG_TYPE;		//상수테이블용 랭타입
		public string m_CONSTANT_LANG_IDX = string.Empty;	//상수테이블용 인덱스
		public int m_USE_LIMIT_BUILDINGKIND;	//사용업적 제한 건물종류
		public int m_USE_LIMIT_BUILDINGLV;    //사용업적 제한 건물레벨
		public int m_PieceItem_Type;		// 조각아이템 타입 갑옷, 총탑, 건물
		public int m_IsShowStar;	// 조각아이템을 사용할때 별을 보여줄건지 말건지
		public int m_IsPackage;	// 조각아이템을 프로젝트에서 추가 했는지
		/// <summary>
		/// This field and m_Using_Time are read only by Set_Treasure. Their two columns sit between
		/// the buff uniques and the bundle name.
		/// </summary>
		public int m_Using_Time_Type;			//아이템용:0, 부스터용:1
		public int m_Using_Time;

		/// <summary>
		/// Replaces the null initial values with arrays sized for the Set_ methods that index into
		/// them: 4 params, 10 slots for each box array and 3 quest links.
		/// </summary>
		public Item_Total_Info()
		{
			m_laParam			= new long[4];
			m_laBoxItemUnique	= new long[10];
			m_naBoxItemNumber	= new int[10];
			m_naBoxItemProbability = new int[10];
			m_naQuestLink = new string[3];
		}


		/// <summary>
		/// Reads a weapon row into columns 0 to 31. Columns 0-4 hold the identity and language
		/// data, 5 is skipped, 6-15 hold the ten flags and types, 16-19 hold the level, quality and
		/// option count, 20-23 the buff uniques, 24-26 the bundle and icon, 27 is skipped and 28-31
		/// the buff options. A row with fewer columns cannot supply the final reads.
		/// </summary>
		public void Set_Weapon( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			// The skipped icon-name column still has to be counted. Dropping this increment would
			// shift every later read one column to the left, so, for example, m_IsShow would
			// receive column 5.
			++nIndex;//	0 Icon_Image_Name;
			a_cDateReader.GetColumn( nIndex++, out m_IsShow);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsUpgrade);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsEnhance);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsAwake);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Type); 				//통합
			a_cDateReader.GetColumn( nIndex++, out m_Upgrade_Type); 			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Rank); 					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Max_Level);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Min);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Max);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_nUseMinLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nUseMaxLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nQualityLevel );					//itemTypedata에서 등급용 이옵션
			a_cDateReader.GetColumn( nIndex++, out m_Random_Option_Num);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[0]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[1]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[2]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[3]);
			a_cDateReader.GetColumn( nIndex++, out m_Icn_Bundle_Name);
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			// Steps over column 27, so the first buff option comes from column 28 and the last
			// from column 31.
			++nIndex;//	3 Item_Body_File_Name;


			a_cDateReader.GetColumn( nIndex++, out BuffOptions[0]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[1]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[2]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[3]);
		}


		/// <summary>
		/// Uses exactly the same column sequence as Set_Weapon. The two layouts are written
		/// separately, so a change to one does not carry over to the other.
		/// </summary>
		public void Set_Armor( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			// Column 5 is skipped here just as in Set_Weapon, so that m_IsShow comes from column
			// 6.
			++nIndex;//	0 Icon_Image_Name;
			a_cDateReader.GetColumn( nIndex++, out m_IsShow);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsUpgrade);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsEnhance);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsAwake);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Type); 				//통합
			a_cDateReader.GetColumn( nIndex++, out m_Upgrade_Type); 			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Rank); 					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Max_Level);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Min);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Max);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_nUseMinLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nUseMaxLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nQualityLevel );					//itemTypedata에서 등급용 이옵션
			a_cDateReader.GetColumn( nIndex++, out m_Random_Option_Num);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[0]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[1]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[2]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[3]);
			a_cDateReader.GetColumn( nIndex++, out m_Icn_Bundle_Name);

			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			// Column 27 is skipped, so BuffOptions comes from columns 28 to 31, matching
			// Set_Weapon.
			++nIndex;//	3 Item_Body_File_Name;


			a_cDateReader.GetColumn( nIndex++, out BuffOptions[0]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[1]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[2]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[3]);
		}


		/// <summary>
		/// Also uses the same 32-column sequence as Set_Weapon and Set_Armor, as its own copy.
		/// </summary>
		public void Set_Ride( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			++nIndex;//	0 Icon_Image_Name;
			a_cDateReader.GetColumn( nIndex++, out m_IsShow);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsUpgrade);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsEnhance);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsAwake);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Type); 				//통합
			a_cDateReader.GetColumn( nIndex++, out m_Upgrade_Type); 			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Rank); 					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Max_Level);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Min);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Max);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_nUseMinLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nUseMaxLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nQualityLevel );					//itemTypedata에서 등급용 이옵션
			a_cDateReader.GetColumn( nIndex++, out m_Random_Option_Num);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[0]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[1]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[2]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[3]);
			a_cDateReader.GetColumn( nIndex++, out m_Icn_Bundle_Name);
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			++nIndex;//	3 Item_Body_File_Name;


			a_cDateReader.GetColumn( nIndex++, out BuffOptions[0]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[1]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[2]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[3]);
		}


		/// <summary>
		/// The shortest layout, using columns 0 to 9. It reads the identity columns, skips column
		/// 5, and then reads the sell flag at 6, the price at 7 and the icon file and index at 8
		/// and 9. All other fields are left as they were.
		/// </summary>
		public void Set_Material( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			++nIndex;//	0 Icon_Image_Name;
			a_cDateReader.GetColumn( nIndex++, out m_bySell );
			a_cDateReader.GetColumn( nIndex++, out m_lPrice );
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
		}


		/// <summary>
		/// This layout differs from the equipment rows. The category is read at column 5, before
		/// the skipped icon column, and the item-type column is skipped as well, so m_bySell comes
		/// from column 8. The method ends at column 26 with m_Use_Select_Default.
		/// </summary>
		public void Set_Supplies( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			// In this layout the category occupies column 5, which is where the other layouts have
			// the icon-name column. That column is therefore at 6 here.
			a_cDateReader.GetColumn( nIndex++, out m_byCategory );
			++nIndex;//	0 Icon_Image_Name;
			// After the two skips the index is 8. Removing either skip would move the sell flag
			// onto a wrong column.
			++nIndex;//Item_Type;
			a_cDateReader.GetColumn( nIndex++, out m_bySell );
			a_cDateReader.GetColumn( nIndex++, out m_nUseMinLevel );
			a_cDateReader.GetColumn( nIndex++, out m_nUseMaxLevel );
			a_cDateReader.GetColumn( nIndex++, out m_byFunctions );
			// Four params follow m_byFunctions in columns 12 to 15, and the price follows them at
			// 16.
			a_cDateReader.GetColumn( nIndex++, out m_laParam[0] );
			a_cDateReader.GetColumn( nIndex++, out m_laParam[1] );
			a_cDateReader.GetColumn( nIndex++, out m_laParam[2] );
			a_cDateReader.GetColumn( nIndex++, out m_laParam[3] );
			a_cDateReader.GetColumn( nIndex++, out m_lPrice );
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			a_cDateReader.GetColumn( nIndex++, out m_Multi_Use_Limit );
			a_cDateReader.GetColumn( nIndex++, out m_Item_Sort_Num );
			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_TYPE );
			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_IDX );

			// Column 23 is stepped over so that the building-kind limit comes from 24, the
			// building level from 25 and the select default from 26.
			++nIndex;//item_rank

			a_cDateReader.GetColumn( nIndex++, out m_USE_LIMIT_BUILDINGKIND );
			a_cDateReader.GetColumn( nIndex++, out m_USE_LIMIT_BUILDINGLV );
			a_cDateReader.GetColumn( nIndex++, out m_Use_Select_Default );

		}


		/// <summary>
		/// Follows the equipment layout up to column 23. Two extra usage-time columns then shift
		/// the rest by two, so the bundle name is at 26, the icon file and index are at 27 and 28,
		/// column 29 is skipped and BuffOptions is read from 30 to 33.
		/// </summary>
		public void Set_Treasure( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			++nIndex;//	0 Icon_Image_Name;
			
			a_cDateReader.GetColumn( nIndex++, out m_IsShow);					//통합
			a_cDateReader.GetColumn( nIndex++, out	m_IsUpgrade);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsEnhance);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsAwake);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Type); 				//통합
			a_cDateReader.GetColumn( nIndex++, out m_Upgrade_Type); 			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Rank); 					//통합
			a_cDateReader.GetColumn( nIndex++, out m_Item_Max_Level);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Min);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_Base_Item_Exp_Max);		//통합
			a_cDateReader.GetColumn( nIndex++, out m_nUseMinLevel);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_nUseMaxLevel);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_nQualityLevel);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Random_Option_Num);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[0]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[1]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[2]);
			a_cDateReader.GetColumn( nIndex++, out m_Buff_Unique[3]);

			// These two columns are what distinguishes Treasure from Weapon. Without them
			// m_Icn_Bundle_Name would read column 24 as it does in Set_Weapon.
			a_cDateReader.GetColumn( nIndex++, out m_Using_Time_Type);			//부스터 추가
			a_cDateReader.GetColumn( nIndex++, out m_Using_Time);				//부스터 추가
			
			a_cDateReader.GetColumn( nIndex++, out m_Icn_Bundle_Name);
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			// Skips column 29, so that BuffOptions[0] through [3] are read from columns 30 to 33.
			++nIndex;//	3 Item_Body_File_Name;


			a_cDateReader.GetColumn( nIndex++, out BuffOptions[0]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[1]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[2]);
			a_cDateReader.GetColumn( nIndex++, out BuffOptions[3]);

			
		}


		/// <summary>
		/// Reads columns 0 to 18. After the skipped column 5 it reads the show flag, piece type,
		/// completed-item unique and needed count at 6-9, and then the bundle and icon at 10-12.
		/// The sort number, grade, star and package flags follow at 13-16, and the constant-table
		/// language pair at 17-18.
		/// </summary>
		public void Set_Piece( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;

			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			++nIndex;//	0 Icon_Image_Name;
			
			a_cDateReader.GetColumn( nIndex++, out m_IsShow);					//통합
			a_cDateReader.GetColumn( nIndex++, out m_PieceItem_Type);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Complete_Unique);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Need_ItemNum);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_Icn_Bundle_Name);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			a_cDateReader.GetColumn( nIndex++, out m_Item_Sort_Num);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_Complete_Grade);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsShowStar);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_IsPackage);				//통합
			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_TYPE);			//통합
			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_IDX);		//통합

		}

		/// <summary>
		/// Reads columns 0 to 14. After the skipped column 5 it reads the show flag and box type at
		/// 6-7 and the icon at 8-9. The use type and sort number follow at 10-11, the duplicate
		/// flag at 12 and the constant-table language pair at 13-14.
		/// </summary>
		public void Set_Box( ValtaNix.NDataReader.Row a_cDateReader )
		{
			int nIndex = 0;
			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );

			++nIndex;//	0 Icon_Image_Name;
			a_cDateReader.GetColumn( nIndex++, out m_IsShow );
			a_cDateReader.GetColumn( nIndex++, out m_BoxType );
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
			a_cDateReader.GetColumn( nIndex++, out m_BoxUseType );
			
			
			a_cDateReader.GetColumn( nIndex++, out m_Item_Sort_Num );
			// The column is read as an int into a local because the field is a bool. Only a stored
			// 0 yields true, so both 1 and 5 give false.
			int	 nCanDuplicate = 0;
			a_cDateReader.GetColumn( nIndex++, out nCanDuplicate );
			m_CanDuplicate = (nCanDuplicate == 0 ) ? true : false;

			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_TYPE );
			a_cDateReader.GetColumn( nIndex++, out m_CONSTANT_LANG_IDX );
		}

		/// <summary>
		/// Reads only the unique and the name language pair (columns 0-2) before skipping column 3.
		/// The tooltip language pair is read later, at 17-18, after the material code at 16. The
		/// icon file and index close the row at 19-20.
		/// </summary>
		public void Set_Quest(ValtaNix.NDataReader.Row a_cDateReader)
		{
			int nIndex = 0;
			a_cDateReader.GetColumn( nIndex++, out m_lUnique );
			a_cDateReader.GetColumn( nIndex++, out m_nLangType );
			a_cDateReader.GetColumn( nIndex++, out m_strLangIndex );
			
			++nIndex;//	0 Icon_Image_Name;
			// Column 4 goes to the inherited English-name field, and columns 5 to 7 then fill the
			// three quest-link slots.
			a_cDateReader.GetColumn( nIndex++, out m_strEnglishName );
			a_cDateReader.GetColumn( nIndex++, out m_naQuestLink[0] );
			a_cDateReader.GetColumn( nIndex++, out m_naQuestLink[1] );
			a_cDateReader.GetColumn( nIndex++, out m_naQuestLink[2] );
			a_cDateReader.GetColumn( nIndex++, out m_byIsUse );				//	6 Option1 사용가능여부
			a_cDateReader.GetColumn( nIndex++, out m_byQuestIsDrop );		//  하락 가능 여부
			a_cDateReader.GetColumn( nIndex++, out m_byQuestIsDisappear );
			// As in Set_Supplies, m_byFunctions is followed by its four params, here in columns 11
			// to 15.
			a_cDateReader.GetColumn( nIndex++, out m_byFunctions);
			a_cDateReader.GetColumn( nIndex++, out m_laParam[0]);
			a_cDateReader.GetColumn( nIndex++, out m_laParam[1]);
			a_cDateReader.GetColumn( nIndex++, out m_laParam[2]);
			a_cDateReader.GetColumn( nIndex++, out m_laParam[3]);
			a_cDateReader.GetColumn( nIndex++, out m_strMaterialCode);
			a_cDateReader.GetColumn( nIndex++, out m_nTT_LangType );
			a_cDateReader.GetColumn( nIndex++, out m_strTT_LangIndex );
			a_cDateReader.GetColumn( nIndex++, out m_strIconFile_mobie );
			a_cDateReader.GetColumn( nIndex++, out m_shIconIndex_mobile );		//	2 Icon_No;
        }
	};
