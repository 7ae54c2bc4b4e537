using UnityEngine;

/// <summary>
/// Where an image is found: the material (a Resources path), the pixel rectangle of the image in
/// its texture (UVs, from the top left), how many button states stand side by side in it, and how
/// it is tiled.
/// </summary>
public class UIBaseInfoLoder
{
	public string Material = string.Empty;
	public Rect UVs;
	public int ButtonCount = 1;
	public SpriteTile.SPRITE_TILE_MODE Tile;
	public bool Pattern;

	public UIBaseInfoLoder()
	{
	}

	public void Set(UIBaseInfoLoder other)
	{
		Material = other.Material;
		UVs = other.UVs;
		ButtonCount = other.ButtonCount;
		Tile = other.Tile;
		Pattern = other.Pattern;
	}
}
