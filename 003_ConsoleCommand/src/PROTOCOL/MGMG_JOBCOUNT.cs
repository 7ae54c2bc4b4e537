namespace PROTOCOL
{
    /// <summary>
    /// How many players hold one job (the job count answer lists one for each job held).
    /// </summary>
    public class MGMG_JOBCOUNT
    {
        public int jobID;
        public int jobCount;
    }
}
