/*
 * Keeps a table of ANIMAL_INFO records keyed by ItemID and answers lookups about them: training
 * points, a clamped training percentage and its display text, food cooldown and needed food index.
 * The dictionary is static, so every caller shares it whichever instance it goes through, and
 * GetInstance hands out one lazily created object. SetValue and DeleteValue maintain the table.
 * Every getter returns a neutral value (0, false or an empty string) when the ItemID is absent.
 */
using Protocol.Plugin.Define;
using System.Collections.Generic;

public class Animal_Info_Manager
{
    private Animal_Info_Manager() { }

    /// <summary>
    /// Static, so its contents are shared by every instance; the key is always the record's own
    /// ItemID.
    /// </summary>
    private static Dictionary<long, ANIMAL_INFO> m_AnimalInfoList = new Dictionary<long, ANIMAL_INFO>();
    
    private static Animal_Info_Manager m_cInstance = null;

    public static Animal_Info_Manager GetInstance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new Animal_Info_Manager();
        }

        return m_cInstance;
    }
    
    /// <summary>
    /// Upsert: a second record with the same ItemID replaces the first instead of making Add throw
    /// on a duplicate key.
    /// </summary>
    public void SetValue( ANIMAL_INFO a_cValue )
    {
        if( m_AnimalInfoList.ContainsKey( a_cValue.ItemID ) == true )
        {
            m_AnimalInfoList[ a_cValue.ItemID ] = a_cValue;
        }
        else
        {
            m_AnimalInfoList.Add( a_cValue.ItemID, a_cValue );
        }
    }

    /// <summary>
    /// Removing an ItemID that is not stored does nothing.
    /// </summary>
    public void DeleteValue( long _ItmeID )
    {
        if( m_AnimalInfoList.ContainsKey( _ItmeID ) == true )
        {
            m_AnimalInfoList.Remove( _ItmeID );
        }
    }

    public bool ContainKey( long _ItmeID )
    {
        return m_AnimalInfoList.ContainsKey( _ItmeID );
    }

    public int Get_TrainingPoint( long _ItemID )
    {
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true )
        {
            return m_AnimalInfoList[ _ItemID ].TrainingPoint;
        }

        return 0;
    }

    public int Get_MaxTrainingPoint( long _ItemID )
    {
        return 0;
    }

    public float Get_TrainingPoint_Percent( long _ItemID )
    {
        float fpercent = 0f;
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true)
        {
            int itrainingPoint = GetInstance().Get_TrainingPoint( _ItemID );
            int iMaxPoint = GetInstance().Get_MaxTrainingPoint( _ItemID );

            // iitrainingPoint가 iMaxPoint보다 큰 경우는 없겠지만 혹시 몰라서...
            if( 0 < iMaxPoint )
                fpercent = (float)itrainingPoint / (float)iMaxPoint;
            // The ratio is computed only when the maximum is positive, otherwise it stays 0; these
            // clamps then hold it in 0..1, e.g. 150 of 100 gives 1.5 and is cut to 1.
            if( 1 < fpercent )
            {
                fpercent = 1;
            }

            if( fpercent < 0 )
            {
                fpercent = 0;
            }
        }

        return fpercent;
    }

    public string Get_TrainingPoint_String( long _ItemID )
    {
        // Stays empty and is returned as is when the ItemID is unknown.
        string strTmp = string.Empty;
        string strCount;
        strCount = NrTSingleton<TableText>.Instance.GetTextByInterface( "672" );

        float fpercent = 0f;
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true)
        {
            int itrainingPoint = GetInstance().Get_TrainingPoint( _ItemID );
            int iMaxPoint = GetInstance().Get_MaxTrainingPoint( _ItemID );

            // iitrainingPoint가 iMaxPoint보다 큰 경우는 없겠지만 혹시 몰라서...
            if( 0 < iMaxPoint )
                fpercent = (float)itrainingPoint / (float)iMaxPoint * 100;
            if( 100 < fpercent )
            {
                fpercent = 100;
            }

            if( fpercent < 0 )
            {
                fpercent = 0;
            }

            // fpercent is already scaled and clamped to 0..100 here and is bound to the Count
            // parameter of the interface text template written into strTmp.
            NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strTmp, strCount, "Count", fpercent );
        }
        
        return strTmp;
    }

    // 음식 쿨타임을 얻어오는 함수

    public long Get_Food_CoolTime( long _ItemID )
    {
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true )
        {
            return (long)m_AnimalInfoList[ _ItemID ].CoolTime;
        }

        return 0;
    }

    public bool IS_Food_Cooltime( long _ItemID )
    {
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true )
        {
            // Unknown items report false; known ones defer entirely to Plugin_Common.Is_End_Time
            // on the stored CoolTime.
            return Plugin_Common.Is_End_Time( m_AnimalInfoList[_ItemID].CoolTime );
        }

        return false;
    }

    // 필요한 음식재료의 인덱스를 구하는 함수

    public byte Get_NeedFoodIdex( long _ItemID )
    {
        if( m_AnimalInfoList.ContainsKey( _ItemID ) == true )
        {
            // 0 is also the answer for an unknown ItemID, so callers cannot tell that case from a
            // real index of 0.
            return m_AnimalInfoList[ _ItemID ].NeedItemIndex;
        }

        return 0;
    }

    public int Get_AnimalCount()
    {
        return m_AnimalInfoList.Count;
    }
}
