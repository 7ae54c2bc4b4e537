/// <summary>
/// A bundle of a drama sequence that could not be read.
/// </summary>
public class GameDramaErrorBundle2
{
	public string m_BundleName = string.Empty;
	public string m_AssetPath = string.Empty;
}
