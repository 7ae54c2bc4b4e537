using ValtaNix;

namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A map's walk attributes as its map file holds them (the XML form or the table text):
	/// the dungeon and section it belongs to, the grid's width and height in cells, a cell's size
	/// and the tiles, one character a cell, row by row ('0' blocks the cell).
	/// </summary>
	public class MAP_TILEINFO
	{
		public int dun_id;
		public int sec_id;
		public int widthcnt;
		public int heightcnt;
		public int cellsize;
		public string tile = string.Empty;

		/// <summary>
		/// Columns: dungeon, section, width, height, cell size, tiles.
		/// </summary>
		public void SetData(NDataReader.Row tsRow)
		{
			int i = 0;
			tsRow.GetColumn(i++, out dun_id);
			tsRow.GetColumn(i++, out sec_id);
			tsRow.GetColumn(i++, out widthcnt);
			tsRow.GetColumn(i++, out heightcnt);
			tsRow.GetColumn(i++, out cellsize);
			tsRow.GetColumn(i++, out tile);
		}

		/// <summary>
		/// A map file holds one map: the first row of its "[Table]" section.
		/// </summary>
		public bool ReadFrom(NDataReader dr)
		{
			if (!dr.BeginSection("[Table]"))
				return false;
			foreach (NDataReader.Row kRow in dr)
			{
				SetData(kRow);
				return true;
			}
			return false;
		}
	}
}
