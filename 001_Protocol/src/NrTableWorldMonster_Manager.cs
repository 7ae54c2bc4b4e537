/*
 * Holds two world-monster tables: monster records keyed by MonsterUnique, and guess rows keyed by
 * IDX that turn a battle-point value into display text. Lookups by unique go through GetData and
 * return null, an empty string or 0 when the unique is unknown. Character data comes from
 * NrCharKindInfoManager by MonsterKind, and guess text comes from TableText using each guess row's
 * language type and index. Clear empties both tables together, while each table is filled by its
 * own loader.
 */
using System.Collections.Generic;

public class NrTableWorldMonster_Manager : NrTSingleton<NrTableWorldMonster_Manager>
{
	private NrTableWorldMonster_Manager()
	{
	}

	private Dictionary<long, WORLD_MONSTER> m_WorldMonster = new Dictionary<long, WORLD_MONSTER>();
    private Dictionary<int, WORLD_MONSTER_GUESS> m_WorldMonsterGuess = new Dictionary<int, WORLD_MONSTER_GUESS>();

	public void Clear()
	{		
		m_WorldMonster.Clear();
        m_WorldMonsterGuess.Clear();
	}

    public void SetValue(WORLD_MONSTER _value)
    {         
        // Dictionary.Add throws on a repeated MonsterUnique. The int unique from the row widens to
        // the long key.
        m_WorldMonster.Add(_value.MonsterUnique, _value);
    }

    public void SetGuessValue(WORLD_MONSTER_GUESS _value)
    {
        // Guess rows are keyed by IDX. Get_MonGuessString reads keys 1 to 5 directly, so all five
        // must be loaded before it is called.
        m_WorldMonsterGuess.Add(_value.IDX, _value);
    }

    public WORLD_MONSTER GetData(long _monster_unique)
    {
        if (m_WorldMonster.ContainsKey(_monster_unique))
        {
            return m_WorldMonster[_monster_unique];
        }
        return null;
    }

    /// <summary>
    /// First turns the monster unique into its MonsterKind. Returns null when the unique is
    /// unknown; otherwise it returns whatever the character manager gives back for that kind.
    /// </summary>
    public CHARKIND_INFO Get_CHARKIND_INFO(long _monster_unique)
    {
        WORLD_MONSTER temp_data = GetData(_monster_unique);

        if (temp_data != null)
        {
            return NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(temp_data.MonsterKind);            
        }

        return null;
    }
    
    /// <summary>
    /// Unlike the other accessors, this one takes a monster kind rather than a unique and goes
    /// straight to the character manager.
    /// </summary>
    public string Get_MonName(int _monster_kind)
    {
        CHARKIND_INFO temp_data = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(_monster_kind);

        if (temp_data != null)
        {
            return temp_data.GetName();
        }

        return string.Empty;
    }

    public string Get_Imagepath_TK2d(long _monster_unique)
    {
        WORLD_MONSTER temp_data = GetData(_monster_unique);
        if (temp_data != null)
        {
            return temp_data.imagepath_TK2D;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns 0 both for an unknown unique and for a row whose IsFind is 0, so the two cases
    /// cannot be told apart here.
    /// </summary>
    public byte Is_Find(long _monster_unique)
    {
        WORLD_MONSTER temp_data = GetData(_monster_unique);
        if (temp_data != null)
        {
            return temp_data.IsFind;
        }

        return 0;
    }
   
    public string GetBundlePath(long _monster_unique, int _season)
    {
        WORLD_MONSTER monster = GetData(_monster_unique);
        if (null == monster)
        {
            return string.Empty;
        }

        switch (_season)
        {
            case 1: return monster.bundle_Spring;
            case 2: return monster.bundle_Summer;
            case 3: return monster.bundle_Autumn;
            case 4: return monster.bundle_Winter;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Picks one of five guess texts. The BattlePoint_Gap values of rows 1 to 4 act as ascending
    /// inclusive upper bounds, and anything above row 4's gap uses row 5. For example, with gaps
    /// 100, 200, 300 and 400, a value of 250 falls in the third band and 450 in the fifth. If the
    /// gaps are not ascending, the earliest bound that holds wins. The indexer throws
    /// KeyNotFoundException if any of keys 1 to 5 is missing.
    /// </summary>
    public string Get_MonGuessString( double battlePoint)
    {
        string str = string.Empty;

        if (battlePoint <= m_WorldMonsterGuess[1].BattlePoint_Gap)
        {
            str = NrTSingleton<TableText>.Instance.GetText(m_WorldMonsterGuess[1].Lang_Type, m_WorldMonsterGuess[1].Lang_Idx);
        }
        else if (battlePoint > m_WorldMonsterGuess[1].BattlePoint_Gap && battlePoint <= m_WorldMonsterGuess[2].BattlePoint_Gap)
        {
            str = NrTSingleton<TableText>.Instance.GetText(m_WorldMonsterGuess[2].Lang_Type, m_WorldMonsterGuess[2].Lang_Idx);
        }
        else if (battlePoint > m_WorldMonsterGuess[2].BattlePoint_Gap && battlePoint <= m_WorldMonsterGuess[3].BattlePoint_Gap)
        {
            str = NrTSingleton<TableText>.Instance.GetText(m_WorldMonsterGuess[3].Lang_Type, m_WorldMonsterGuess[3].Lang_Idx);
        }
        else if(battlePoint > m_WorldMonsterGuess[3].BattlePoint_Gap && battlePoint <= m_WorldMonsterGuess[4].BattlePoint_Gap)
        {
            str = NrTSingleton<TableText>.Instance.GetText(m_WorldMonsterGuess[4].Lang_Type, m_WorldMonsterGuess[4].Lang_Idx);
        }
        else
        {
            str = NrTSingleton<TableText>.Instance.GetText(m_WorldMonsterGuess[5].Lang_Type, m_WorldMonsterGuess[5].Lang_Idx);
        }

        return str;
    }
}
