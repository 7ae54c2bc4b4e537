/// <summary>
/// The player's record of one story as the server sends it: the clear rank of each mission (three
/// bits a mission; LEVEL1 in eachPassInfo, higher difficulties in eachPassInfoExpand, fifteen bits
/// each) and the all-clear step of each difficulty (two bits each in passStep).
/// </summary>
public class StoryMode_User_Info
{
    public int unique;
    public long eachPassInfo;
    public long eachPassInfoExpand;
    public short passStep;
}
