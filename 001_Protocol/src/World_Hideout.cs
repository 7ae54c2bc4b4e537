/*
 * Defines a world hideout record that is read from a table row by fixed column index. It also
 * defines a loader that clears the shared TableWorldHideout when constructed and adds one record
 * per parsed row. Besides its data, the record builds a seasonal asset bundle file name and looks
 * up its display name through TableText.
 */
using static ValtaNix.NDataReader;

public class DataWorldHideout : NrTableData 
{
    /// <summary>
    /// Number of rank slots. It sizes EnemyGroups and BootyGroups and bounds the column loop in
    /// SetData.
    /// </summary>
    private const int HIDEOUT_RANK_COUNT = 5;

    public long     Unique;
    public long     ExposureTime;
    public int      Grade;
    public int      NameLangType;
    public string   NameLangIndex;
    public long     EnemyBossCharKind;
    public int      DisplayLevel;
    public int      MaxHp;
    public long     DiscovererRewardGroup;
    public int      DiscovererRewardCount;
    public long     BestGuildRewardGroup;
    public int      BestGuildRewardCount;
    public int      ContributorRewardGroup;
    
    public int[]    EnemyGroups = new int[HIDEOUT_RANK_COUNT];
    public int[]    BootyGroups = new int[HIDEOUT_RANK_COUNT];
    
    public int      NeedAp;
    public int      RewardedRank;
    public string   BundleNameSpring = string.Empty;
    public string   BundleNameSummer = string.Empty;
    public string   BundleNameAutumn = string.Empty;
    public string   BundleNameWinter = string.Empty;

    public DataWorldHideout() { }

    /// <summary>
    /// Seasons 1 to 4 choose the spring to winter base name, and the platform postfix and bundle
    /// asset extension are then appended. Any other season returns an empty string with no suffix.
    /// </summary>
    public string GetBundleName(int season)
    {
        string name = string.Empty;
        switch (season)
        {
            case 1: name = BundleNameSpring; break;
            case 2: name = BundleNameSummer; break;
            case 3: name = BundleNameAutumn; break;
            case 4: name = BundleNameWinter; break;
            default: return string.Empty;
        }

        return name + TsPlatform.GetPlatformPostfix() + TsBundle.Option.extAsset;
    }

    /// <summary>
    /// Reads absolute column indices and skips columns 5 and 9. There is no reset step;
    /// ParseRowData calls SetData on a new instance each time.
    /// </summary>
    public override void SetData(Row row)
    {
        row.GetColumn(0, out Unique);
        row.GetColumn(1, out ExposureTime);
        row.GetColumn(2, out Grade);
        row.GetColumn(3, out NameLangType);
        row.GetColumn(4, out NameLangIndex);
        row.GetColumn(6, out EnemyBossCharKind);
        row.GetColumn(7, out DisplayLevel);
        row.GetColumn(8, out MaxHp);
        row.GetColumn(10, out DiscovererRewardGroup);
        row.GetColumn(11, out DiscovererRewardCount);
        row.GetColumn(12, out BestGuildRewardGroup);
        row.GetColumn(13, out BestGuildRewardCount);
        row.GetColumn(14, out ContributorRewardGroup);
        // Columns 15 to 24 alternate between enemy and booty groups. Rank i reads columns 15 + 2i
        // and 16 + 2i, so i = 0 uses 15 and 16, and i = 4 uses 23 and 24, ending just before
        // NeedAp at 25.
        for (int i = 0; i < HIDEOUT_RANK_COUNT; i++)
        {
            row.GetColumn(15 + (i * 2), out EnemyGroups[i]);
            row.GetColumn(16 + (i * 2), out BootyGroups[i]);
        }        
        row.GetColumn(25, out NeedAp);
        row.GetColumn(26, out RewardedRank);
        row.GetColumn(27, out BundleNameSpring);
        row.GetColumn(28, out BundleNameSummer);
        row.GetColumn(29, out BundleNameAutumn);
        row.GetColumn(30, out BundleNameWinter);
    }

    public string GetName()
    {
        return NrTSingleton<TableText>.Instance.GetText((int)NameLangType, NameLangIndex);
    }
}


/// <summary>
/// table data class
/// </summary>
public class NrTableWorldHideout : NrTableBase
{
    public NrTableWorldHideout(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Each new loader empties the shared hideout table, which keeps a repeated load from
        // adding Unique keys that are already present.
        NrTSingleton<TableWorldHideout>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        DataWorldHideout data = new DataWorldHideout();
        data.SetData(row);

        NrTSingleton<TableWorldHideout>.Instance.AddBaseData(data);
    }
}
