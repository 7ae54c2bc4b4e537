/// <summary>
/// One reward window's content: up to three slots, each with its icon, name, amount text, item
/// and type (0 item, 1 experience, 2 money, 3 a recruited general, 5 a group reward, -1 empty),
/// and the packet data a general or group slot shows.
/// </summary>
public class RewardInfo
{
    public const int SLOT_MAX = 3;

    public CQuest cQuest;
    public UIBaseInfoLoder[] imgLoder = new UIBaseInfoLoder[SLOT_MAX];
    public string[] str1 = new string[SLOT_MAX];
    public string[] str2 = new string[SLOT_MAX];
    public long[] i64ItemID = new long[SLOT_MAX];
    public int[] bType = new int[SLOT_MAX];
    public object[] kInfo = new object[SLOT_MAX];

    public RewardInfo()
    {
        for (int i = 0; i < SLOT_MAX; i++)
        {
            str1[i] = string.Empty;
            str2[i] = string.Empty;
            bType[i] = -1;
        }
    }
}
