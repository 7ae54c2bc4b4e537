public enum eBATTLE_DIRECTION
{
	/// <summary>
	/// Cardinals use every other bit (0, 2, 4, 6), and diagonals are ORs of two of them. Example:
	/// SW = 1 | 4 = 5, NE = 16 | 64 = 80.
	/// </summary>
	S	= (1),				// ↓				0b0000_0001
	W	= (1<<2),			// ←				0b0000_0100
	N	= (1<<4),			// ↑				0b0001_0000
	E	= (1<<6),			// →				0b0100_0000
											
	SW	= (S | W	),	// ↙				0b0000_0101
	NW	= (N | W	),	// ↖				0b0001_0100
	NE	= (N | E	),	// ↗				0b0101_0000
	SE	= (S | E	),	// ↘				0b0100_0001
}
