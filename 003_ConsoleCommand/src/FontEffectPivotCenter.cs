/// <summary>
/// Centres the line on its place: every widget of the line takes the centre as its pivot.
/// </summary>
public class FontEffectPivotCenter : FontEffect
{
	protected override void Begin()
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
			widget.pivot = UIWidget.Pivot.Center;
	}

	protected override void Apply(float rate)
	{
	}
}
