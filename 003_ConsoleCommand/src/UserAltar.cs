/*
 * Holds the player's altar counters as the server sends them and derives remaining charges and
 * per-resource costs from them. SetAltarData copies a COMMON_ALTAR_DATA snapshot into the fields.
 * The getters then combine those counters with daily limits from COMMON_CONSTANT_Manager, or use a
 * count as the key for a row of NrTableAltar. Both resource arrays are indexed by eAltarResource
 * cast to int and have five slots.
 */
using Protocol.Plugin.Define;
using GAME;

public class UserAltar
{
	private int totalCnt;
	private int freeCnt;
	private int buyCnt;
	private int leftFreeCnt;
	private int leftBuyCnt;
	/// <summary>
	/// Per-resource use counts. When no explicit count is passed, GetAltarResource uses an entry as
	/// the NrTableAltar row key.
	/// </summary>
	private int[] resourceCnt = new int[5];
    /// <summary>
    /// Per-resource purchase counts. When no explicit count is passed, GetNeedGold uses an entry as
    /// the NrTableAltar row key.
    /// </summary>
    private int[] resourceBuyCnt = new int[5];
    private long resetTime;
    private bool saleFlag;

	public UserAltar()
    {

    }

    /// <summary>
    /// Zeroes the counters and both arrays in place. The arrays stay allocated, so SetAltarData can
    /// fill them again.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < resourceCnt.Length; ++i)
            resourceCnt[i] = 0;

        for (int i = 0; i < resourceBuyCnt.Length; ++i)
            resourceBuyCnt[i] = 0;

        totalCnt = 0;
        freeCnt = 0;
        buyCnt = 0;
        resetTime = 0;
        saleFlag = false;
    }


	public int LeftFreeCnt
	{
		get
		{
			return leftFreeCnt;
		}
		set
		{
			leftFreeCnt = value;
		}
	}

	public int LeftBuyCnt
	{
		get
		{
			return leftBuyCnt; 
		}
		set
		{
			leftBuyCnt = value;
		}
	}

    /// <summary>
    /// Daily free limit plus daily buy limit, minus charges already used. For example, limits 3 and
    /// 2 with freeCnt 1 and buyCnt 1 give 3; the result goes negative if the counters pass the
    /// limits.
    /// </summary>
    public int GetTodayLeftCnt()
    {
        return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_COUNT_PER_DAY) + COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_BUY_COUNT_PER_DAY) - (freeCnt + buyCnt);
    }


    /// <summary>
    /// Subtracts nothing and returns the configured free limit; GetLeftFreeChargeCnt does the
    /// subtraction.
    /// </summary>
    public int GetTodayLeftFreeCnt()
    {
        return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_COUNT_PER_DAY);
    }

	/// <summary>
	/// A negative cnt means the stored purchase count for this resource becomes the table key. For
	/// example, cnt -1 with resourceBuyCnt[resource] 4 reads row 4. A missing row yields 0 gold.
	/// </summary>
	public int GetNeedGold(eAltarResource resource,int cnt = -1)
	{
		if (cnt < 0) 
		{
            cnt = resourceBuyCnt[(int)resource];
		}
		
		NrDataAltar data = NrTSingleton<NrTableAltar>.Instance.GetData (cnt);
		if (data == null) {
			return 0;		
		}

		return data.NeedGold;
	}

	
	/// <summary>
	/// Same lookup as GetNeedGold, but keyed by the use count. isGoldView picks viewResource over
	/// addResource, and both are indexed by the resource.
	/// </summary>
	public int GetAltarResource(eAltarResource resource,bool isGoldView = false,int cnt = -1)
	{
		if (cnt < 0) 
		{
			cnt = resourceCnt[(int)resource];		
		}
      
		NrDataAltar data = NrTSingleton<NrTableAltar>.Instance.GetData (cnt);
		if (data == null) {
			return 0;		
		}
        
		
        if(isGoldView == true)
            return data.viewResource[(int)resource];

		return data.addResource[(int)resource];
	}

    public int GetAltarCnt(eAltarResource resource)
    {
        return resourceCnt[(int)resource];
    }  
	
    public int GetAltarBuyCnt(eAltarResource resource)
    {
        return resourceBuyCnt[(int)resource];
    }

    public int GetAltarFreeCnt()
    {
        return freeCnt;
    }

    public int GetAltarBuyCnt()
    {
        return buyCnt;
    }

    /// <summary>
    /// True when free charges remain by count, leftFreeCnt is spent and all paid charges are used.
    /// For example, free limit 3, freeCnt 1, leftFreeCnt 0, buy limit 2 and buyCnt 2 give true.
    /// </summary>
    public bool IsNoBuyYesFreeCnt()
    {
        return (freeCnt < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_COUNT_PER_DAY)) && (leftFreeCnt <= 0) && (buyCnt >= COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_BUY_COUNT_PER_DAY));
    }

    /// <summary>
    /// True only when both the free limit and the buy limit are reached.
    /// </summary>
    public bool IsNoBuyNoFreeCnt()
    {
        return (freeCnt >= COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_COUNT_PER_DAY) ) && (buyCnt >= COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.TOTLAL_CHARGE_BUY_COUNT_PER_DAY));
    }

    public bool IsAskBuyAltar() {
        return saleFlag;
    }

    public void SetAskBuyAltar(bool setFlag)
    {
        saleFlag = setFlag;
    }

    public int GetTotalCnt() {
        return totalCnt;
    }

    /// <summary>
    /// Overwrites every counter from the server acknowledgement. The loop reads five entries from
    /// both incoming arrays, so shorter arrays throw IndexOutOfRangeException.
    /// </summary>
    public void SetAltarData(COMMON_ALTAR_DATA altarAck)
    {
        resetTime = altarAck.resetTime;

        for(int i=0 ; i < resourceCnt.Length ; ++i)
        {
            resourceCnt[i] = altarAck.resourceCnt[i];
            resourceBuyCnt[i] = altarAck.resourceBuyCnt[i];
        }

        totalCnt = altarAck.totalCnt;
        freeCnt = altarAck.freeCnt;  

		leftFreeCnt = altarAck.leftFreeCnt; 
		buyCnt = altarAck.buyCnt;  
		leftBuyCnt = altarAck.leftBuyCnt;  
    }

    public long GetResetTime()
    {
        return resetTime;
    }

	/// <summary>
	/// Free limit minus leftover free charges and used free charges. For example, limit 5,
	/// LeftFreeCnt 1 and freeCnt 2 give 2.
	/// </summary>
	public int GetLeftFreeChargeCnt()
	{	
		return GetTodayLeftFreeCnt() - (LeftFreeCnt + freeCnt);
	}
};
