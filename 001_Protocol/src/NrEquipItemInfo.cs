/*
 * Keeps one GameItem per equipment slot as a long-lived instance that is reset or overwritten in
 * place, never swapped for another object. Slot writes bump an update counter, which
 * GetUpdateCount exposes so callers can notice changes. A separate receive flag marks that data
 * has arrived; a callback registered through Receive_Delegate runs with its stored object when
 * SetReceiveData(true) is called.
 */
using Protocol.Plugin.Define;
using static Plugin_Item;

public class NrEquipItemInfo
{
    public GameItem[] m_kItem = null;

    private bool m_bReceiveData = false;
    // 변경회수
    private int m_iUpdateCount = 0;

    /// <summary>
    /// Callback run by SetReceiveData, given m_oObject as its argument.
    /// </summary>
    private System.Action<object> m_deDelegate = null;
    private object m_oObject = null;

    public NrEquipItemInfo()
    {
        m_kItem = new GameItem[(int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX];

        for (int i = 0; i < (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX; i++)
        {
            // Init(i) also increments m_iUpdateCount, so the counter is reset to zero again after
            // the loop.
            m_kItem[i] = new GameItem();
            Init(i);
        }

        m_bReceiveData = false;
        m_iUpdateCount = 0;
    }

    public void Init(int itempos)
    {
        // Out-of-range positions are ignored silently and leave the counter unchanged.
        if (itempos < 0 ||
            itempos >= (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX)
            return;

        m_kItem[itempos].m_lID = 0;
        m_kItem[itempos].m_lUnique = 0;
        m_kItem[itempos].m_nNum = 0;
        m_kItem[itempos].m_lExp = 0;
        m_kItem[itempos].m_nLevel = 0;
        m_kItem[itempos].m_lEndTime = 0;
        m_kItem[itempos].m_shRank = 0;
        m_kItem[itempos].m_bySealInfo = 0;
        m_kItem[itempos].m_byPosType = 0;
        m_kItem[itempos].m_shPosItem = 0;

        m_iUpdateCount++;
    }

    /// <summary>
    /// Copies values slot by slot into this object's own GameItem instances, which assumes pkInfo
    /// has the same number of slots. The receive flag and counter are copied as plain values, so
    /// the callback is not invoked here.
    /// </summary>
    public void Set(NrEquipItemInfo pkInfo)
    {
        for (int i = 0; i < (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX; i++)
        {
            m_kItem[i].Set(pkInfo.m_kItem[i]);
        }

        m_bReceiveData = pkInfo.IsReceiveData();
        m_iUpdateCount = pkInfo.GetUpdateCount();
    }

    public bool SetEquipItem(GameItem iteminfo)
    {
        // The target slot comes from the item's own m_shPosItem. False means either the position
        // is out of range or the comparison found nothing to copy.
        if (iteminfo.m_shPosItem < 0 ||
            iteminfo.m_shPosItem >= (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX)
            return false;

        if (m_kItem[iteminfo.m_shPosItem] != iteminfo)
        {
            m_kItem[iteminfo.m_shPosItem].Set(iteminfo);

            m_iUpdateCount++;
            return true;
        }
        return false;
    }

    public void SetItemUnique(int itempos, int itemunique, byte itemrank)
    {
        if (itempos < 0 ||
            itempos >= (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX)
            return;

        // The counter below is incremented even when the slot is null.
        if (m_kItem[itempos] != null)
        {
            m_kItem[itempos].m_lUnique = itemunique;
            m_kItem[itempos].m_shRank = itemrank;
        }

        m_iUpdateCount++;
    }

    public void SetItemUniqueAll(NrCharEquipPart pkEquipPart)
    {
        return;
    }

    public int GetItemUnique(int itempos)
    {
        if (itempos < 0 ||
            itempos >= (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX)
            return 0;

        // Out-of-range positions give 0, which matches the value of an empty slot after Init.
        return (int)m_kItem[itempos].m_lUnique;
    }

    public void RemoveItem(int itemPos)
    {
        // For a valid slot the counter rises by two, once in Init and once below; for an
        // out-of-range position it rises by one.
        Init(itemPos);

        m_iUpdateCount++;
    }

    public GameItem GetItemInfo(int itempos)
    {
        if (itempos < 0 ||
            itempos >= (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX)
            return null;

        // Returns the live stored instance, so changes to it go around the update counter.
        return m_kItem[itempos];
    }

    public void SetReceiveData(bool bReceive)
    {
        m_bReceiveData = bReceive;

        // Setting false never fires the callback; setting true fires it on every call while a
        // delegate is registered.
        if (m_bReceiveData && m_deDelegate != null)
        {
            m_deDelegate(m_oObject);
        }

    }

    public bool IsReceiveData()
    {
        return m_bReceiveData;
    }

    public void Receive_Delegate(System.Action<object> a_deDelegate, object a_oObject)
    {
        // Replaces any earlier registration and does not fire, even when data has already been
        // received.
        m_deDelegate = a_deDelegate;
        m_oObject = a_oObject;
    }
    
    public int GetUpdateCount()
    {
        return m_iUpdateCount;
    }

    public byte RepairItemCheck()
    {
        byte by_Result = 0;

        return by_Result;

    }

    public bool IsEqipItem()
    {
        for (int i = 0; i < (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX; i++)
        {
            // True as soon as any slot holds a positive unique; cleared slots hold 0.
            if (0 < m_kItem[i].m_lUnique)
            {
                return true;
            }
        }

        return false;
    }

    public bool Is_Equipment_Only_General()
    {
        return false;
    }

    public string GetEquipment_Only_GeneralItemName()
    {
        for (int i = 0; i < (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX; i++)
        {
            
        }

        return "";
    }

    public long GetEquipment_Only_GeneralItemUnique()
    {
        for (int i = 0; i < (int)eEQUIP_ITEM_POS.EQUIP_ITEM_POS_MAX; i++)
        {
            
        }        

        return 0;
    }
}
