/// <summary>The main steps of the loading screen (NrLoadPageScreen.StepUpMain).</summary>
public class TsLoading_try
{
	public enum eStep
	{
		None = 0,
		LoadInfoCheck = 1,
	}
}
