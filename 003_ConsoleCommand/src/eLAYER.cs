/// <summary>
/// The layers of the skill message boxes' window (DlgMsgBoxSkillReset, DlgMsgBoxSkillError), as
/// their numbers go to Form.SetShowLayer: the reset text, the priced full reset, the lord's skill
/// tree, and the rune, devotion and evil trees.
/// </summary>
public enum eLAYER
{
	LAYER_RESET = 1,
	LAYER_NONERESET = 2,
	LAYER_GOONZU = 3,
	LAYER_RUNE = 4,
	LAYER_DEVOTION = 5,
	LAYER_EVIL = 6,
}
