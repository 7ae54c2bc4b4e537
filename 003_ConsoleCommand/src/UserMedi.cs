/*
 * Holds timing for one medi process: a completion timestamp, a total duration, a target cell
 * position and a flag for whether the completion message was handled. The values are only stored
 * and returned; Clear resets the completion time alone.
 */
using Protocol.Plugin.Define;

public class UserMedi
{
    private bool            completeMsgCheck;
	private long            completeTime;
	private long            totalTime;
	private int             targetCellPos;

    public UserMedi()
    {
       
    }

    public bool CompleteMsgCheck
    {
        get { return completeMsgCheck; }
        set { completeMsgCheck = value; }
    }

    public void Clear()
    {
        this.completeTime = 0;
    }

    public long GetCompleteTime()
    {
        return this.completeTime;
    }

    public void SetCompleteTime(long time)
    {
        this.completeTime = time;
    }

    public long GetTotalTime()
    {
        return this.totalTime;
    }

    public void SetTotalTime(long time)
    {
        this.totalTime = time;
    }

    public void SetStartBuildingID(long i64StartBuildingID)
    {

    }

    public int TargetCellPos
    {
        get { return this.targetCellPos; }
        set { this.targetCellPos = value; }
    }
}
