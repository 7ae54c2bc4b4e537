/*
 * Maps each row of the building table onto a BUILDING record and passes it to cBuildInfoManager
 * through BuildingAdd. BUILDING also builds the sprite info for its mobile icon: GetImg calls
 * LoadImgData, which turns ICON_INDEX_MOBILE into a cell of a fixed icon sheet. The table object
 * keeps no rows itself.
 */
using System;
using ValtaNix;

public class BUILDING : NrTableData
{
	public Int64	BD_IDX;
	public string	name = string.Empty;
	public int		LANG_TYPE;
	public string	LANG_IDX = string.Empty;
	public string	ENG_NAME = string.Empty;
	public byte		GROUP_IDX;
	public byte		FUNCTION_TYPE;
	public byte		BD_LEVEL;
	public byte		MAX_LEVEL;
	public int		SupportTime;
	public int		RETURN_RESOURCE_TIME;
	public int		NEED_ITEM0_IDX;
	public int		NEED_ITEM0_CNT;
	public int		NEED_ITEM1_IDX;
	public int		NEED_ITEM1_CNT;
	public int		NEED_ITEM2_IDX;
	public int		NEED_ITEM2_CNT;
	public int		NEED_ITEM3_IDX;
	public int		NEED_ITEM3_CNT;
	public int		NEED_MONEY;
	public int		RET_ITEM0_IDX;
	public int		RET_ITEM0_CNT;
	public int		RET_ITEM1_IDX;
	public int		RET_ITEM1_CNT;
	public int		RET_ITEM2_IDX;
	public int		RET_ITEM2_CNT;
	public int		REPAIR_ITEM0_IDX;
	public int		REPAIT_ITEM0_CNT;
	public int		BUILD1_IDX_CONDITION;
	public int		BUILD2_IDX_CONDITION;
	public int		BUILD3_IDX_CONDITION;
	public byte		BUILD1_CNT_CONDITION;
	public byte		BUILD2_CNT_CONDITION;
	public byte		BUILD3_CNT_CONDITION;
	public int		CHAR_LV_CONDITION;
	public byte		ISTEARDOWN;
	public int		TEARDOWNTIME;
	public byte		BUILD_CNT;
	public int		BUILD_TIME;
	public string	MODEL_PATH = string.Empty;
	public string	ICON_PATH = string.Empty;
	public short	ICON_INDEX;
	public string	ICON_PATH_286x234 = string.Empty;
	public int		Lang_Type_BuildExplain;
	public string	Lang_idx_BuildExplain = string.Empty;
	public byte		BUILD_STEP;
	public string	MODEL_PATH_MOBILE = string.Empty;
	public string	ICON_PATH_MOBILE = string.Empty;
	public short	ICON_INDEX_MOBILE;
	public byte		BUILDING_NO;

	/// <summary>
	/// Init gives every field a zero or empty value, so fields that are never read from the table
	/// stay at those defaults.
	/// </summary>
	public BUILDING()
	{
		Init();
	}
	
	public void Init()
	{
		BD_IDX = 0;
		name = string.Empty;
		LANG_TYPE = 0;
		LANG_IDX = string.Empty;
		ENG_NAME = string.Empty;
		GROUP_IDX = 0;
		FUNCTION_TYPE = 0;
		BD_LEVEL = 0;
		MAX_LEVEL = 0;
		SupportTime = 0;
		RETURN_RESOURCE_TIME = 0;
		NEED_ITEM0_IDX = 0;
		NEED_ITEM0_CNT = 0;
		NEED_ITEM1_IDX = 0;
		NEED_ITEM1_CNT = 0;
		NEED_ITEM2_IDX = 0;
		NEED_ITEM2_CNT = 0;
		NEED_ITEM3_IDX = 0;
		NEED_ITEM3_CNT = 0;
		NEED_MONEY = 0;
		RET_ITEM0_IDX = 0;
		RET_ITEM0_CNT = 0;
		RET_ITEM1_IDX = 0;
		RET_ITEM1_CNT = 0;
		RET_ITEM2_IDX = 0;
		RET_ITEM2_CNT = 0;
		REPAIR_ITEM0_IDX = 0;
		REPAIT_ITEM0_CNT = 0;
		BUILD1_IDX_CONDITION = 0;
		BUILD2_IDX_CONDITION = 0;
		BUILD3_IDX_CONDITION = 0;
		BUILD1_CNT_CONDITION = 0;
		BUILD2_CNT_CONDITION = 0;
		BUILD3_CNT_CONDITION = 0;
		CHAR_LV_CONDITION = 0;
		ISTEARDOWN = 0;
		TEARDOWNTIME = 0;
		BUILD_CNT = 0;
		BUILD_TIME = 0;
		MODEL_PATH = string.Empty;
		ICON_PATH = string.Empty;
		ICON_INDEX = 0;
		ICON_PATH_286x234 = string.Empty;
		Lang_Type_BuildExplain = 0;
		Lang_idx_BuildExplain = string.Empty;
		BUILD_STEP = 0;
		MODEL_PATH_MOBILE = string.Empty;
		ICON_PATH_MOBILE = string.Empty;
		ICON_INDEX_MOBILE = 0;
		BUILDING_NO = 0;
	}
	
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		// Resetting first means a reused object cannot keep values from an earlier row.
		Init();
		
		// Columns are read by fixed position, not in sequence. Column 4 and columns 39 to 42 are
		// skipped, so name, MODEL_PATH, ICON_PATH, ICON_INDEX and ICON_PATH_286x234 are never
		// filled here and keep their Init values.
		tsRow.GetColumn(0, out BD_IDX);
		tsRow.GetColumn(1, out LANG_TYPE);
		tsRow.GetColumn(2, out LANG_IDX);
		tsRow.GetColumn(3, out ENG_NAME);
		tsRow.GetColumn(5, out GROUP_IDX);
		tsRow.GetColumn(6, out FUNCTION_TYPE);
		tsRow.GetColumn(7, out BD_LEVEL);
		tsRow.GetColumn(8, out MAX_LEVEL);
		tsRow.GetColumn(9, out SupportTime);
		tsRow.GetColumn(10, out RETURN_RESOURCE_TIME);
		tsRow.GetColumn(11, out NEED_ITEM0_IDX);
		tsRow.GetColumn(12, out NEED_ITEM0_CNT);
		tsRow.GetColumn(13, out NEED_ITEM1_IDX);
		tsRow.GetColumn(14, out NEED_ITEM1_CNT);
		tsRow.GetColumn(15, out NEED_ITEM2_IDX);
		tsRow.GetColumn(16, out NEED_ITEM2_CNT);
		tsRow.GetColumn(17, out NEED_ITEM3_IDX);
		tsRow.GetColumn(18, out NEED_ITEM3_CNT);
		tsRow.GetColumn(19, out NEED_MONEY);
		tsRow.GetColumn(20, out RET_ITEM0_IDX);
		tsRow.GetColumn(21, out RET_ITEM0_CNT);
		tsRow.GetColumn(22, out RET_ITEM1_IDX);
		tsRow.GetColumn(23, out RET_ITEM1_CNT);
		tsRow.GetColumn(24, out RET_ITEM2_IDX);
		tsRow.GetColumn(25, out RET_ITEM2_CNT);
		tsRow.GetColumn(26, out REPAIR_ITEM0_IDX);
		tsRow.GetColumn(27, out REPAIT_ITEM0_CNT);
		tsRow.GetColumn(28, out BUILD1_IDX_CONDITION);
		// Each building condition is read as an index and then a count, alternating between int
		// and byte fields.
		tsRow.GetColumn(29, out BUILD1_CNT_CONDITION);
		tsRow.GetColumn(30, out BUILD2_IDX_CONDITION);
		tsRow.GetColumn(31, out BUILD2_CNT_CONDITION);
		tsRow.GetColumn(32, out BUILD3_IDX_CONDITION);
		tsRow.GetColumn(33, out BUILD3_CNT_CONDITION);
		tsRow.GetColumn(34, out CHAR_LV_CONDITION);
		tsRow.GetColumn(35, out ISTEARDOWN);
		tsRow.GetColumn(36, out TEARDOWNTIME);
		tsRow.GetColumn(37, out BUILD_CNT);
		tsRow.GetColumn(38, out BUILD_TIME);

		tsRow.GetColumn(43, out Lang_Type_BuildExplain);
		tsRow.GetColumn(44, out Lang_idx_BuildExplain);
		tsRow.GetColumn(45, out BUILD_STEP);
		tsRow.GetColumn(46, out MODEL_PATH_MOBILE);
		tsRow.GetColumn(47, out ICON_PATH_MOBILE);
		tsRow.GetColumn(48, out ICON_INDEX_MOBILE);
		// The two mobile paths are read raw and then passed through
		// TsPlatform.ConvertToMobileFileName, so the stored value is the converted name.
		MODEL_PATH_MOBILE = TsPlatform.ConvertToMobileFileName(MODEL_PATH_MOBILE);
		ICON_PATH_MOBILE = TsPlatform.ConvertToMobileFileName(ICON_PATH_MOBILE);

		tsRow.GetColumn(49, out BUILDING_NO);
	}
	
	public UIBaseInfoLoder GetImg()
	{
		return LoadImgData();
	}



	/// <summary>
	/// A new loader object is built on every call, so GetImg never caches its result.
	/// </summary>
	UIBaseInfoLoder LoadImgData()
	{
		UIBaseInfoLoder uiInfo = new UIBaseInfoLoder();
		
		string sMat = "Mobile_Icon01";
		int iIndex = ICON_INDEX_MOBILE;
		const int icon_image_x = 50;
		const int icon_image_y = 50;
		const int item_height = 50;
		
		const int item_index = 40;

		// The sheet is read as 40 icons per row. The remainder picks the column and the quotient
		// picks the row.
		int iX_Index = iIndex % item_index;
		int iY_Index = iIndex / item_index;


		// The material name is fixed, so every building uses one icon sheet and only the rectangle
		// differs.
		uiInfo.Tile = SpriteTile.SPRITE_TILE_MODE.STM_MIN;
		uiInfo.Material = "Material/Icon/" + sMat;
		
		// Each cell is 50 units plus a one-unit offset per step after the first. For example,
		// index 83 gives column 3 and row 2, so X is 3*50+2 = 152 and Y is 2*50+1 = 101, with a 50
		// by 50 rectangle.
		float indexX = (float)iX_Index * icon_image_y + (float)(iX_Index - 1);
		float indexY = (float)iY_Index * item_height + (float)(iY_Index - 1);
		
		uiInfo.UVs = new UnityEngine.Rect(
			indexX,
			indexY, (float)icon_image_x, (float)item_height);
		
		uiInfo.ButtonCount = 1;
	
		return uiInfo;
	}
}

public class NrBuildingTable : NrTableBase
{
	public NrBuildingTable(string strFilePath) :
		base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "BUILDING";
	}

	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		BUILDING cData = new BUILDING();

		cData.SetData(tsRow);

		// Each parsed row goes straight to the cBuildInfoManager instance; nothing is returned or
		// kept here.
		cBuildInfoManager.GetInstance().BuildingAdd(cData);
	}
}
