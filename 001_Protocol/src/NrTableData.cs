using ValtaNix;

/// <summary>
/// One row of a game table, filled from its columns by SetData.
/// </summary>
public abstract class NrTableData : ISetRow
{
	public abstract void SetData(NDataReader.Row tsRow);
}
