/// <summary>
/// Keeps two protection timestamps. SetProtectTime ignores zero or negative arguments, so each
/// timestamp can be updated alone, and only Clear sets them back to 0.
/// </summary>
public class UserProtectTime
{
    private long protectTime;
    private long protectTime2;

    public UserProtectTime()
    {

    }

    public void Clear()
    {
        this.protectTime = 0;
        this.protectTime2 = 0;
    }

    public void SetProtectTime(long time1, long time2)
    {
        if (time1 > 0)
        {
            this.protectTime = time1;
        }

        if (time2 > 0)
        {
            this.protectTime2 = time2;
        }
    }

    public long GetProtectTime()
    {
        return this.protectTime;
    }

    public long GetProtectTime2()
    {
        return this.protectTime2;
    }
}
