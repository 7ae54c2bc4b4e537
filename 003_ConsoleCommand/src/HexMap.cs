/*
 * Builds a colSize by rowSize grid of Hex data with one HexComponent sprite per hex, and keeps a
 * dictionary from each hex to its sprite so visual passes can find it. GetHexAt resolves
 * coordinates with optional horizontal and vertical wrapping and returns null outside the grid.
 * The range queries build neighbourhoods on top of GetHexAt.
 */
using UnityEngine;
using System.Collections.Generic;

public class HexMap : MonoBehaviour
{
	public int colSize;
	public int rowSize;
	public int tileSize;

	/// <summary>
	/// Game Manage에서 정의하여 외부에서 가져옴
	/// </summary>
	public System.Action<HexComponent, bool> onPressDelegate;

	private Hex[,] hexes;

	private Dictionary<Hex, HexComponent> hexToHexComp_Dic;

	public bool isAllowWrapHorzontal = true;
	public bool isAllowWarpVertical = true;
	
	void Start() { GenerationMap(); }

	public Hex GetHexAt(int _x, int _y)
	{
		if (hexes == null)
		{
			Debug.LogError("Hexes array not yet instantiated!");
			return null;
		}

		int nX = _x;
		int nAddedOffsetMove = 0;
		if (isAllowWrapHorzontal)
		{
			// C# remainders keep the dividend's sign, so negative x needs colSize added below: x
			// -3 with colSize 10 becomes 7.
			nX = _x % colSize;
			
			// A row above the top shifts the column by half the width plus an offset. With colSize
			// 10, rowSize 6 and x 2 this gives 2 + 5 + 2 = 9. Results outside 0..colSize-1 are
			// wrapped back into range.
			if (_y < 0) // 음수줄일때
			{
				if (colSize >= rowSize)
					nAddedOffsetMove = (colSize - rowSize)/2;
				else if (_x < 0)
					nAddedOffsetMove = colSize /2;

				
				nX += (colSize/2) + nAddedOffsetMove;
				nX = ((nX % colSize) + colSize) % colSize;
			}
			else if (nX < 0)
			{
				nX += colSize;
			}
		}

		int nY = _y;
		if (isAllowWarpVertical)
		{
			// Vertical wrap works the same way: y -1 with rowSize 6 becomes 5.
			nY = _y % rowSize;
			if (nY < 0)
			{
				nY += rowSize;
			}
		}


		if (nX < 0)
		{
			Debug.LogErrorFormat("nX : {0}, _x : {1},{2}, offet : {3}", nX, _x, _y, nAddedOffsetMove);
		}
		else if (nX >= colSize)
		{
			Debug.LogErrorFormat("nX : {0}, _x : {1},{2}, offet : {3}", nX, _x, _y, nAddedOffsetMove);
		}

		// With wrapping off, coordinates outside the grid return null instead of throwing.
		if (nX < 0 || nX >= colSize)
		{
			return null;	
		}

		if (nY < 0 || nY >= rowSize)
		{
			return null;
		}

		return hexes[nX, nY];
	}

	/// <summary>
	/// Runs from Start, so onPressDelegate must be assigned before then; each tile copies the
	/// delegate's value at that moment.
	/// </summary>
	public virtual void GenerationMap()
	{
		hexes = new Hex[colSize, rowSize];
		hexToHexComp_Dic = new Dictionary<Hex, HexComponent>();

		for (int q = 0; q < colSize; q++)
		{
			for (int r = 0; r < rowSize; r++)
			{
				Hex hex = new Hex(tileSize, q, r);
				// Elevation -1 marks untouched tiles, which UpdateHexVisuals paints white.
				hex.elevation = -1;
				hex.isAllowWarpVertical = this.isAllowWarpVertical;
				hex.isAllowWrapHorzontal = this.isAllowWrapHorzontal;
				hexes[q, r] = hex;
				HexComponent comp = NGUITools.AddChild<HexComponent>(this.gameObject);
				comp.width = tileSize;
				comp.height = tileSize;
				// hex and hexMap are assigned before UpdatePotition, which reads both.
				comp.hex = hex;
				comp.hexMap = this;
				comp.onPressDelegate = onPressDelegate;
				comp.UpdatePotition();
				// Each tile gets a child button with its own collider, whose tween target is the
				// tile.
				UIButton cB = NGUITools.AddChild<UIButton>(comp.gameObject);
				cB.tweenTarget = comp.gameObject;
				NGUITools.AddWidgetCollider(cB.gameObject);

				hexToHexComp_Dic[hex] = comp;
			}
		}

		// Hex maps both housekeeping and visuals so we should make sure we update
		// the visuals after building the map.
		UpdateHexVisuals();
	}

	public void UpdateHexVisuals()
	{
		for (int q = 0; q < colSize; q++)
		{
			for (int r = 0; r < rowSize; r++)
			{
				var hex = hexes[q, r];
				var hexComp = hexToHexComp_Dic[hex];
				// Only tiles at elevation 0 or above are tinted green.
				if (hex.elevation >= 0)
				{
					hexComp.spriteName = "HexTile";
					hexComp.color = Color.green;
				}
				else
				{
					hexComp.spriteName = "HexTile";
					hexComp.color = Color.white;
				}
			}
		}
	}

	public void UpdatePosition()
	{
		for (int q = 0; q < colSize; q++)
		{
			for (int r = 0; r < rowSize; r++)
			{
				var hex = hexes[q, r];
				var hexComp = hexToHexComp_Dic[hex];
				hexComp.UpdatePotition();
			}
		}
	}

	public Hex[] Get_Hexes_Within_RangeOf(Hex _centerhex, int _range)
	{
		List<Hex> hexes = new List<Hex>();

		for (int q = -_range; q < _range - 1; q++)
		{
			for (int r = Mathf.Max(-_range + 1, -q - _range); r < Mathf.Min(_range, -q + _range - 1); r++)
			{
				var newQ = _centerhex.Q + 1 + q;
				var newR = _centerhex.R + r;
				// GetHexAt results are added unchecked, so the array can hold nulls when wrapping
				// is off.
				hexes.Add(GetHexAt(newQ, newR));
			}
		}

		return hexes.ToArray();
	}

	/// <summary>
	/// Walks columns across half the map width around the centre and skips null hexes. Before
	/// adding each hex it stores the hex's unwrapped coordinates in mappingX and mappingY.
	/// </summary>
	public Hex[] Mappling_Cooridnation(Hex _centerhex, int _range)
	{
		List<Hex> hexes = new List<Hex>();

		int halfSize = colSize / 2;

		for (int q = -halfSize; q < halfSize - 1; q++)
		{
			
			for (int r = Mathf.Max(-_range+1, -q - _range); r < Mathf.Min(_range, -q + _range+ -1); r++)
			{
				var newQ = _centerhex.Q + 1 + q;
				var newR = _centerhex.R + r;
				Hex hex = GetHexAt(newQ, newR);
				if( hex == null)
					continue;
				hex.mappingX = newQ;
				hex.mappingY = newR;

				hexes.Add(GetHexAt(newQ, newR));
			}
		}

		return hexes.ToArray();
	}
} // class
