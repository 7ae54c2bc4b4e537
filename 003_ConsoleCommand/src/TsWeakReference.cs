using System;

/// <summary>
/// A reference that does not keep its target alive. It converts to and from the target type, so
/// fields of this type are assigned and read like plain references; a collected target reads as
/// null.
/// </summary>
public class TsWeakReference<T> where T : class
{
	private WeakReference m_Ref;

	public TsWeakReference(T target)
	{
		m_Ref = new WeakReference(target);
	}

	public T CastedTarget
	{
		get { return m_Ref.Target as T; }
	}

	public static implicit operator TsWeakReference<T>(T target)
	{
		if (target == null)
			return null;
		return new TsWeakReference<T>(target);
	}

	public static implicit operator T(TsWeakReference<T> reference)
	{
		if (reference == null)
			return null;
		return reference.CastedTarget;
	}
}
