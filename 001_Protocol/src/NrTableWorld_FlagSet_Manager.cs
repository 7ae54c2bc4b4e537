/*
 * Keeps the world flag-set areas as a list of rectangles and tests whether a point lies inside any
 * of them.
 */
using System.Collections.Generic;

public class NrTableWorld_FlagSet_Manager : NrTSingleton<NrTableWorld_FlagSet_Manager>
{
	private NrTableWorld_FlagSet_Manager()
	{
	}

	private List<WORLD_FLAGSET>       m_WorldFlagSet = new List<WORLD_FLAGSET>();
	
	public void Clear()
	{
		m_WorldFlagSet.Clear();
	}
	
	public void SetValue(WORLD_FLAGSET _value)
	{
		m_WorldFlagSet.Add(_value);
	}
    public bool IsFlagSetArea(int _x, int _y)
	{
		foreach (WORLD_FLAGSET world_flagset in m_WorldFlagSet)
		{
			if ( world_flagset == null )
				continue;
			
			// Bounds are half-open, so with Y1 5 and Y2 8 only y values 5, 6 and 7 match. The
			// first matching rectangle ends the scan, null entries are skipped, and an empty list
			// gives false.
			if ( (_x >= world_flagset.Range_X1 && _x < world_flagset.Range_X2) &&
			     (_y >= world_flagset.Range_Y1 && _y < world_flagset.Range_Y2))
        	{
                return true;
        	}
        	
		}

        return false;
	}
}
