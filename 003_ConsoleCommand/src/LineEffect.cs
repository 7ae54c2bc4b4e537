/// <summary>
/// A projectile that flies straight from its parent to its enemy and goes off there.
/// </summary>
public class LineEffect : BaseEffect
{
	public override bool IsBulletEffect()
	{
		return true;
	}

	protected override BaseEffect NewSameKind()
	{
		return BaseEffectManager.GetInstance().GetLineEffect();
	}

	protected override void Move(float DeltaTime)
	{
		Fly(false);
	}
}
