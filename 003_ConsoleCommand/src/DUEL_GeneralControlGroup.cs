/// <summary>
/// Holds a duel general's two draw textures and its name and soldier labels.
/// </summary>
public class DUEL_GeneralControlGroup
{
	public UnityForms.DrawTexture m_DrawTexture_talkverge;

	public UnityForms.DrawTexture m_DrawTexture_general;

	public UnityForms.Label m_Label_generalName;

	public UnityForms.Label m_Label_generalSoldier;
}
