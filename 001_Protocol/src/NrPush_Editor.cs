/// <summary>
/// Overrides nothing, so every push call does nothing.
/// </summary>
public class NrPush_Editor : NrPush_Base
{
}
