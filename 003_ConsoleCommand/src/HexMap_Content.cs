/*
 * HexMap subclass that repaints tiles after generation and can raise elevation around a centre
 * hex, with the increase falling off over distance.
 */
using UnityEngine;


public class HexMap_Content : HexMap
{


	public int x;
	public int y;
	public int range;


	override public void GenerationMap()
	{
		base.GenerationMap();
		UpdateHexVisuals();
	}

	private void ElevateArea(int _q, int _r, int _range, float _centerHeight = 0.5f)
	{
	
		var centerHex = GetHexAt(_q, _r);
		// Get the surrounding tiles
		Hex[] areaHexes = Get_Hexes_Within_RangeOf(centerHex, _range);

		foreach (var h in areaHexes)
		{
			if (h.elevation < 0)
				h.elevation = 0;

			// The added height falls from the full centre height at distance 0 to a quarter at the
			// range: with 0.5, the centre gains 0.5 and a tile at the range 0.125. Tiles below
			// zero are lifted to zero first.
			h.elevation += _centerHeight * Mathf.Lerp(1.0f, 0.25f, Mathf.Pow(Hex.Distance(centerHex, h) / _range, 2));
		}
	}

	private void MappingArea(int _q, int _r, int _range, float _centerHeight = 0.5f)
	{
		var centerHex = GetHexAt(_q, _r);
		// Get the surrounding tiles
		Hex[] areaHexes = Mappling_Cooridnation(centerHex, _range);

		foreach (var h in areaHexes)
		{
			if (h.elevation < 0)
				h.elevation = 0;

			h.elevation += _centerHeight * Mathf.Lerp(1.0f, 0.25f, Mathf.Pow(Hex.Distance(centerHex, h) / _range, 2));
		}
	}

}
