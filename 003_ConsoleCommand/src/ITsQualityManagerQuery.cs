/// <summary>
/// Read-only quality flags for basemap and tree billboards, and the settings XML path.
/// </summary>
public interface ITsQualityManagerQuery
{
    bool IsFixedBasemap { get; }
    bool IsFixedTreeBillboard { get; }

    string SettingsXmlPath { get; }
}
