/// <summary>The effects a quality level allows.</summary>
public interface ITsGameQuality
{
	bool DepthOfField { get; }
	bool Bloom { get; }
}
