using UnityEngine;

/// <summary>
/// One tile of a hexagon map in axial coordinates (Q column, R row, S = -Q - R), pointy side up,
/// tileSize across. The map can wrap left-right and top-bottom, so a tile is drawn at the copy
/// of its place nearest the camera.
/// </summary>
public class Hex
{
	public readonly int Q;
	public readonly int R;
	public readonly int S;

	public float elevation;
	public bool isAllowWarpVertical;
	public bool isAllowWrapHorzontal;
	public int mappingX;
	public int mappingY;

	private readonly float m_fRadius;

	public Hex(int a_nTileSize, int a_nQ, int a_nR)
	{
		Q = a_nQ;
		R = a_nR;
		S = -(a_nQ + a_nR);
		m_fRadius = a_nTileSize * 0.5f;
	}

	public float HexHeight()
	{
		return m_fRadius * 2f;
	}

	public float HexWidth()
	{
		return Mathf.Sqrt(3f) * 0.5f * HexHeight();
	}

	public float HexVerticalSpacing()
	{
		return HexHeight() * 0.75f;
	}

	public float HexHorizontalSpacing()
	{
		return HexWidth();
	}

	/// <summary>
	/// Where the tile lies on the map plane (x across, y up the rows).
	/// </summary>
	public Vector3 Position()
	{
		return new Vector3(HexHorizontalSpacing() * (Q + R * 0.5f), HexVerticalSpacing() * R, 0f);
	}

	/// <summary>
	/// The tile's place seen from the camera: with wrapping on, moved by whole map sizes to the
	/// copy nearest the camera.
	/// </summary>
	public Vector3 PositionFromCamera(Vector3 a_vCameraPos, int a_nNumCols, int a_nNumRows)
	{
		Vector3 vPos = Position();
		if (isAllowWrapHorzontal)
		{
			float fMapWidth = a_nNumCols * HexHorizontalSpacing();
			float fWidths = Mathf.Round((vPos.x - a_vCameraPos.x) / fMapWidth);
			vPos.x -= fWidths * fMapWidth;
		}
		if (isAllowWarpVertical)
		{
			float fMapHeight = a_nNumRows * HexVerticalSpacing();
			float fHeights = Mathf.Round((vPos.y - a_vCameraPos.y) / fMapHeight);
			vPos.y -= fHeights * fMapHeight;
		}
		return vPos;
	}

	/// <summary>
	/// Steps between two tiles.
	/// </summary>
	public static float Distance(Hex a, Hex b)
	{
		return Mathf.Max(Mathf.Abs(a.Q - b.Q), Mathf.Max(Mathf.Abs(a.R - b.R), Mathf.Abs(a.S - b.S)));
	}
}
