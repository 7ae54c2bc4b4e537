/// <summary>
/// One step of an event trigger. When the trigger reaches the step it calls InitExcute and Init,
/// then Excute once a frame until Excute returns false. The trigger starts the next step as soon
/// as IsPopNext returns true, so a step that answers true there runs beside the steps after it.
/// </summary>
public abstract class EventTriggerItem_Behavior : Behavior
{
	/// <summary>
	/// Set by the step once it has done its work; InitExcute clears it before each run.
	/// </summary>
	protected bool m_Excute = false;

	public virtual void InitExcute()
	{
		m_Excute = false;
	}

	public abstract void Init();

	/// <summary>
	/// Called once a frame while the step runs; false ends the step.
	/// </summary>
	public abstract bool Excute();

	/// <summary>
	/// True once the trigger may start the next step.
	/// </summary>
	public abstract bool IsPopNext();

	/// <summary>
	/// The seconds the step takes, for the trigger's total time.
	/// </summary>
	public abstract float ExcuteTiemSecond();

	/// <summary>
	/// The seconds before the step lets the next one start.
	/// </summary>
	public virtual float PopTimeSecond()
	{
		return 0f;
	}

	/// <summary>
	/// Draws the step's own marks; the steps that have none leave it.
	/// </summary>
	public virtual void Draw()
	{
	}
}
