using System;
using Protocol.Plugin;
using PROTOCOL.BASE;
namespace Protocol.Plugin.Define
{
    /// <summary>
    /// 길드 마법 파라미터 정보
    /// </summary>
    public class NEWGUILD_SKILL_PARAM_INFO
    {
        /// <summary>
        /// Decides how i32ParamValue is read; 0, the default, is neither of the two listed types.
        /// </summary>
        public int i32MagicType	= 0;    // 1 : String, 2 : Int
        public int i32ParamValue	= 0;    // 파라미터값 로컬라이징 번호 혹은 Int값
    }

    /// <summary>
	/// 길드 마법 정보
    /// </summary>
	public class NEWGUILD_SKILL_INFO
	{
        public long i64GuildID = 0;    
        public int i32MagicKind = 0;    
        public int i32MagicExp = 0; 
        public byte by8IsResearchComplete = 0;
    }

    /// <summary>
    /// 길드 마법 상세정보
    /// </summary>
    public class NEWGUILD_SKILL_DETAIL_INFO
    {
        public NEWGUILD_SKILL_INFO GuildSkillInfo = new NEWGUILD_SKILL_INFO();
        /// <summary>
        /// Always three entries, each allocated by the constructor, so readers can index 0 to 2
        /// without a null check.
        /// </summary>
        public NEWGUILD_SKILL_PARAM_INFO[] Param = new NEWGUILD_SKILL_PARAM_INFO[3];

        public NEWGUILD_SKILL_DETAIL_INFO()
        {
            // The bound 3 must match the array length above; a longer array would leave its extra
            // slots null.
            for ( int i = 0; i < 3; ++i )
                Param[i] = new NEWGUILD_SKILL_PARAM_INFO();
        }
    }

    /// <summary>
	/// 길드 마법 투자 멤버 정보
    /// </summary>
	public class NEWGUILD_SKILL_MEMBER_INFO
	{
        public long i64CID = 0;
        public long i64GuildID = 0;    
        public int i32MagicKind = 0;    
        public int i32InvestExp = 0;    
        public byte byBtn1Value = 0;
        public byte byBtn2Value = 0;
	}

	/// <summary>
	/// 길드 마법 멤버 LimitTime 정보
	/// </summary>
	public class NEWGUILDMEMBER_SKILL_TIME_INFO
	{
        public long i64CID			= 0;
        public long i64GuildID		= 0;
        public long i64LimitTime	= 0;
        public byte byIsLimitOver	= 0;
    }

    /// <summary>
    /// 후원정보(요청 전용)
    /// </summary>
    public class NEWGUILD_SUPPORT_INFO
    {
        public long i64GuildID = 0;
        public long i64CharID = 0;
        public long i64BuildingID = 0;
        public int i32BuildingUnique = 0;
        public int i32BuildingLevel = 0;
        public int i32SupportLevel = 0;
        /// <summary>
        /// 0, the default, is none of the three listed types, so set it before sending.
        /// </summary>
        public byte ui8SupportType = 0;//1 : 레벨업, 2 : 인첸트,  3 : 길드스킬            
        public int i32SupportCount = 0;
    }

    /// <summary>
    /// 후원멤버
    /// </summary>
    public class NEWGUILD_SUPPORT_MEMBER_INFO
    {
        public long i64BuildingID = 0;
        public long i64GuildID = 0;
        public long i64CharID = 0;
        public long i64TargetCharID = 0;
    }

    /// <summary>
    /// 길드 창고 정보
    /// </summary>
    public class NEWGUILD_STORE_INFO
    {
        public int i32GuildStoreKind = 0;
        public long i64ItemUnique = 0;
        public int i32ItemNum = 0;    	
    }
}
