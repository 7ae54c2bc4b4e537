/// <summary>
/// One queued animation: which one and whether it blends in from the one before.
/// </summary>
public class NrCharAniInfo
{
	public NrCharDefine.eCharAnimationType eAnimationType;
	public bool bBlend;

	public NrCharAniInfo(NrCharDefine.eCharAnimationType a_eAnimationType, bool a_bBlend)
	{
		eAnimationType = a_eAnimationType;
		bBlend = a_bBlend;
	}
}
