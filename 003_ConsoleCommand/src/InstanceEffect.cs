/// <summary>
/// An effect that stays where it was made: on its parent (or its enemy), or where that stood.
/// </summary>
public class InstanceEffect : BaseEffect
{
	protected override BaseEffect NewSameKind()
	{
		return BaseEffectManager.GetInstance().GetInstanceEffect();
	}
}
