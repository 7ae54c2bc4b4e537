/*
 * Keeps the world user-set areas as a list of rectangles and tests whether a point lies inside any
 * of them.
 */
using System.Collections.Generic;

public class NrTableWorldUserSet_Manager : NrTSingleton<NrTableWorldUserSet_Manager>
{
	private NrTableWorldUserSet_Manager()
	{
	}

	private List<WORLD_USERSET>       m_WorldUserSet = new List<WORLD_USERSET>();
	
	public void Clear()
	{
		m_WorldUserSet.Clear();
	}
	
	public void SetValue(WORLD_USERSET _value)
	{
		m_WorldUserSet.Add(_value);
	}
    public bool IsUserSetArea(int _x, int _y)
	{
		foreach (WORLD_USERSET world_flagset in m_WorldUserSet)
		{
			if ( world_flagset == null )
				continue;
			
			// Bounds are half-open: X1 and Y1 are inside, X2 and Y2 are outside. With X1 10 and X2
			// 20, x values 10 to 19 match and 20 does not. Null entries are skipped, and an empty
			// list gives false.
			if ( (_x >= world_flagset.Range_X1 && _x < world_flagset.Range_X2) &&
			     (_y >= world_flagset.Range_Y1 && _y < world_flagset.Range_Y2) )
        	{
                return true;
        	}
        	
		}

        return false;
	}
}
