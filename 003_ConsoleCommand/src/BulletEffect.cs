/// <summary>
/// A projectile that flies in an arc (its gravity) from its parent to its enemy and goes off
/// there; an oriented one turns along its path.
/// </summary>
public class BulletEffect : BaseEffect
{
	private bool m_bOrientPath = false;

	public BulletEffect(bool bRotate)
	{
		m_bOrientPath = bRotate;
	}

	public void SetOrientPath(bool bRotate)
	{
		m_bOrientPath = bRotate;
	}

	public override bool IsBulletEffect()
	{
		return true;
	}

	protected override BaseEffect NewSameKind()
	{
		return BaseEffectManager.GetInstance().GetBulletEffect(m_bOrientPath);
	}

	protected override void Move(float DeltaTime)
	{
		Fly(m_bOrientPath);
	}
}
